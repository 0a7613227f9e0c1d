/*
 * Declares a path value that both names a file or folder and works on it: parts and names of the
 * path, building new paths, existence tests, reading and writing text, bytes and objects, copying,
 * moving and deleting. Help builds client data files with Append and takes them apart through
 * Directory.Parts and FilenameWithouExtension.
 */
using System.Text;
using NodaTime;
using Utilities.Results;

namespace Utilities.Interfaces;

/// <summary>
/// A file or folder path with the file operations the program uses (see CustomPath).
/// </summary>
public interface ICustomPath
{
    string Path { get; }
    ICustomPath Directory { get; }
    string Extension { get; }
    string Filename { get; }
    string FilenameWithouExtension { get; }
    /// <summary>
    /// Help.DissassembleManFilePath skips empty entries here when it takes the client number from
    /// the last folder name.
    /// </summary>
    List<string> Parts { get; }
    string PathWithoutSlash { get; }
    ICustomPath this[Range range] { get; }
    /// <summary>
    /// Help.GetManFilePath passes the number folder and the file name as two parts, giving
    /// dir/nr/file.
    /// </summary>
    ICustomPath Append(params string[] path);
    ICustomPath Append(ICustomPath path);
    ICustomPath ChangeExtension(string newExt);
    bool IsDirectory();
    bool IsFile();
    bool IsEmpty();
    ICustomPath GetPrintPath();
    Task<byte[]> ReadAllBytesAsync();
    Task WriteAllBytesAsync(byte[] bytes);
    bool FileExists();
    long FileLength();
    Encoding? DetectFileEncoding();
    IEnumerable<ICustomPath> GetDirectories();
    IEnumerable<ICustomPath> GetFiles(string pattern = "*", SearchOption searchOption = SearchOption.TopDirectoryOnly);
    void Copy(ICustomPath dest, bool overwrite = false);
    Task CopyFromAsync(Stream remoteFile);
    void DirectoryMoveTo(ICustomPath dest);
    void DirectoryCopyTo(ICustomPath dest);
    void MoveTo(ICustomPath dest);
    bool DirExists();
    ICustomPath CreateDir();
    void Delete();
    LocalDateTime GetCreationTime();
    Task<string> ReadAllTextAsync();
    Task<List<string>> ReadAllLinesAsync(Encoding? enc = null);
    Task<ICustomPath> WriteAllLinesAsync(IEnumerable<string> content, Encoding? enc = null);
    Task<ICustomPath> WriteAllTextAsync(string content, Encoding? enc = null);
    ICustomPath StartProcess(string? exe = null);
    Task<T> ProtoLoadAsync<T>(bool silent = false) where T : class, new();
    Stream GetFileStream(FileMode fm, FileAccess fa = FileAccess.ReadWrite, FileShare fs = FileShare.ReadWrite);
    Task<Result> ProtoSaveAsync<T>(T o) where T : class, new();
    ICustomPath IncreaseInd();
}
