/*
 * Validates the account and counter account entered for a booking, and computes the tax text shown
 * with it. Both account checks read Fst through the master data service. They reject reserved
 * numbers using the type flags that Ktr.GetNew reports. They then hand over to the accounts
 * service, which returns an existing account or creates one through the caller's addKtoFunc.
 * Failures carry German messages, and AbschlussKonto also names the input field that should take
 * focus.
 */
using ZalnoMex.Interfaces;
using Utilities.Enums;
using ZalnoMex.BaseObjects;
using Utilities.Results;

namespace ZalnoMex.Validation;

public class BuchungValidationService : IBuchungValidationService
{
    private readonly IIsKasseService _isKasseService;
    private readonly IKontenService _kontenService;
    private readonly IStammdatenService _stammdatenService;

    public BuchungValidationService(IKontenService kontenService, IIsKasseService isKasseService, IStammdatenService stammdatenService)
    {
        _kontenService = kontenService;
        _isKasseService = isKasseService;
        _stammdatenService = stammdatenService;
    }

    /// <summary>
    /// die AbschlussGGK
    /// </summary>
    public async Task<Result<Kto>> AbschlussGgk(long ggkonto, Func<string, int, long, Task<Result<string>>> addKtoFunc)
    {
        var fst = await _stammdatenService.GetFst();

        if (ggkonto == 0)
        {
            return Result.Fail("Eingabe eines Gegenkontos erforderlich. (Hinweis: F3=Kontenplan, F1=Hilfe)");
        }

        // For 5-digit charts, a number strictly between 930000 and 939999 is refused with a
        // suggested number. For example, 931234 yields 931234 % 930000 = 1234, plus 9300000, which
        // is 9301234.
        if (ggkonto is > 930000 and < 939999 && fst.Stellen == 5)
        {
            var newKtoNr = ggkonto % 930000;
            newKtoNr += 9300000;
            return Result.Fail($"Falls Sie mit Steuerschlüssel 93 buchen möchten, muss eine Null eingefügt werden. " +
                $"Dann als Gegenkonto eingeben: {newKtoNr}. Sonst wird der Steuerschlüssel 9 auf das Konto {ggkonto % 930000} angewendet.");
        }

        // Match falls back to KtoType.None when GetNew fails, so only a successful result can set
        // the Reserved flag.
        var id = Ktr.GetNew((byte)fst.Ktr, fst.Stellen, fst.WjAnfang, ggkonto).Match(static x => x.Types, KtoType.None);

        if (id.HasFlag(KtoType.Reserved))
        {
            return Result.Fail($"Konto {ggkonto} ist reserviert. Anlegen nicht möglich.");
        }

        var newKtoResult = await _kontenService.GetOrCreateKonto(ggkonto, addKtoFunc);

        if (!newKtoResult.Success)
        {
            return Result.Fail(newKtoResult.Error);
        }

        return Result.Ok(newKtoResult.Value);

    }

    /// <summary>
    /// Berechnet den Umsatzsteuer Betrag anhand des übergebenen Steuer- oder Konten Schlüssel.
    /// </summary>
    public async Task<string> CalcUstText(bool fuerKonto, long ggkNummer, long kontoNummer, decimal betrag)
    {
        var fst = await _stammdatenService.GetFst();

        // Reduces the entered counter account with ExtrGgk before looking it up.
        ggkNummer = Ktr.ExtrGgk(ggkNummer, fst.Stellen);

        var ggk = await _kontenService.GetKto(ggkNummer);
        var konto = await _kontenService.GetKto(kontoNummer);

        var jetzt = fst.GetAktAbrBis();
        var schlNr = Ktr.CalcStk(fst.Stellen, konto, ggk);

        // Tax key 0 means no tax applies and yields an empty text.
        if (schlNr == 0)
        {
            return "";
        }

        var (prozent, _, _, _, kbez) = Ust.Get(fst.Ktr, fst.Stellen, jetzt, schlNr).Value;

        var result = kbez.Trim() + ": ";
        // Treats prozent as a fraction. With 0.19 and a betrag of 119, the tax part is 119 - 119 /
        // 1.19 = 19, formatted with "N" in the current culture.
        prozent += 1.0M;

        result += (betrag - betrag / prozent).ToString("N");

        return result;
    }

    public async Task<ResultWithFocus<Kto>> AbschlussKonto(long ggkonto, long kontoNr, Func<string, int, long, Task<Result<string>>> addKtoFunc)
    {
        if (ggkonto == 0)
        {
            return Result.Fail(("Bitte ein Gegenkonto angeben!", InputFields.KtoOrGgk));
        }

        var fst = await _stammdatenService.GetFst();

        // Only the number reduced by ExtrGgk is compared with kontoNr below.
        ggkonto = Ktr.ExtrGgk(ggkonto, fst.Stellen);

        var id = Ktr.GetNew((byte)fst.Ktr, fst.Stellen, fst.WjAnfang, kontoNr).Match(static x => x.Types, KtoType.None);

        if (id.HasFlag(KtoType.Reserved))
        {
            return Result.Fail(($"Konto {kontoNr} ist reserviert. Anlegen nicht möglich.", InputFields.Konto));
        }

        // In cash mode the account must carry the KsBank flag. This check runs before the check
        // for a zero account number.
        if (_isKasseService.IsKasse() && !id.HasFlag(KtoType.KsBank))
        {
            return Result.Fail(("Nur Kassenkonten als Konto zugelassen", InputFields.Konto));
        }

        if (kontoNr == 0)
        {
            return Result.Fail(("Bitte geben Sie ein Konto ein. (Hinweis: F3=Kontenplan)", InputFields.Konto));
        }
        if (ggkonto != 0 && ggkonto == kontoNr)
        {
            return Result.Fail(($"Sowohl Konto als auch Gegenkonto der Buchung sind {ggkonto}.", InputFields.Konto));
        }

        // Returns the existing account or the newly created one. A failure is tied to the account
        // field.
        var newKtoResult = await _kontenService.GetOrCreateKonto(kontoNr, addKtoFunc);

        if (!newKtoResult.Success)
        {
            return Result.Fail((newKtoResult.Error, InputFields.Konto));
        }

        return Result.Ok(newKtoResult.Value);
    }
}
