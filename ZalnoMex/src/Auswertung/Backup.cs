/*
 * Builds the backup of a bookkeeping file as lists of semicolon-separated CSV lines, each list
 * opening with a header row: master data, dated Abr periods, account balances and the journal.
 * Only BackupAbschreibedatei and BackupJournal can fail, and each passes on the error it received.
 */
using Utilities.Extension;
using ZalnoMex.BaseObjects;
using Utilities;
using Utilities.Results;

namespace ZalnoMex.Auswertung;

public static class Backup
{
    public static Result<List<string>> BackupStammdatei(Fst fst)
    {
        var csvStammdaten = new List<string> { "Mandant;StNr;WjAnf;WjEnde;UStVA;Ktr;" };
        string temp = fst.MandantenAdresse.FaNr.ToString();
        temp += ";";
        temp += fst.MandantenAdresse.StNr;
        temp += ";";
        temp += fst.WjAnfang.ToLongDateString();
        temp += ";";
        temp += fst.WjEnde.ToLongDateString();
        temp += ";";
        // Any value other than 0 is written as Quartal.
        temp += fst.UstvaZeitraum == 0 ? "Monat" : "Quartal";
        temp += ";";
        string ktr = $"{fst.Ktr}";
        // Example: Ktr 3 gives SKR03.
        ktr = "SKR0" + ktr;
        temp += ktr;
        temp += ";";
        // Turns each line feed inside the field values into CR LF.
        temp = temp.Replace("\n", "\r\n");
        csvStammdaten.Add(temp);
        return Result.Ok(csvStammdaten);
    }

    public static Result<List<string>> BackupAbschreibedatei(Fst fst, IEnumerable<Bu> buchungen)
    {
        var list = new List<string> { "Abr;Festschreibedatum;" };
        List<Bu> iReadOnlyCollectionBu = [.. buchungen];
        for(var i = 1; i <= fst.GetLastAbrNr(); i++)
        {
            var abr = fst.GetAbr((byte)i);
            if(!abr.Success)
                return Result.Fail(abr.Error);

            var date = abr.Value.Festseit;
            // The last Abr is left out while any booking still carries its number. Example: with
            // last Abr 3 and bookings in Abr 3, only rows for 1 and 2 are written.
            if(i == fst.GetLastAbrNr())
            {
                if(iReadOnlyCollectionBu.Any(x => x.Abr == i))
                    break;
            }

            // Stops at the first Abr whose Festseit is still Konstanten.MinDate, so only the
            // unbroken run starting at Abr 1 is written.
            if (date == Konstanten.MinDate) break;
            list.Add($"{i};{date.ToLongDateString()};");
        }

        return Result.Ok(list);
    }

    public static Result<List<string>> BackupSusa(IEnumerable<Kto> konten, IEnumerable<Bu> buchungen)
    {
        var csvSusa = new List<string> { "Konto;Bezeichnung;EB;JVZ;Saldo;" };
        
        // Materialized once because the accounts are read both by SaldoLookup and by the Select
        // below.
        var list = konten.ToList();
        var kontenSalden = new SaldoLookup(list, buchungen);
        csvSusa.AddRange(list.Select(k =>
        {
            var struc = kontenSalden.GetSaldoStruct(k);
            // The text is quoted so that a semicolon in it does not split the column.
            return $"{k.Nummer};\"{k.Text}\";{struc.Eb.Geld0()};{struc.Jvz.Geld0()};{struc.Saldo.Geld0()};";
        }));
        
        return Result.Ok(csvSusa);
    }

    public static Result<List<string>> BackupJournal(Fst fst, IEnumerable<Bu> buchungen)
    {
        const bool onlyActYear = false;
        const bool showHint = true;

        var result = Export.TextExportJournalCsv(fst, buchungen, onlyActYear, showHint);
        if(!result.Success)
            return Result.Fail(result.Error);
        return Result.Ok(result.Value);
    }
}
