namespace Utilities.Interfaces;

/// <summary>
/// The program's folders and files, all below the main folder of IMainPathService.
/// </summary>
public interface IPathService
{
    ICustomPath Create(params string[] parts);
    ICustomPath GetMainPfad();
    ICustomPath GetPrintPath(string ext);
    ICustomPath BasePfad { get; }
    ICustomPath MandantenPfad { get; }
    ICustomPath MandDatPfad { get; }
    ICustomPath AdressenDatPfad { get; }
    ICustomPath DelAdressenDatPfad { get; }
    ICustomPath AdrPrgDatPfad { get; }
    ICustomPath LagerDatPfad { get; }
    ICustomPath RechVorlagenPfad { get; }
}
