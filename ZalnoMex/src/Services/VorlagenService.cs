using Utilities.Interfaces;
using ZalnoMex.Interfaces;

namespace ZalnoMex.Services;

/// <summary>
/// Letter templates in the folder "Mahnvorlagen" beside the invoice templates (every file in
/// RechVorlagenPfad counts as an invoice template).
/// </summary>
public class VorlagenService : IVorlagenService
{
    /// <summary>
    /// The plainest dunning letter with the placeholders PrintMahnungenRtfService fills in: the
    /// font table names Arial (its font is given to the table), lines marked [Line] are dropped
    /// one per listed item, [Table] takes the item table.
    /// </summary>
    private const string MahnVorlage =
        "{\\rtf1\\ansi\\deff0{\\fonttbl{\\f0\\fswiss Arial;}}\\f0\\fs22\n" +
        "[Ma.Vorname][Ma.Name1], [Ma.Strasse], [Ma.Plz] [Ma.Ort]\\par\n\\par\n" +
        "[Kto.An]\\par\n[Kto.Vorname][Kto.Name1]\\par\n[Kto.Name2]\\par\n[Kto.Strasse]\\par\n[Kto.Plz] [Kto.Ort]\\par\n\\par\n" +
        "Kundennummer [Kto.Nr]\\par\n\\par\n{\\b Zahlungserinnerung [Mahn.count]}\\par\n\\par\n" +
        "Sicher ist Ihrer Aufmerksamkeit entgangen, dass die folgenden Rechnungen noch offen sind:\\par\n\\par\n" +
        "{[Table]}\\par\n" +
        "Bitte \\'fcberweisen Sie den offenen Betrag[Ma.IBAN_Text]\\par\n" +
        "[<[Ma.Inhaber] [Ma.Bank] IBAN [Ma.IBAN] BIC [Ma.BIC]>]\\par\n" +
        "[Line]\\par\n[Line]\\par\n[Line]\\par\n[Line]\\par\n[Line]\\par\n" +
        "Mit freundlichen Gr\\'fc\\'dfen\\par\n[Ma.Name1]\\par\n}";

    private readonly IPathService _pathService;

    public VorlagenService(IPathService pathService)
    {
        _pathService = pathService;
    }

    public async Task<ICustomPath> GetMahnVorlage()
    {
        var file = _pathService.BasePfad.Append("Mahnvorlagen", "Mahn1.rtf");
        if (!file.FileExists())
        {
            file.CreateDir();
            await file.WriteAllTextAsync(MahnVorlage);
        }

        return file;
    }
}
