/*
 * Gathers constants and lookup data used across the program: fixed numbers and strings, tables of
 * German account-position captions keyed by number, character replacement maps, print fonts, a
 * German culture and a server address taken from an environment variable. All members are static.
 * The expression-bodied properties build a new object on every read, while the readonly fields are
 * created once at type initialization and shared by every caller.
 */
using Flurl;
using MigraDocCore.DocumentObjectModel;
using NodaTime;

namespace Utilities;

public static class Konstanten
{
    public const string WebUrl              = "https://product.example";
    /// <summary>
    /// An absolute tolerance, so two doubles whose difference is below 1e-11 count as equal under
    /// it.
    /// </summary>
    public const double DoubleTolerance     = 1e-11;
    public const int    UstvaJahr           = 2019;
    public const string SoftwareHerstellerId = "00000";
    public const int    Jahr                = 2021;
    public const int    Version             = 1200;
    public const int    DefaultSkr3Ggk      = 1590;
    public const int    DefaultSkr3Kto      = 1591;
    public const int    DefaultSkr4Ggk      = 1590;
    public const int    DefaultSkr4Kto      = 1591;
    /// <summary>
    /// The underscores are only digit separators: the limits are 15000 and 1000000.
    /// </summary>
    public const int    MaxNKonten          = 15_000;
    public const int    MaxNBuchungenPerAbr = 1_000_000;

    /// <summary>
    /// The letters run only from a to w and from A to W, 23 of each, so x, y and z in either case
    /// can never be drawn from it.
    /// </summary>
    public const string Alphabet = "abcdefghijklmnopqrstuvwABCDEFGHIJKLMNOPQRSTUVW";
    public const string Digits = "0123456789";

    public const string WebAdresse = "https://product.example";

    /// <summary>
    /// A const string, so the compiler copies it into every place that uses it; getting bytes from
    /// it needs a Base64 decode such as Convert.FromBase64String.
    /// </summary>
    public const string EmptyPdfBase64
        = "JVBERi0xLjYKJb/3ov4KMiAwIG9iago8PCAvTGluZWFyaXplZCAxIC9MIDEzNjggL0ggWyA2MTEgMTE4IF0gL08gNSAvRSAxMTQzIC9OIDEgL1QgMTIxMCA+PgplbmRvYmoKICAgICAgICAgICAgICAgICAgICAgICAgICAgICAgICAgICAgICAgICAgICAgICAgICAgICAgICAgICAgICAgICAgICAgICAgICAgICAgICAgICAgICAgICAgICAgICAgICAgICAgICAgICAgICAgICAgICAKeHJlZgoyIDcKMDAwMDAwMDAxNSAwMDAwMCBuIAowMDAwMDAwNTIwIDAwMDAwIG4gCjAwMDAwMDA2MTEgMDAwMDAgbiAKMDAwMDAwMDcyOSAwMDAwMCBuIAowMDAwMDAwOTIzIDAwMDAwIG4gCjAwMDAwMDEwNTMgMDAwMDAgbiAKMDAwMDAwMTA4NCAwMDAwMCBuIAp0cmFpbGVyIDw8IC9Sb290IDMgMCBSIC9TaXplIDkgL1ByZXYgMTIwMiAgICAgICAgICAgICAgICAgIC9JRCBbPGFkOTRmOWNiMDJjODM2YTg4YzczZWU2OTYzNGE5ZGQ3Pjw1ZjU2Y2U1M2IzMGVjN2ZhYjAwMzIxNWFmZGQyNDIxYj5dID4+CnN0YXJ0eHJlZgowCiUlRU9GCjMgMCBvYmoKPDwgL1BhZ2VMYWJlbHMgPDwgL051bXMgWyAwIDw8IC9TIC9EID4+IF0gPj4gL1BhZ2VzIDEgMCBSIC9UeXBlIC9DYXRhbG9nID4+CmVuZG9iago0IDAgb2JqCjw8IC9GaWx0ZXIgL0ZsYXRlRGVjb2RlIC9TIDM2IC9MZW5ndGggNDEgPj4Kc3RyZWFtCnicY2BgYGFgYEpmAALGeQxwAGUzM4Dl4YAFzpdn4FiczCDDAABYvAMACmVuZHN0cmVhbQplbmRvYmoKNSAwIG9iago8PCAvQ29udGVudHMgNiAwIFIgL0Nyb3BCb3ggWyAzLjE4MTgxODk2IC4wMDAwMDA5NTM2NzQ0IDI0LjgxODE4MDEgMjguMCBdIC9NZWRpYUJveCBbIDAgMCAyOCAyOCBdIC9QYXJlbnQgMSAwIFIgL1Jlc291cmNlcyA8PCAvRXh0R1N0YXRlIDcgMCBSIC9Qcm9jU2V0IFsgL1BERiBdID4+IC9UeXBlIC9QYWdlID4+CmVuZG9iago2IDAgb2JqCjw8IC9GaWx0ZXIgL0ZsYXRlRGVjb2RlIC9MZW5ndGggNjAgPj4Kc3RyZWFtCnicK1Qw0DNUMABBKJ2cy6UfZK6QXsxVyGVsqGdhaGYCFDUyNNMzNjNXMLIwUChKVQhXyOMKBEIAmaIM82VuZHN0cmVhbQplbmRvYmoKNyAwIG9iago8PCAvUjcgOCAwIFIgPj4KZW5kb2JqCjggMCBvYmoKPDwgL0JNIC9Ob3JtYWwgL1RLIHRydWUgL1R5cGUgL0V4dEdTdGF0ZSA+PgplbmRvYmoKMSAwIG9iago8PCAvQ291bnQgMSAvS2lkcyBbIDUgMCBSIF0gL1R5cGUgL1BhZ2VzID4+CmVuZG9iagp4cmVmCjAgMgowMDAwMDAwMDAwIDY1NTM1IGYgCjAwMDAwMDExNDMgMDAwMDAgbiAKdHJhaWxlciA8PCAvU2l6ZSAyIC9JRCBbPGFkOTRmOWNiMDJjODM2YTg4YzczZWU2OTYzNGE5ZGQ3Pjw1ZjU2Y2U1M2IzMGVjN2ZhYjAwMzIxNWFmZGQyNDIxYj5dID4+CnN0YXJ0eHJlZgoyMTYKJSVFT0YK";

    public static string      TestStnr         => "198/815/08152";
    public static string      ElsterTestStnr    => "9198081508152";
    /// <summary>
    /// Code page 1252 is not built into .NET Core, so GetEncoding(1252) throws unless an encoding
    /// provider such as CodePagesEncodingProvider was registered first; each read calls GetEncoding
    /// again.
    /// </summary>
    public static System.Text.Encoding WindowsEncoding  => System.Text.Encoding.GetEncoding(1252);

    /// <summary>
    /// Each read builds a new Font, so a caller can change the size or weight of its copy without
    /// affecting later reads.
    /// </summary>
    public static MigraDocCore.DocumentObjectModel.Font DefaultPrintFont  => new(FontName, 10);
    public static MigraDocCore.DocumentObjectModel.Font BigBoldPrintFont  => new(FontName, 14) { Bold = true };
    /// <summary>
    /// A bare number converts implicitly to a MigraDoc Unit, which treats it as points.
    /// </summary>
    public static Unit                              DefaulTableLineWidth => 1;
    /// <summary>
    /// Consolas is monospaced, so the leading spaces in the captions below line up by character
    /// count.
    /// </summary>
    private static string                             FontName             => "Consolas";

    /// <summary>
    /// Created with useUserOverride set to false, so numbers and dates follow the de-DE defaults
    /// and ignore settings the user changed in the operating system.
    /// </summary>
    public static readonly System.Globalization.CultureInfo CultureInfo = new("de-DE", false);

    /// <summary>
    /// Captions are read by position, index 0 to 36. The leading spaces (8, 6, 4, 2 or none) are
    /// part of each string and show up as indentation levels wherever a caption is printed.
    /// </summary>
    public static readonly string[] BwaPosten =
    {
        "        Umsatzerlöse", "        Bestandsveränderung", "        Sonstige betr. Erlöse",
        "        Bitte betexten...", "        Bitte betexten...", "        Wareneinkauf",
        "        Fremdleistungen", "        Bitte betexten...", "        Bitte betexten...",
        "        Bitte betexten...", "      Personalkosten", "      Raumkosten", "      Betriebl. Steuern",
        "      Vers./Beiträge", "      Kfz-Kosten", "      Werbekosten", "      Reisekosten",
        "      Reparaturen", "      Telefon/Porto", "      Bürokosten", "      Beratungskosten",
        "      Verschiedene Kosten", "      Bitte betexten...     ", "      Kosten der Warenabgabe",
        "      Abschreibungen", "    Zinsaufwand", "    Sonst. neutr. Aufwand", "    Zinsertrag",
        "    Sonst. neutr. Ertrag", "    Steuern", "      Gesamtleistung", "      Materialaufwand",
        "    Rohertrag", "    Aufwendungen", "  Betriebsergebnis", "  Neutrale Posten",
        "Vorläufiges Ergebnis"
    };

    /// <summary>
    /// The keys follow the captions: the leading number times 100 plus the letter's place in the
    /// alphabet, so 805 is "8e" (8 × 100 + 5) and 2004 is "20d". Reading an absent key through the
    /// indexer throws KeyNotFoundException, and TryGetValue avoids that.
    /// </summary>
    public static readonly IReadOnlyDictionary<long, string> GuvHgbPosten = new Dictionary<long, string>
    {
        { 101,  "1a Warenverkauf" }, { 102, "1b Andere Erlöse" }, { 104, "1d Entnahme von Gegenständen" },
        { 401,  "4a Erlöse aus Anlagenabgang" }, { 402, "4b Privatanteile" }, { 403, "4c Sonstiges" },
        { 404,  "4d Umsatzsteuer" }, { 408, "4h Umsatzsteuer-Erstattung" }, { 501, "5a Materialaufwand" },
        { 502,  "5b Fremdleistungen" }, { 601, "6a Löhne und Gehälter" }, { 602, "6b Gesetzliche soziale Abgaben" },
        { 701,  "7a Abschreibungen auf Sachanlagen" }, { 702, "7b Abschreibungen auf Umlaufvermögen" },
        { 703,  "7c Außerplanmäßige Abschreibungen" }, { 704, "7d Abschreib. wg. zukünft. Wertschw." },
        { 801,  "8a Raumkosten" }, { 802, "8b Versicherungen und Gebühren" }, { 803, "8c Kraftfahrzeugkosten" },
        { 804,  "8d Werbekosten" }, { 805, "8e Reisekosten" }, { 806, "8f Beratung und Buchführung" },
        { 807,  "8g Bürokosten" }, { 808, "8h Verschiedene Kosten" }, { 2004, "20d Vorsteuer" },
        { 2008, "20h Umsatzsteuer-Zahlung" }
    };

    /// <summary>
    /// All keys have four digits and begin with 1 or 2. Some captions repeat under different keys,
    /// such as "Entnahmen" and "Zuordnung prüfen", so looking a key up by its caption is ambiguous.
    /// A key entered twice would make the initializer throw during static initialization, and every
    /// later use of Konstanten would then fail with TypeInitializationException.
    /// </summary>
    public static readonly IReadOnlyDictionary<long, string> BilHgbPosten = new Dictionary<long, string>
    {
        { 1111, "Ausstehende Einlagen" }, { 1121, "Ingangsetzungsaufwendungen" }, { 1112, "Eingeforderte Einlagen" },
        { 1211, "Konzessionen" }, { 1212, "Firmenwert" }, { 1213, "Geleistete Anzahlungen" },
        { 1214, "Verschmelzungsmehrwert" }, { 1221, "Grundstücke" }, { 1222, "Technische Anlagen und Maschinen" },
        { 1223, "Betriebsausstattung" }, { 1224, "Geleistete Anzahlungen auf Anlagen im Bau" },
        { 1231, "Anteile an verbundenen Unternehmen" }, { 1232, "Ausleihungen an verbundene Unternehmen" },
        { 1233, "Beteiligungen" }, { 1234, "Ausleihungen an Unternehmen, mit denen ein Beteiligungsverhältnis besteht" },
        { 1235, "Wertpapiere des Anlagevermögens" }, { 1236, "Ausleihungen gegenüber Gesellschaftern" },
        { 1237, "Genossenschaftsanteile" }, { 1238, "Rückdeckungsansprüche" },
        { 1311, "Roh-, Hilfs- und Betriebsstoffe" }, { 1312, "Unfertige Erzeugnisse, unfertige Leistungen" },
        { 1313, "Fertige Erzeugnisse und Waren" }, { 1314, "Geleistete Anzahlungen" },
        { 1315, "Bauaufträge in Ausführung" }, { 1316, "Aufträge in Arbeit" }, { 1317, "Anzahlungen auf Bestellungen" },
        { 1321, "Forderungen aus Lieferungen und Leistungen" }, { 1322, "Forderungen gegen verbundene Unternehmen" },
        { 1323, "Forderungen gegen Unternehmen, mit denen ein Beteiligungsverhältnis besteht" },
        { 1324, "Sonstige Vermögensgegenstände" }, { 1325, "Eingeforderte noch ausstehende Kapitaleinlagen" },
        { 1326, "Eingeforderte Nachschüsse" }, { 1327, "Umsatzsteuerforderungen" },
        { 1331, "Anteile an verbundenen Unternehmen" }, { 1332, "Eigene Anteile" }, { 1333, "Sonstige Wertpapiere" },
        { 1341, "Kassenbestand" }, { 1342, "Guthaben bei Kreditinstituten" }, { 1343, "Umlaufende Gelder" },
        { 1411, "Rechnungsabgrenzungsposten" }, { 1412, "Disagio" }, { 1413, "Sonstige aktive Rechnungsabgrenzungsposten" },
        { 1414, "Zuordnung prüfen" }, { 1416, "Zuordnung prüfen" }, { 1417, "EB-Konten" },
        { 1418, "Latente Steuern" }, { 1419, "Zuordnung prüfen" }, { 1511, "Kapital zu Beginn des Wirtschaftsjahres" },
        { 1512, "Entnahmen" }, { 1513, "Einlagen" }, { 1514, "0 Gewinn" }, { 1521, "Nicht durch Eigenkapital gedeckter Fehlbetrag" },
        { 2111, "Gezeichnetes Kapital" }, { 2112, "Ausstehende Einlagen auf das gezeichnete Kapital" }, { 2121, "Kapitalrücklage" },
        { 2131, "Gesetzliche Rücklage" }, { 2132, "Rücklage für eigene Anteile" },
        { 2133, "Satzungsmäßige Rücklagen" }, { 2134, "Andere Gewinnrücklagen" }, { 2141, "Gewinnvortrag" },
        { 2151, "Jahresüberschuß" }, { 2152, "Jahresfehlbetrag" }, { 2161, "Kapital [datum_von]" },
        { 2162, "Entnahmen" }, { 2163, "Einlagen" }, { 2164, "Gewinn" }, { 2165, "Verlust" },
        { 2172, "Kommanditkapital" }, { 2211, "Sonderposten mit Rücklageanteil" }, { 2212, "Wertberichtigungen" },
        { 2311, "Rückstellungen für Pensionen und ähnliche Verpflichtungen" }, { 2312, "Steuerrückstellungen" },
        { 2313, "Rückstellungen für latente Steuern" }, { 2314, "Sonstige Rückstellungen" }, { 2411, "Anleihen" },
        { 2412, "Verbindlichkeiten gegenüber Kreditinstituten" }, { 2413, "Erhaltene Anzahlungen auf Bestellungen" },
        { 2414, "Verbindlichkeiten aus Lieferungen und Leistungen" }, { 2415, "Wechselverbindlichkeiten" },
        { 2416, "Verbindlichkeiten gegenüber verbundenen Unternehmen" },
        { 2417, "Verbindlichkeiten gegenüber Unternehmen, mit denen ein Beteiligungsverhältnis besteht" },
        { 2418, "Sonstige Verbindlichkeiten" }, { 2419, "Umsatzsteuerverbindlichkeiten" },
        { 2511, "Rechnungsabgrenzungsposten" }, { 2512, "<bitte betexten>" }, { 2513, "Steuerabgrenzung, § 274 Abs. 2 HGB" }
    };

    /// <summary>
    /// Each of the eight characters becomes one or two ASCII letters, so the text can grow:
    /// "Straße" becomes "Strasse". Other non-ASCII letters such as 'é' have no entry.
    /// </summary>
    public static readonly IReadOnlyDictionary<char, string> UmlauteReplacement = new Dictionary<char, string>
    {
        { 'Ä', "Ae" }, { 'Ö', "Oe" }, { 'Ü', "Ue" }, { 'ä', "ae" }, { 'ö', "oe" }, { 'ü', "ue" }, { 'ß', "ss" },
        { 'ẞ', "SS" }
    };

    /// <summary>
    /// The five characters that have predefined XML entities; "a&lt;b" escaped character by
    /// character becomes "a&amp;lt;b". Mapping each source character once keeps the '&amp;' of an
    /// entity already produced from being escaped again.
    /// </summary>
    public static readonly IReadOnlyDictionary<char, string> XmlReplacements = new Dictionary<char, string>
    {
        { '&', "&amp;" }, { '"', "&quot;" }, { '\'', "&apos;" }, { '<', "&lt;" }, { '>', "&gt;" }
    };

    /// <summary>
    /// Resolved on every read, so a change to the environment variable takes effect on the next
    /// access.
    /// </summary>
    public static Url EricAdresse => new(Server("CALRIRO_ERIC_URL", "https://vendor.example/eric")); // a new Url each time: Flurl appends to a Url in place
    /// <summary>
    /// A server's address, or the stand-in named by the environment variable (tests, runs off-line).
    /// </summary>
    public static string Server(string variable, string url) => Environment.GetEnvironmentVariable(variable) is { Length: > 0 } s ? s : url;
    
    /// <summary>
    /// Both hold the same date. MinDateTime is that date at 00:00 as a LocalDateTime, with no time
    /// zone or offset attached.
    /// </summary>
    public static LocalDateTime MinDateTime { get; } = new LocalDate(1970, 1, 1).AtMidnight();
    public static LocalDate     MinDate     { get; } = new LocalDate(1970, 1, 1);
}
