/*
 * Converts between the program's Adresse records and DATEV address files. ImportDatev reads the
 * whole file into rows with CsvHelper and checks the header line. It then turns each non-empty
 * data row into a new Adresse, finding columns by their names in the second line. ExportDatev
 * builds the header, the name line from Spalten and one line per address, filled by column name,
 * then writes all lines in one call. Both return a Result instead of throwing for file errors;
 * Konto, names, VAT id, country, phone numbers and the first bank connection are mapped in both
 * directions.
 */
using System.Globalization;
using System.Text;
using CsvHelper;
using CsvHelper.Configuration;
using ZalnoMex.BaseObjects;
using Utilities.Extension;
using Utilities.Results;

namespace AdrDb.Services;

/// <summary>
/// Addresses as a DATEV file of format category 16 "Debitoren/Kreditoren" (EXTF, version 700,
/// format version 5): a header line, a line with the column names, then one line per address;
/// separator ';', text in quotes, code page 1252, CRLF. DATEV reads the columns by position, so
/// the export writes them in DATEV's order up to the last one it fills; the import finds them by
/// name.
/// </summary>
public static class ImpExpDatevAdr
{
    private const string FormatFehler = "Die Datei ist keine DATEV-Datei mit Debitoren/Kreditoren.";

    private static readonly Encoding Ansi = Utilities.Konstanten.WindowsEncoding;

    /// <summary>
    /// 40 + 55 + 7 = 102 column names; every export line has exactly this many fields, and Setze
    /// finds positions here, so a name given to Setze must match an entry character for character.
    /// </summary>
    private static readonly string[] Spalten =
    [
        "Konto", "Name (Adressattyp Unternehmen)", "Unternehmensgegenstand", "Name (Adressattyp natürl. Person)",
        "Vorname (Adressattyp natürl. Person)", "Name (Adressattyp keine Angabe)", "Adressattyp", "Kurzbezeichnung",
        "EU-Land", "EU-UStID", "Anrede", "Titel/Akad. Grad", "Adelstitel", "Namensvorsatz", "Adressart", "Straße",
        "Postfach", "Postleitzahl", "Ort", "Land", "Versandzusatz", "Adresszusatz", "Abweichende Anrede",
        "Abw. Zustellbezeichnung 1", "Abw. Zustellbezeichnung 2", "Kennz. Korrespondenzadresse", "Adresse Gültig von",
        "Adresse Gültig bis", "Telefon", "Bemerkung (Telefon)", "Telefon GL", "Bemerkung (Telefon GL)", "E-Mail",
        "Bemerkung (E-Mail)", "Internet", "Bemerkung (Internet)", "Fax", "Bemerkung (Fax)", "Sonstige",
        "Bemerkung (Sonstige)",
        // five bank connections of eleven columns each
        .. Enumerable.Range(1, 5).SelectMany(n => new[]
        {
            $"Bankleitzahl {n}", $"Bankbezeichnung {n}", $"Bank-Kontonummer {n}", $"Länderkennzeichen {n}",
            $"IBAN-Nr. {n}", "Leerfeld", $"SWIFT-Code {n}", $"Abw. Kontoinhaber {n}", $"Kennz. Hauptbankverb. {n}",
            $"Bankverb {n} Gültig von", $"Bankverb {n} Gültig bis"
        }),
        "Leerfeld", "Briefanrede", "Grußformel", "Kunden-/Lief.-Nr.", "Steuernummer", "Sprache", "Ansprechpartner"
    ];

    // written without quotes
    private static readonly string[] Zahlen = ["Konto", "Adressattyp"];

    /// <summary>
    /// Country code for "D - Deutschland"; other countries are written as the program holds them.
    /// </summary>
    private const string Deutschland = "DE";

    /// <summary>
    /// All rows are read before the header check, so a refused file yields no addresses at all; an
    /// exception from opening or parsing becomes a failed Result carrying its message.
    /// </summary>
    public static Result<IReadOnlyList<Adresse>> ImportDatev(string file)
    {
        try
        {
            var zeilen = new List<string[]>();
            // A file with a byte order mark is read in its encoding, any other as code page 1252.
            using (var parser = new CsvParser(new StreamReader(file, Ansi, true),
                       new CsvConfiguration(CultureInfo.InvariantCulture) { Delimiter = ";", BadDataFound = null }))
            {
                while (parser.Read())
                {
                    zeilen.Add(parser.Record ?? []);
                }
            }

            // Header: "EXTF" (or "DTVF" from DATEV itself), version, format category 16.
            if (zeilen.Count < 2 || zeilen[0].Length < 4 || zeilen[0][0] is not ("EXTF" or "DTVF") || zeilen[0][2] != "16")
            {
                // Needs the header and the name line, at least four header fields, and "16" in the
                // third.
                return Result.Fail(FormatFehler);
            }

            var namen = zeilen[1];
            var adressen = new List<Adresse>();
            // Rows whose fields are all empty, such as a line of bare separators, are skipped.
            foreach (var zeile in zeilen.Skip(2).Where(x => x.Any(f => f != "")))
            {
                // Columns are looked up by name, so their order in the file does not matter; an
                // unknown name, or a row shorter than the name line, gives "" instead of throwing.
                string Feld(string spalte)
                {
                    var i = Array.IndexOf(namen, spalte);
                    return i >= 0 && i < zeile.Length ? zeile[i].Trim() : "";
                }

                // The person's surname, else the company name, else the name without type; the
                // export fills only one of the first two, so either reads back. Erstes("", "X",
                // "Y") gives "X".
                var name1 = Erstes(Feld("Name (Adressattyp natürl. Person)"), Feld("Name (Adressattyp Unternehmen)"),
                    Feld("Name (Adressattyp keine Angabe)"));
                var land = Feld("Land");
                // Name prefers Kurzbezeichnung over name1. UstId joins the two VAT columns again,
                // "DE" + "123456789" giving "DE123456789". Land "" or "DE" becomes the program's
                // standard country. Only bank connection 1 is read, and Sonstige becomes the
                // mobile number.
                adressen.Add(new Adresse
                {
                    Id = Guid.NewGuid(),
                    Kto = Feld("Konto").ToInt64(),
                    KdNr = Feld("Kunden-/Lief.-Nr."),
                    Name = Erstes(Feld("Kurzbezeichnung"), name1),
                    Anrede1 = Feld("Anrede"),
                    Anrede2 = Feld("Briefanrede"),
                    AnsprP = Feld("Ansprechpartner"),
                    StNr = Feld("Steuernummer"),
                    UstId = Feld("EU-Land") + Feld("EU-UStID"),
                    Anschrift = new Anschrift(titel: Feld("Titel/Akad. Grad"), vorname: Feld("Vorname (Adressattyp natürl. Person)"),
                        vorsatz: Feld("Namensvorsatz"), name1: name1, name2: Feld("Abw. Zustellbezeichnung 1"),
                        name3: Feld("Abw. Zustellbezeichnung 2"), strasse: Feld("Straße"), plz: Feld("Postleitzahl"), ort: Feld("Ort"))
                    {
                        Land = land is "" or Deutschland ? new Anschrift().StdLand : land
                    },
                    TelNummern = new TelefonNummern(geschaeftl: Feld("Telefon"), faxGeschaeftl: Feld("Fax"), mobil: Feld("Sonstige")),
                    WebAdressen = new InternetAdressen(Feld("E-Mail"), internetseite: Feld("Internet")),
                    Bank = new Bank(Feld("Bankbezeichnung 1"), Feld("SWIFT-Code 1"), Feld("Bankleitzahl 1"), Feld("IBAN-Nr. 1"),
                        Feld("Abw. Kontoinhaber 1"), Feld("Bank-Kontonummer 1"))
                });
            }

            return Result.Ok<IReadOnlyList<Adresse>>(adressen);
        }
        catch (Exception ex)
        {
            return Result.Fail("Die Datei konnte nicht gelesen werden.\n\n" + ex.Message);
        }
    }

    public static Result ExportDatev(IReadOnlyList<Adresse> adressen, string file)
    {
        // Header: format, version 700, category 16 with its name, format version 5, the creation
        // time to the millisecond, then empty fields and January 1 of the current year; the 17
        // appended separators add further empty fields.
        var zeilen = new List<string>
        {
            // Berater and Mandant are left empty: the address program belongs to no client.
            $"\"EXTF\";700;16;\"Debitoren/Kreditoren\";5;{DateTime.Now:yyyyMMddHHmmssfff};;\"\";\"\";\"\";;;{DateTime.Now.Year}0101;4" +
            new string(';', 17),
            string.Join(";", Spalten)
        };

        foreach (var a in adressen)
        {
            // Positions never set stay null and come out as empty fields.
            var felder = new string[Spalten.Length];
            // A name missing from Spalten makes IndexOf return -1 and the assignment throw.
            void Setze(string spalte, string wert) => felder[Array.IndexOf(Spalten, spalte)] = wert;

            // Without a first name the address counts as a company (2), else as a person (1).
            var person = a.Anschrift.Vorname != "";
            // A VAT id longer than two characters that starts with two letters is split:
            // "DE123456789" gives EU-Land "DE" and EU-UStID "123456789"; "123" goes whole into
            // EU-UStID with EU-Land empty.
            var ustId = a.UstId ?? "";
            var mitLand = ustId.Length > 2 && char.IsLetter(ustId[0]) && char.IsLetter(ustId[1]);
            // Account 0 is written as an empty field, not as 0.
            Setze("Konto", a.Kto == 0 ? "" : a.Kto.ToString(CultureInfo.InvariantCulture));
            Setze(person ? "Name (Adressattyp natürl. Person)" : "Name (Adressattyp Unternehmen)", a.Anschrift.Name1);
            Setze("Vorname (Adressattyp natürl. Person)", a.Anschrift.Vorname);
            Setze("Adressattyp", person ? "1" : "2");
            Setze("Kurzbezeichnung", a.Name);
            Setze("EU-Land", mitLand ? ustId.Substring(0, 2) : "");
            Setze("EU-UStID", mitLand ? ustId.Substring(2) : ustId);
            Setze("Anrede", a.Anrede1);
            Setze("Titel/Akad. Grad", a.Anschrift.Titel);
            Setze("Namensvorsatz", a.Anschrift.Vorsatz);
            Setze("Adressart", a.Anschrift.Strasse != "" ? "STR" : "");
            Setze("Straße", a.Anschrift.Strasse);
            Setze("Postleitzahl", a.Anschrift.Plz);
            Setze("Ort", a.Anschrift.Ort);
            Setze("Land", a.Anschrift.Land == a.Anschrift.StdLand ? Deutschland : a.Anschrift.Land);
            Setze("Abw. Zustellbezeichnung 1", a.Anschrift.Name2);
            Setze("Abw. Zustellbezeichnung 2", a.Anschrift.Name3);
            Setze("Telefon", a.TelNummern.Geschaeftl);
            Setze("E-Mail", a.WebAdressen.Email);
            Setze("Internet", a.WebAdressen.Internetseite);
            Setze("Fax", a.TelNummern.FaxGeschaeftl);
            Setze("Sonstige", a.TelNummern.Mobil);
            // The remark marks Sonstige as mobile; the import ignores the remark and always reads
            // Sonstige as the mobile number.
            Setze("Bemerkung (Sonstige)", string.IsNullOrEmpty(a.TelNummern.Mobil) ? "" : "Mobil");
            Setze("Bankleitzahl 1", a.Bank.Blz);
            Setze("Bankbezeichnung 1", a.Bank.BankName);
            Setze("Bank-Kontonummer 1", a.Bank.KtoNr);
            Setze("IBAN-Nr. 1", a.Bank.Iban);
            Setze("SWIFT-Code 1", a.Bank.Bic);
            Setze("Abw. Kontoinhaber 1", a.Bank.Inhaber);
            Setze("Briefanrede", a.Anrede2);
            Setze("Kunden-/Lief.-Nr.", a.KdNr);
            Setze("Steuernummer", a.StNr);
            Setze("Ansprechpartner", a.AnsprP);
            // Konto and Adressattyp go out bare, every other field through Text; empty fields get
            // no quotes.
            zeilen.Add(string.Join(";", felder.Select((f, i) => Zahlen.Contains(Spalten[i]) ? f : Text(f))));
        }

        try
        {
            File.WriteAllText(file, string.Join("\r\n", zeilen) + "\r\n", Ansi);
        }
        catch (Exception ex)
        {
            return Result.Fail("Die Datei konnte nicht geschrieben werden.\n\n" + ex.Message);
        }

        return Result.Ok();
    }

    /// <summary>
    /// Text field: in quotes, quotes inside doubled; empty stays empty.
    /// </summary>
    private static string Text(string s) => string.IsNullOrEmpty(s) ? "" : "\"" + s.Replace("\"", "\"\"") + "\"";

    /// <summary>
    /// First non-empty value, or "" when there is none.
    /// </summary>
    private static string Erstes(params string[] werte) => werte.FirstOrDefault(x => x != "") ?? "";
}
