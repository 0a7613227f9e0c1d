using System.IO.Abstractions;
using Serilog;
using Utilities.Interfaces;

namespace Utilities.Services;

/// <summary>
/// The program's folders and files below the main folder. An empty main folder (no registry off
/// Windows) makes every path relative to the working directory.
/// </summary>
public class PathService : IPathService
{
    private readonly IMainPathService _mainPathService;
    private readonly IFileSystem _fileSystem;
    private readonly ILogger _logger;

    public PathService(IMainPathService mainPathService, IFileSystem fileSystem, ILogger logger)
    {
        _mainPathService = mainPathService;
        _fileSystem = fileSystem;
        _logger = logger;
    }

    public ICustomPath Create(params string[] parts) => new CustomPath(_fileSystem, _logger, this, parts);

    public ICustomPath GetMainPfad() => Create(_mainPathService.Get());

    /// <summary>
    /// A file in the print folder that can be written now; a name in use gets a number.
    /// </summary>
    public ICustomPath GetPrintPath(string ext)
    {
        var path = BasePfad.Append("Druck", "Druck." + ext.TrimStart('.'));
        path.CreateDir();
        return path.GetPrintPath();
    }

    public ICustomPath BasePfad => GetMainPfad();
    public ICustomPath MandantenPfad => BasePfad.Append("Mandanten");
    public ICustomPath MandDatPfad => BasePfad.Append("mandanten.dat");
    public ICustomPath AdressenDatPfad => BasePfad.Append("adressen.dat");
    public ICustomPath DelAdressenDatPfad => BasePfad.Append("deladressen.dat");
    public ICustomPath AdrPrgDatPfad => BasePfad.Append("adrprg.dat");
    public ICustomPath LagerDatPfad => BasePfad.Append("lager.dat");
    public ICustomPath RechVorlagenPfad => BasePfad.Append("Vorlagen");
}
