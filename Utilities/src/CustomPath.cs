/*
 * Wraps one file-system path in an immutable value whose text is normalized once in the
 * constructor. Queries and file operations then work from that text, and most of them go through
 * the injected IFileSystem. Whether a path is a file or a folder is decided only by whether it has
 * an extension, never by looking at the disk. The methods guard on that rule and return empty
 * results or do nothing when it does not fit. New paths (parent folder, appended, renamed,
 * numbered, ranged) are built through IPathService, not through this constructor directly.
 */
using System.IO.Abstractions;
using Serilog;
using Utilities.Interfaces;
using System.IO;
using System.Linq;
using System.Text;
using System.Web;
using System.Diagnostics;
using Utilities.Extension;
using NodaTime;
using System.Threading.Tasks;
using Utilities.Results;

namespace Utilities;

public record CustomPath : ICustomPath
{
    private readonly IFileSystem _fileSystem;
    private readonly string _path;
    private readonly ILogger _logger;
    private readonly IPathService _pathService;
    /// <summary>
    /// The combined input split at the separator before the root is removed or empty pieces are
    /// dropped. For example, "/data//x" gives "", "data", "", "x", and an empty path gives one
    /// empty piece.
    /// </summary>
    private readonly List<string> cn;

    public CustomPath(IFileSystem fileSystem, ILogger logger, IPathService pathService, params string[] parts)
    {
        _fileSystem = fileSystem;
        _logger = logger;
        _pathService = pathService;

        // Everything below turns the combined input into _path: it keeps the root, collapses
        // repeated separators and ends folder paths with a separator.
        var imp = fileSystem.Path.Combine(parts);
        // A lone separator (the Unix root) is treated as the empty path, so Path and IsEmpty see
        // no path at all.
        if (imp == fileSystem.Path.DirectorySeparatorChar.ToString()) { imp = ""; }

        cn = imp.Split(fileSystem.Path.DirectorySeparatorChar).ToList();

        // cn is already set at this point, so even an empty path has Parts.
        if (string.IsNullOrEmpty(imp)) { _path = ""; return; }

        var root = fileSystem.Path.GetPathRoot(imp);
        if (!string.IsNullOrEmpty(root))
        {
            imp = imp.SubstringSafe(root.Length);
        }

        var segments = imp.Split(System.IO.Path.DirectorySeparatorChar).ToList();
        // Dropping empty pieces collapses doubled, leading and trailing separators, so that
        // "data//x/" becomes "data", "x".
        segments.RemoveAll(x => x.ContainsString(System.IO.Path.DirectorySeparatorChar.ToString()) || string.IsNullOrEmpty(x));

        _path = fileSystem.Path.Combine(segments.ToArray());
        if (!string.IsNullOrEmpty(root))
        {
            _path = root + _path;
        }

        // The extension test decides the trailing separator. With ("/data", "x//y") the path
        // becomes "/data/x/y/", but "/data/report.txt" stays without one.
        if (!fileSystem.Path.HasExtension(imp))
        {
            if (!_path.EndsWith(_fileSystem.Path.DirectorySeparatorChar.ToString()))
            {
                _path += fileSystem.Path.DirectorySeparatorChar.ToString();
            }
        }
    }

    /// <summary>
    /// Unverändert
    /// </summary>
    public string Path
    {
        get { return _path ?? ""; }
    }

    public ICustomPath Directory
    {
        get
        {
            // For a folder path the path itself is its directory; a file path gives its parent,
            // with a trailing separator added so that the new path is again a folder.
            if (!_fileSystem.Path.HasExtension(Path))
            {
                return this;
            }

            return _pathService.Create(_fileSystem.Path.GetDirectoryName(Path) + _fileSystem.Path.DirectorySeparatorChar);
        }
    }

    public string Extension
    {
        get
        {
            if (!_fileSystem.Path.HasExtension(Path))
            {
                return "";
            }
            return _fileSystem.Path.GetExtension(Path);
        }
    }

    public string Filename
    {
        get
        {
            if (!_fileSystem.Path.HasExtension(Path))
            {
                return "";
            }

            return _fileSystem.Path.GetFileName(Path);
        }
    }

    public string FilenameWithouExtension
    {
        get
        {
            if (!_fileSystem.Path.HasExtension(Path))
            {
                return "";
            }
            return _fileSystem.Path.GetFileNameWithoutExtension(Path);
        }
    }

    public List<string> Parts { get { return cn; } }

    /// <summary>
    /// This is joined from the raw Parts, not from the normalized Path, so repeated separators in
    /// the input come back as given.
    /// </summary>
    public string PathWithoutSlash { get { return string.Join(_fileSystem.Path.DirectorySeparatorChar.ToString(), Parts); } }

    public static bool operator ==(CustomPath left, string right)
    {
        // This is an ordinal, case-sensitive comparison with the normalized text, so "/data/x"
        // does not equal a CustomPath built from it, whose Path is "/data/x/".
        return left.Path.Equals(right);
    }

    public static bool operator !=(CustomPath left, string right)
    {
        return !left.Path.Equals(right);
    }

    // the parts in the range; a path of fewer parts gives all of them (a client folder below the
    // working directory has two, ExportRenvatecService shows the last three)
    public ICustomPath this[Range range] { get { var (von, bis) = (range.Start.GetOffset(Parts.Count), range.End.GetOffset(Parts.Count)); return _pathService.Create(Parts.Skip(von).Take(bis - Math.Max(von, 0)).ToArray()); } }

    public ICustomPath Append(params string[] path)
    {
        // The normalized Path goes first, so the root and the leading folders are kept and the new
        // pieces are added below it.
        return _pathService.Create([Path, .. path]);
    }

    public ICustomPath Append(ICustomPath path)
    {
        // Path, not Parts: Parts keeps a bare drive or empty root entries, which would lose the
        // root in the combination.
        var combined = new List<string> { Path };
        combined.AddRange(path.Parts);
        return _pathService.Create(_fileSystem.Path.Combine(combined.ToArray()));
    }

    public ICustomPath ChangeExtension(string newExt)
    {
        // "a/data.cdf" with ".bak" becomes "a/data.bak"; ProtoSaveAsync uses this to build its
        // temporary name.
        return _pathService.Create(_fileSystem.Path.ChangeExtension(Path, newExt));
    }

    public bool IsDirectory()
    {
        // This only checks the text: a folder named "v1.2" counts as a file, and an empty path
        // counts as a folder.
        return !System.IO.Path.HasExtension(Path);
    }

    /// <summary>
    /// Achtung, hier wird eine Datei am Zielort erstellt, um diesen auf Verfügbarkeit zu prüfen. ESfahrungsgemäß wird diese Variante dann genutzt
    /// Wenn man vor hat, eine Datei auf dem Zielort zu erstellen.
    /// </summary>
    public ICustomPath GetPrintPath()
    {
        // Each try opens the file with OpenOrCreate, which creates an empty file if none is there
        // and does not truncate one that exists. It uses the real disk, not _fileSystem.
        ICustomPath orgPath = this;

        try
        {
            using var fs = new FileStream(orgPath.Path, FileMode.OpenOrCreate, FileAccess.Write);
            fs.Flush();
            fs.Close();
            return orgPath;
        }
        catch (Exception ex)
        {

        }

        // While opening fails, the name is numbered up, "report.pdf" then "report1.pdf" up to
        // "report11.pdf". The last candidate is returned even if it could not be opened either.
        for (int i = 0; i < 11; i++)
        {
            orgPath = orgPath.IncreaseInd();
            try
            {
                using var fs = new FileStream(orgPath.Path, FileMode.OpenOrCreate, FileAccess.Write);
                fs.Flush();
                fs.Close();
                return orgPath;
            }
            catch (Exception ex)
            {

            }
        }

        return orgPath;
    }

    public bool IsFile()
    {
        return System.IO.Path.HasExtension(Path);
    }

    public async Task<byte[]> ReadAllBytesAsync()
    {
        // Missing files and folder paths give an empty array. The read itself is synchronous and
        // runs on the caller's thread.
        if (FileExists())
        {
            return await Task.FromResult(_fileSystem.File.ReadAllBytes(Path)).ConfigureAwait(false);
        }
        return [];
    }

    public async Task WriteAllBytesAsync(byte[] bytes)
    {
        // Unlike WriteAllTextAsync, this does not create the folder, so the parent folder must
        // already exist.
        if (!IsFile())
        {
            return;
        }
        await Task.Run(() => _fileSystem.File.WriteAllBytes(Path, bytes)).ConfigureAwait(false);
    }

    public override string ToString()
    {
        return Path;
    }

    public override int GetHashCode()
    {
        return Path.GetHashCode();
    }

    public bool FileExists()
    {
        if (IsEmpty())
        {
            return false;
        }

        // Without an extension there is no file check on disk, so a real file with no extension
        // reports false.
        if (!_fileSystem.Path.HasExtension(Path)) { return false; }

        return _fileSystem.File.Exists(Path);
    }

    public long FileLength()
    {
        if (!IsFile()) { return 0; }
        // A missing file and an empty file both give 0.
        if (!FileExists()) { return 0; }

        return _fileSystem.FileInfo.New(Path).Length;
    }

    public Encoding? DetectFileEncoding()
    {
        if (!FileExists())
        {
            return null;
        }


        // This reads from the real disk path, and it gives null both for a missing file and when
        // no encoding is detected.
        return UtfUnknown.CharsetDetector.DetectFromFile(Path).Detected?.Encoding;
    }

    public IEnumerable<ICustomPath> GetDirectories()
    {
        if (!IsDirectory()) { return []; }

        // This returns only the direct subfolders. Unlike GetFiles, it does not first check that
        // the folder exists.
        return _fileSystem.Directory.GetDirectories(Directory.Path).Where(x => !string.IsNullOrEmpty(x)).Select(x => _pathService.Create(x));
    }

    public IEnumerable<ICustomPath> GetFiles(string pattern = "*", SearchOption searchOption = SearchOption.TopDirectoryOnly)
    {
        if (!IsDirectory() || !_fileSystem.Directory.Exists(Directory.Path))
        {
            return [];
        }


        return _fileSystem.Directory.GetFiles(Directory.Path, pattern, searchOption).Where(x => !string.IsNullOrEmpty(x)).Select(x => _pathService.Create(x));
    }

    /// <param name="dest">Passt</param>
    public void Copy(ICustomPath dest, bool overwrite = false)
    {
        // Both sides must be file paths by extension; otherwise the call does nothing, without any
        // error.
        if (!(IsFile() && dest.IsFile()))
        {
            return;
        }

        _fileSystem.File.Copy(Path, dest.Path, overwrite);
    }

    public async Task CopyFromAsync(Stream remoteFile)
    {
        // The folder is created and the target opened with FileMode.Create before the null check,
        // so a null stream still leaves an empty file behind.
        CreateDir();
        using FileStream stream = new(Path, FileMode.Create, FileAccess.Write, FileShare.Read, 8192, true);
        if (remoteFile == null)
        {
            return;
        }

        var bytes = remoteFile.ReadAllBytes();
        await stream.WriteAsync(bytes, 0, bytes.Length);
    }


    /// <summary>
    /// directory to directory
    /// </summary>
    public void DirectoryMoveTo(ICustomPath dest)
    {
        // Both paths must lack an extension; otherwise nothing is moved.
        if (!IsDirectory() || !dest.IsDirectory())
        {
            return;
        }

        _fileSystem.Directory.Move(Path, dest.Path);
    }


    /// <summary>
    /// directory to directory
    /// </summary>
    public void DirectoryCopyTo(ICustomPath dest)
    {
        if (!IsDirectory() || !dest.IsDirectory())
        {
            return;
        }

        //Now Create all of the directories, the destination itself first
        _fileSystem.Directory.CreateDirectory(dest.Path);
        foreach (string dirPath in _fileSystem.Directory.GetDirectories(Path, "*", SearchOption.AllDirectories))
        {
            // Target paths are made by text replacement of the source Path. With "/src/" to
            // "/dst/", "/src/a/b" becomes "/dst/a/b", and this works because Path ends with a
            // separator.
            _fileSystem.Directory.CreateDirectory(dirPath.Replace(Path, dest.Path));
        }

        //Copy all the files & Replaces any files with the same name
        foreach (string filePath in _fileSystem.Directory.GetFiles(Path, "*.*", SearchOption.AllDirectories))
        {
            // Existing files at the target are overwritten. Subfolders were created first, so
            // every target folder exists.
            _fileSystem.File.Copy(filePath, filePath.Replace(Path, dest.Path), true);
        }
    }

    /// <param name="dest">Passt</param>
    public void MoveTo(ICustomPath dest)
    {
        if (!(IsFile() && dest.IsFile()))
        {
            return;
        }

        _fileSystem.File.Move(Path, dest.Path);
    }

    public bool DirExists()
    {
        // For a file path this checks the parent folder, not the file.
        return _fileSystem.Directory.Exists(Directory.Path);
    }

    public ICustomPath CreateDir()
    {
        // An empty path is skipped, so no folder is created for it.
        if (!Directory.IsEmpty() && !Directory.DirExists())
        {
            _fileSystem.Directory.CreateDirectory(Directory.Path);
        }

        return Directory;
    }

    public void Delete()
    {
        // A folder is deleted with all its contents. A file path goes to File.Delete even if the
        // file is missing.
        if (IsDirectory())
        {
            _fileSystem.Directory.Delete(Directory.Path, true);
        }
        else
        {
            _fileSystem.File.Delete(Path);
        }
    }

    public LocalDateTime GetCreationTime()
    {
        // Folder paths get the constant minimum instead of a time read from disk.
        if (!IsFile()) { return Konstanten.MinDateTime; }

        return LocalDateTime.FromDateTime(_fileSystem.File.GetCreationTime(Path));
    }
    #region Write API

    public async Task<string> ReadAllTextAsync()
    {
        if (FileExists())
        {
            return await Task.FromResult(_fileSystem.File.ReadAllText(Path)).ConfigureAwait(false);
        }
        else
        {
            return "";
        }
    }

    public async Task<List<string>> ReadAllLinesAsync(Encoding? enc = null)
    {
        // Encoding.Default depends on the runtime, so callers reading legacy files should pass an
        // encoding.
        enc ??= Encoding.Default;
        if (FileExists())
        {
            var content = await Task.FromResult(_fileSystem.File.ReadAllLines(Path, enc)).ConfigureAwait(false);
            return content.ToList();
        }
        else
        {
            return [];
        }
    }

    public async Task<ICustomPath> WriteAllLinesAsync(IEnumerable<string> content, Encoding? enc = null)
    {
        // A folder path is silently ignored, and the parent folder is not created here, unlike in
        // WriteAllTextAsync.
        if (IsFile())
        {
            await Task.Run(() => _fileSystem.File.WriteAllLines(Path, content, enc ?? System.Text.Encoding.Default)).ConfigureAwait(false);
        }

        return this;
    }

    public async Task<ICustomPath> WriteAllTextAsync(string content, Encoding? enc = null)
    {
        if (IsFile())
        {
            // The parent folder is created first, so a write into a new folder does not fail for
            // lack of it.
            CreateDir();
            await Task.Run(() => _fileSystem.File.WriteAllText(Path, content, enc ?? System.Text.Encoding.Default)).ConfigureAwait(false);
        }

        return this;
    }
    #endregion

    public ICustomPath StartProcess(string? exe = null)
    {
        // Mono on Linux can't shell-open a document (it tries to run the file itself), so there the
        // desktop's opener xdg-open starts it, also in place of a Windows program (notepad.exe).
        exe = System.Runtime.InteropServices.RuntimeInformation.IsOSPlatform(System.Runtime.InteropServices.OSPlatform.Windows) ? exe : "xdg-open";
        // IsFile and IsDirectory exclude each other, so at most one of the two launch branches
        // runs.
        if (IsFile() && FileExists())
        {
            ProcessStartInfo info = new()
            {
                UseShellExecute = true
            };

            var filename = Path;
            // With a program given, the path is passed to it as one quoted argument; without one,
            // the shell opens the file with its associated application.
            if (exe != null)
            {
                info.FileName = exe;
                info.Arguments = "\"" + filename + "\"";
                Process.Start(info);
            }
            else
            {
                info.FileName = filename;
                Process.Start(info);
            }
        }
        if (IsDirectory() && DirExists())
        {
            Process.Start(exe is null ? new ProcessStartInfo(Path) { UseShellExecute = true } : new ProcessStartInfo(exe, "\"" + Path + "\""));
        }

        return this;
    }

    #region ProtoBuf

    public async Task<T> ProtoLoadAsync<T>(bool silent = false) where T : class, new()
    {
        // A missing file is created empty, together with its folder, and a new default T is
        // returned, so the first load of a new store succeeds.
        if (!FileExists())
        {
            Directory.CreateDir();

            _fileSystem.File.Create(Path).Close();

            return new();
        }

        try
        {
            // The bytes come from ReadAllBytesAsync, so any read or parse failure lands in the
            // catch below.
            return ProtoHelper.Load<T>(await ReadAllBytesAsync().ConfigureAwait(false), silent);
        }
        catch (Exception ex)
        {
            _logger.Error(ex, "Proto load failed");

            // When not silent, only the message text of the cause is carried into the thrown
            // exception; the full error is in the log.
            if (!silent)
            {
                throw new Exception("Fehler beim laden der Daten. Bitte unbedingt an den Support wenden.\n\nFehlermeldung: " + ex.Message);
            }

            return new();
        }
    }

    public Stream GetFileStream(FileMode fm, FileAccess fa = FileAccess.ReadWrite, FileShare fs = FileShare.ReadWrite)
    {
        // The caller owns and must dispose the returned stream. It opens the real disk path, not
        // _fileSystem.
        return new FileStream(Path, fm, fa, fs);
    }

    public async Task<Result> ProtoSaveAsync<T>(T o) where T : class, new()
    {
        try
        {
            // The temporary name appends "$" to the extension, so that "data.cdf" is saved first
            // as "data.cdf$".
            ICustomPath tempPath = ChangeExtension(Extension + "$");
            tempPath.Directory.CreateDir();

            await ProtoHelper.Save(tempPath, o).ConfigureAwait(false);

            // This is a non-silent load, so a corrupt temporary file throws and reaches the
            // general catch below, which returns the critical-error message.
            T? testLoad = await tempPath.ProtoLoadAsync<T>().ConfigureAwait(false);

            //Wiedereinlesen, prüfen ob Daten übereinstimmen
            if (o is System.Collections.IEnumerable originalData &&
                testLoad is System.Collections.IEnumerable loadedData)
            {
                // Collections are compared item by item with each item's Equals; other objects
                // rely on T's own Equals against the reloaded copy.
                if (!originalData.Cast<object>().SequenceEqual(loadedData.Cast<object>()))
                {
                    return Result.Fail("Gespeicherte Daten stimmen nicht überein.");
                }
            }
            else if (!o.Equals(testLoad))
            {
                // On a mismatch the target file is left as it was and the temporary file stays on
                // disk.
                return Result.Fail("Gespeicherte Daten stimmen nicht überein.");
            }

            //Wenn ohne fehler, temp = Cdf
            tempPath.Copy(this, true);

            //temp löschen
            tempPath.Delete();
        }
        catch (InvalidOperationException ex1)
        {
            // InvalidOperationException passes its own message to the caller; all other failures
            // return a fixed message.
            _logger.Error(ex1, "ProtoSave failed");
            return Result.Fail(ex1.Message);
        }
        catch (Exception ex)
        {
            _logger.Error(ex, "ProtoSave failed");
            return Result.Fail("Ein kritischer Fehler ist beim Speichern aufgetreten.");
        }

        return Result.Ok();
    }

    #endregion

    public ICustomPath IncreaseInd()
    {
        // 1. Get name without extension.
        string nameWithoutExt = _fileSystem.Path.GetFileNameWithoutExtension(Path);

        // 2. Calculate the value of the already present index.
        int ind = 0;
        int mul = 1;
        // The trailing digits are read from right to left as a number: "report12" gives 2×1 + 1×10
        // = 12 and leaves "report".
        while (!string.IsNullOrEmpty(nameWithoutExt) && char.IsDigit(nameWithoutExt.Last()))
        {
            ind += ((int)char.GetNumericValue(nameWithoutExt.Last())) * mul;
            mul *= 10;
            nameWithoutExt = nameWithoutExt.SubstringSafe(0, -1);
        }
        // The result is the next free-looking index: "report12" becomes "report13", "report"
        // becomes "report1", and "007" becomes "8" because leading zeros are lost.
        ind++;

        // For a folder path the name is empty, so the result is the folder with "1" added below
        // it.
        return _pathService.Create(_fileSystem.Path.Combine(
                this.Directory.Path,
                nameWithoutExt + ind + _fileSystem.Path.GetExtension(Path)
            ));
    }

    public bool IsEmpty()
    {
        // IsEmpty is true for the root-only and empty inputs that the constructor turned into "".
        return string.IsNullOrEmpty(Path);
    }
}
