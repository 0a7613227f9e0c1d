/*
 * Builds a profit-and-loss statement from accounts and their bookings. GetPosten takes each
 * account's balance from a SaldoLookup, files it under the sub-position number stored on the
 * account, and rolls sub-positions up into main positions by integer-dividing that number by 100.
 * Both levels are labelled from the two static tables below. The method returns the aggregated
 * positions together with a flat per-account list, and the p43 flag adds extra rows built from
 * positions 1140, 2185 and 2186 through Euer.GetEuerPosWert.
 */
using ZalnoMex.Auswertung.Builder.Objects;
using ZalnoMex.Auswertung.Static;
using ZalnoMex.BaseObjects;
using Utilities.Extension;

namespace ZalnoMex.Auswertung.Builder;

/// <summary>
/// Holds no mutable state: the only fields are the two read-only label tables, so GetPosten depends
/// solely on its arguments.
/// </summary>
public static class GuvBuilder
{
    #region GuV

    /// <summary>
    /// Labels for main positions, keyed 1 to 23. GetPosten looks them up with the group key Guv /
    /// 100, and a key that is not present gives an empty label rather than an exception.
    /// </summary>
    private static readonly Dictionary<long, string> _guvPosten = new()
    {
        { 1, "Umsatzerlöse" },
        { 2, "Bestandsveränderungen" },
        { 3, "Sonstige Erlöse" },
        { 4, "Unentgeltliche Wertabgaben" },
        { 5, "Vorleistungen" },
        { 6, "Personalkosten" },
        { 7, "Abschreibungen" },
        { 8, "Kosten" },
        { 9, "Erträge aus Beteiligungen" },
        { 10, "Erträge aus Wertpapieren" },
        { 11, "Zinserträge" },
        { 12, "AfA Umlaufvermögen" },
        { 13, "Zinsaufwendungen" },
        { 14, "Addition" },
        { 15, "a.o Erträge" },
        { 16, "a.o Aufwendungen" },
        { 17, "Addition" },
        { 18, "Steuern vom Ertrag" },
        { 19, "Sonstige Steuern" },
        { 20, "Gewinn" },
        { 21, "Ausschüttungen" },
        { 22, "Einlagen" },
        { 23, "Bilanzgewinn" }
    };

    /// <summary>
    /// Labels for sub-positions. Each key is its main position times 100 plus a running index, so
    /// integer division maps it back, for example 1204 / 100 = 12. Numbers with no entry, such as
    /// 204 or 1203, still get grouped but carry an empty label.
    /// </summary>
    private static readonly Dictionary<long, string> _guvUnterposten = new()
    {
        { 100, "Umsatzerlöse" },
        { 101, " Umsatzerlöse Regelsteuersatz" },
        { 102, "Umsatzerlöse ermäßigter Steuersatz" },
        { 103, "Sonstige Umsätze, nicht steuerbar" },
        { 104, "stfr.Umsätze  § 4 Nr. 1a UStG" },
        { 105, "stfr.EG-Lief. § 4 Nr. 1b UStG" },
        { 106, "stfr.Umsätze nach § 4 Nr. 8 ff UStG" },
        { 107, "stfr.Umsätze nach § 4 Nr. 2-7 UStG" },
        { 108, "sonstige stfr.Umsätze" },
        { 109, "Leistungen § 13b UStG" },
        { 110, "Erlöse nach § 25 und § 25a UStG" },
        { 111, "Erlöse sonstige Umsatzsteuersätze" },
        { 112, "Erlöse ohne Zuordng.nach USt-Sätzen" },
        { 200, "Bestandsveränderung" },
        { 201, "Veränderung des Bestandes an fertigen Er" },
        { 202, "Veränderung des Bestandes an unfertigen" },
        { 203, "selbstgetätigte Großreparaturen" },
        { 205, "selbsterstellte Sachanlagen" },
        { 206, "  selbsterst. immat. Vermögensgegenstände" },
        { 300, "Sonstige Erträge" },
        { 301, "Sonstige Erträge" },
        { 302, "Erlöse aus Anlagenabgang" },
        { 303, "Auflösg. Rückstellungen" },
        { 304, "Versicherungsentschädigungen" },
        { 305, "Auflsg. Pauschalwertberichtigung" },
        { 306, "Auflsg. Einzelwertberichtigung" },
        { 307, "Zuschüsse" },
        { 308, "Periodenfremde Erträge" },
        { 309, "Sonderposten mit Rücklageanteil" },
        { 310, "Auflösung § 6b Abs. 10 EStG" },
        { 311, "Auflösung § 6b Abs. 3 EStG" },
        { 312, "Auflösung EStR 6.6" },
        { 313, "Auflösung § 4g EStG" },
        { 314, "Auflösung § 7g Abs. 7 EStG" },
        { 315, "Sonstige Erträge" },
        { 400, "Unentgeltliche Wertabgaben" },
        { 401, "KFZ-Nutzung" },
        { 402, "Sonstige Sach- und Leistungsbezüge" },
        { 403, "Private KFZ-Nutzung" },
        { 404, "Sach- und Leistg.-Entnahmen (PersG)" },
        { 500, "WE UpdateEnum. Vorleistungen" },
        { 501, "WE zum Regelsteuersatz" },
        { 502, "WE zum ermäßigten Steuersatz" },
        { 503, "WE ig. Erwerbe" },
        { 504, "WE ohne USt-Zuordnung" },
        { 505, "Bestandsveränderungen (Waren)" },
        { 506, "Leistungen mit VSt-Abzug" },
        { 507, "Leistungen ohne VSt-Abzug" },
        { 508, "Leistungen ohne Zuordnung nach USt" },
        { 509, "Leistungen nach § 13b UStG mit VSt" },
        { 510, "Leistungen nach § 13b UStG ohne VSt" },
        { 511, "Rohstoffe zum Regelsteuersatz" },
        { 512, "Rohstoffe zum ermäss. Steuersatz" },
        { 513, "Rohstoffe ig. Erwerbe" },
        { 514, "Rohstoffe ohne USt-Zuordnung" },
        { 515, "Bestandsveränderungen (Rohstoffe)" },
        { 600, "Personalaufwand" },
        { 601, "Löhne und Gehälter" },
        { 602, "Löhne für Minijobs" },
        { 603, "Geschäftsführergehalt" },
        { 604, "Sozialabgaben" },
        { 605, "Altersversorgung" },
        { 606, "Altersversorgung Geschäftsführer" },
        { 607, "Vergütg. MitUN § 15 EStG" },
        { 700, "Abschreibungen" },
        { 701, "AfA Sachanlagen" },
        { 702, "AfA immat.Verm.-Gegenstände" },
        { 703, "AfA Firmen- oder Praxiswert" },
        { 704, "Außerpl.Abschreibungen" },
        { 705, "Sonderabschreibungen" },
        { 706, "AfA Gebäude" },
        { 707, "AfA auf Vorräte" },
        { 708, "AfA auf Ford./sonst.Verm.-Gegenstände" },
        { 800, "sonstige betriebl. Aufwendungen" },
        { 801, "Raumkosten" },
        { 802, "Versicherungen und Gebühren" },
        { 803, "Kraftfahrzeugkosten" },
        { 804, "WerbeKosten" },
        { 805, "Reisekosten Arbeitnehmer" },
        { 806, "Geschenke, abziehbar" },
        { 807, "Beschränkt abziehb. BA" },
        { 808, "Bewirtungskosten" },
        { 809, "Rechts- und Beratungskosten" },
        { 810, "Telefon, Internet, Porto" },
        { 811, "Leasing" },
        { 812, "Reparaturen" },
        { 813, "Provisionen" },
        { 814, "Konzessionen und Lizenzen" },
        { 815, "Fortbildungskosten" },
        { 816, "Reisekosten Unternehmer" },
        { 817, "Einzel-WB" },
        { 818, "Pauschal-WB" },
        { 819, "AfA auf Forderungen" },
        { 820, "Anlagenabgang" },
        { 821, "Steuerl.Rücklagen" },
        { 822, "Geschenke, nicht abziehbar" },
        { 823, "Sonstige Aufwendungen" },
        { 824, "Sonstige Aufwendungen" },
        { 825, "Sonstige Aufwendungen" },
        { 826, "Sonstige Aufwendungen" },
        { 900, "Erträge aus Beteiligungen" },
        { 901, "Personengesellschaften" },
        { 902, "Verbundene Unternehmen" },
        { 903, "Beteiligungen" },
        { 904, "Nicht verb. Unternehmeen" },
        { 905, "Gewinngemeinschaft" },
        { 1000, "Erträge aus Wertpapieren UpdateEnum. Ausleihungen" },
        { 1001, "Dividendenerträge" },
        { 1002, "Kapitalgesellschaften" },
        { 1003, "Ausgleichszahlungen" },
        { 1004, "Beteiligungen" },
        { 1005, "Personengesellschaften" },
        { 1006, "Erträge aus Wertpapieren" },
        { 1007, "Erträge aus Wertpapieren" },
        { 1100, "Zinsen und ähnliche Erträge" },
        { 1101, "Zinserträge" },
        { 1102, "Erträge aus verb. Unternehmen" },
        { 1103, "Sonstige Zinsen" },
        { 1104, "Erträge aus nichtverb. Unternehmen" },
        { 1200, "AfA auf Finanzanlagen und Umlaufvermögen" },
        { 1201, "Abschreibungen auf Finanzanlagen" },
        { 1202, "Abschreibungen auf Finanzanlagen" },
        { 1204, "Wertberichtigungen auf Finanzanlagen" },
        { 1205, "PWB auf Finanzanlagen" },
        { 1206, "Abschreibungen auf Umlaufvermögen" },
        { 1207, "Aufwendungen aufgrund von Verlustanteile" },
        { 1208, "Außerplanm. AfA auf Finanzanlagen" },
        { 1209, "Abschreibungen auf Finanzanlagen" },
        { 1300, "Zinsen und ähnliche Aufwendungen" },
        { 1301, "Zinsaufwendungen" },
        { 1302, "Zinsen Gesellschafterdarlehen" },
        { 1303, "Zinsen an verb. Unternehmen" },
        { 1400, "Addition" },
        { 1500, "außerordentliche Erträge" },
        { 1501, "andere außerordentliche Erträge" },
        { 1502, "a.o. Erträge" },
        { 1503, "a.o. Erträge verb. Unternehmen" },
        { 1504, "Erträge durch Stilllegung von Betriebste" },
        { 1505, "a.o. Erträge, Betriebsteile" },
        { 1506, "a.o. Erträge, Beteiligungen" },
        { 1600, "außerordentliche Aufwendungen" },
        { 1601, "a.o. Aufwendungen" },
        { 1608, "Verlustübernahme" },
        { 1610, "Verlustabführung" },
        { 1611, "Gewinnabführung" },
        { 1700, "Addition" },
        { 1800, "Ertragssteuern" },
        { 1801, "Gewerbesteuer" },
        { 1802, "Körperschaftsteuer" },
        { 1803, "Solidaritätszuschlag" },
        { 1804, "Kapitalertragssteuer" },
        { 1805, "Sonstige Steuern vom Ertrag" },
        { 1900, "Sonstige Steuern" },
        { 1901, "Sonstige Steuern" },
        { 2101, "Ausschüttungen" },
        { 2201, "Einlagen" }
    };

    /// <summary>
    /// Returns the main positions with their sub-positions, plus one row per account that has a Guv
    /// number. The same konten and buchungen feed the SaldoLookup and Euer.GetEuerPosWert, so both
    /// parts of the result come from one set of balances.
    /// </summary>
    public static (List<GuvPosten> Posten, List<GuvKontenPosten> konten) GetPosten(
        IReadOnlyList<Kto> konten, IReadOnlyList<Bu> buchungen, bool p43 = false)
    {
        var erg = new List<GuvPosten>();

        // Built once and reused for every balance below, including the lookups passed into
        // Euer.GetEuerPosWert.
        var salden = new SaldoLookup(konten, buchungen);

        // One row per account, including accounts with Guv 0 and accounts with a zero balance;
        // both are removed only in the grouping loop. The balance goes through Negate here,
        // whereas the per-account list further down keeps the raw balance.
        var posten = konten
            .Select(x => new
            {
                x.Guv, Saldo = salden.GetSaldo(x).Negate()
            })
            .ToList();

        // In p43 mode, other income is taken from income statement position 1140 and booked as
        // sub-item 315. Other expenses are taken from positions 2185 and 2186 and booked as
        // sub-item 823, negated like the balances above. These rows are added even when their
        // value is zero, but the zero filter below removes them again.
        if (p43)
        {
            // The L suffix keeps Guv a long, so this anonymous object has the same type as the
            // rows projected from Kto.Guv and can be added to the list.
            posten.Add(new
            {
                Guv = 315L,
                Saldo = Euer.GetEuerPosWert(konten, salden, 1140).Value.Negate()
            });
            // Positions 2185 and 2186 are passed in a single call and produce one combined row
            // under 823.
            posten.Add(new
            {
                Guv = 823L,
                Saldo = Euer.GetEuerPosWert(konten, salden, 2185, 2186).Value.Negate()
            });
        }

        // Rows are first filtered one by one, then grouped by main position. For example, accounts
        // with Guv 801 and 823 both give 801 / 100 = 8 and 823 / 100 = 8, so they land in main
        // position 8.
        foreach (var posGruppe in posten
                     .Where(x => x.Saldo != decimal.Zero)
                     .Where(x => x.Guv != 0)
                     .GroupBy(x => x.Guv / 100))
        {
            // Accounts that share a sub-number are summed into one sub-row. ElementAt(0).Guv
            // always equals the group key, so the label lookup uses that number. Sub-rows are then
            // sorted by ascending number.
            var unterPosten = posGruppe.GroupBy(x => x.Guv)
                .Select(x => new GuvUnterposten(
                    x.Key,
                    x.Sum(y => y.Saldo),
                    _guvUnterposten.GetValueOrDefault(x.ElementAt(0).Guv) ?? "")
                ).OrderBy(x => x.Nummer).ToList();

            // The main amount is the sum of its sub-row amounts. The zero filter works on single
            // rows, so a group whose rows cancel (for example +50 and -50) is still added with an
            // amount of zero.
            var nextPosten = new GuvPosten(
                posGruppe.Key, unterPosten.Sum(x => x.Umsatz),
                _guvPosten.GetValueOrDefault(posGruppe.Key) ?? "",
                unterPosten);

            erg.Add(nextPosten);
        }

        // Unlike the aggregated part, this list has no zero filter and uses the balance without
        // Negate. Each account appears once, in input order, labelled by its own Guv number.
        var kontenPosten = konten
            .Where(x => x.Guv != 0)
            .Select(x => new GuvKontenPosten(
                x.Nummer, new GuvUnterposten(
                    x.Guv,
                    salden.GetSaldo(x),
                    _guvUnterposten.GetValueOrDefault(x.Guv) ?? "")))
            .ToList();
        // In p43 mode, the per-account list also lists each account behind positions 1140 and
        // 2185/2186 that has a non-zero balance. These use the account text as label and, like
        // the regular per-account rows, the raw balance. Such an account can therefore appear
        // twice: once with its own Guv number and once under 315 or 823.
        if (p43)
        {
            // Checks the position total first. If it is zero, for example because two accounts of
            // +50 and -50 cancel out, no accounts are added, even though each one has a non-zero
            // balance.
            if (Euer.GetEuerPosWert(konten, salden, 1140).Value != decimal.Zero)
                kontenPosten.AddRange(konten.Where(k
                            => k.GetEuer4() == 1140
                               && salden.GetSaldo(k) != decimal.Zero)
                        .Select(k =>
                            new GuvKontenPosten(
                                k.Nummer, new GuvUnterposten(
                                    315,
                                    salden.GetSaldo(k),
                                    k.Text)))
                );

            // Uses the same gate as above, applied to the combined total of 2185 and 2186. An
            // account qualifies if GetEuer4 returns either of the two numbers.
            if (Euer.GetEuerPosWert(konten, salden, 2185, 2186).Value != decimal.Zero)
                kontenPosten.AddRange(konten.Where(k => (k.GetEuer4() == 2185 || k.GetEuer4() == 2186)
                                                        && salden.GetSaldo(k) != decimal.Zero)
                        .Select(k =>
                            new GuvKontenPosten(
                                k.Nummer, new GuvUnterposten(
                                    823,
                                    salden.GetSaldo(k),
                                    k.Text)))
                );
        }

        // Only the main positions are sorted here. The per-account list keeps its build order:
        // first the regular account rows, then any p43 rows.
        return (erg.OrderBy(x => x.Nummer).ToList(), kontenPosten);
    }

    #endregion
}
