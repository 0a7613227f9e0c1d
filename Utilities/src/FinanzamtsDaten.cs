/*
 * Holds a tax office's data (addresses, contacts, bank accounts, opening hours, remarks, main
 * office) and turns parts of it into display text. GetOeffnungszeiten parses the raw opening-hour
 * lines into Oeffnungszeit entries. A line that is only a heading becomes an entry without days. A
 * line with a place and day/time groups becomes an entry with those groups. Lines matching neither
 * pattern are dropped. The ToString overrides build multi-line strings joined with newlines.
 */
using System.Text.RegularExpressions;
using Humanizer;
namespace Utilities;
public class Finanzamt
{
    public Finanzamt(int fanr, int plz4, string name)
    {
        Fanr = fanr;
        Plz4 = plz4;
        Name = name;
    }
    public int Fanr { get; }
    public int Plz4 { get; }
    public string Name { get; }
}
public class FinanzamtsDaten
{
    public string Name { get; set; } = "";
    public List<FinanzamtAdresse> Adressen { get; set; } = new List<FinanzamtAdresse>();
    public List<FinanzamtKontakt> Kontakte { get; set; } = new List<FinanzamtKontakt>();
    public List<FinanzamtBankverbindung> Bankverbindungen { get; set; } = new List<FinanzamtBankverbindung>();
    public string[] Oeffnungszeiten { get; set; } = [];
    public string[] Bemerkungen { get; set; } = [];
    public FinanzamtHauptstelle Hauptstelle { get; set; } = new FinanzamtHauptstelle();
    public int BuFaNr { get; set; }
    public string Aussenstellen { get; set; } = "zugehörige Außenstellen";

    private readonly Regex oeffnungszeitenRegex = new Regex(@"^([\w\.,\- \(\)/\+]{3,}): (\w{1,2}: [\d:\-, ]{4,}) ?(\w{1,2}: [\d:\-, ]{4,})? ?(\w{1,2}: [\d:\-, ]{4,})? ?(\w{1,2}: [\d:\-, ]{4,})? ?(\w{1,2}: [\d:\-, ]{4,})?$");
    private readonly Regex terminRegex = new Regex(@"^([\w. ]{5,}:)$");

    public IEnumerable<Oeffnungszeit> GetOeffnungszeiten()
    {
        // Doubled colons are collapsed first, so "Mo:: 8-12" is matched as "Mo: 8-12".
        foreach (var x in Oeffnungszeiten.Select(x => x.Replace("::", ":")))
        {
            var match = terminRegex.Match(x);
            if (match.Success)
            {
                // A heading line such as "Terminvereinbarung:" yields Stelle "Terminvereinbarung",
                // with the trailing colon trimmed and Tage left empty.
                yield return new Oeffnungszeit() { Stelle = match.Groups[0].Value.Trim(':') };
            }
            else
            {
                match = oeffnungszeitenRegex.Match(x);
                if (match.Success)
                {
                    // Groups 2 to 6 become Tage, and optional groups that did not match give empty
                    // strings, so Tage always has five entries. Example: "Infothek: Mo:
                    // 8:00-12:00" gives Stelle "Infothek" and Tage ["Mo: 8:00-12:00", "", "", "",
                    // ""].
                    yield return new Oeffnungszeit() { Stelle = match.Groups[1].Value.Trim(':'), Tage = match.Groups.Cast<Group>().Skip(2).Select(x => x.Value).ToArray() };
                }
            }
        }
    }
}

public class Oeffnungszeit
{
    public string Stelle { get; set; } = "";
    public string[] Tage { get; set; } = [];

    public override string ToString()
    {
        // Only heading entries from GetOeffnungszeiten have no days, so they render as their place
        // name alone.
        if (Tage.Length == 0)
            return Stelle;
        return string.Join("\n", Tage);
    }
}

public class FinanzamtBankverbindung
{
    public string IBAN { get; set; } = "";
    public string BIC { get; set; } = "";
    public string Finanzinstitut { get; set; } = "";
    public string Kontoinhaber { get; set; } = "";
    public string Kontonummer { get; set; } = "";
    public string BLZ { get; set; } = "";

    public override string ToString()
    {
        var s = "";
        if (!string.IsNullOrWhiteSpace(Kontoinhaber))
            s += Kontoinhaber + "\n";
        // Humanizer lowercases and then title-cases the institute name, so "DEUTSCHE BUNDESBANK"
        // becomes "Deutsche Bundesbank". An empty line separates it from IBAN and BIC.
        s += $"{Finanzinstitut.Transform(To.LowerCase, To.TitleCase)}\n\n{IBAN}\n{BIC}";
        // Account number and bank code are appended only when an account number is present.
        if (!string.IsNullOrWhiteSpace(Kontonummer))
            s += "\n" + Kontonummer + "\n" + BLZ;
        return s;
    }
}
public class FinanzamtKontakt
{
    public string Bezeichnung { get; set; } = "";
    public string Inhalt { get; set; } = "";
}
public class FinanzamtAdresse
{
    public string Ort { get; set; } = "";
    public string Postfachnummer { get; set; } = "";
    public string Strasse { get; set; } = "";
    public int? PLZ { get; set; }
    public AdresseType Typ { get; set; }

    public override string ToString()
    {
        // A post-box number takes precedence over the street. A null PLZ renders as an empty
        // string before the town.
        if (string.IsNullOrWhiteSpace(Postfachnummer))
            return $"{Strasse}\n{PLZ} {Ort}";
        return $"Postfach {Postfachnummer}\n{PLZ} {Ort}";
    }
}

public class FinanzamtHauptstelle
{
    public string BuFaNr { get; set; } = "";
    public string Name { get; set; } = "";
}
