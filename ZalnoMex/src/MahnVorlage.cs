/*
 * Holds the default dunning letter template as a raw string literal. It has a sender block of Ma.
 * fields with the current date, a recipient block of Kto. fields and the customer number. Three
 * sections follow, marked [Mahnstufe 1] to [Mahnstufe 3], headed first, second and last reminder.
 * Each section lists the open items at [Mahnungen] and asks for payment by [Sys.Datum+10]. The
 * second and third sections add that items at level 3 are handed to the legal department without
 * further notice.
 */
namespace ZalnoMex;

/// <summary>
/// The compiler removes the closing quotes' indentation from every line, so the wide leading spaces
/// left in the sender and customer-number lines are what push those blocks to the right.
/// </summary>
public static class MahnVorlage
{
    /// <summary>Text zu den Mahnungen. Der Code kann alles selber setzen
    /// Das Programm erzeugt die Liste der Mahnungen selbständig
    /// </summary>
    public const string MahnVorlageString =
        """
        [F11][Rand=10]

                                                                   [Ma.Vorname][Ma.Name1]
                                                                   [Ma.Name2]
                                                                   [Ma.Strasse]

                                                                   [Ma.Plz] [Ma.Ort]



                                                                   [Sys.Datum]
        [Kto.An]
        [Kto.Vorname][Kto.Name1]
        [Kto.Name2]
        [Kto.Strasse]

        [Kto.Plz] [Kto.Ort]





                                                                   Kundennr.: [Kto.Nummer]
        [Mahnstufe 1]
        [F+][F14]E R S T E   M A H N U N G[F0][F-]



        Nach unserer Buchhaltung sind folgende Posten offen:


        [Mahnungen]

        Sollten Sie den Ausgleich der fälligen Posten noch nicht veranlaßt haben,
        bitten wir um Regulierung bis zum [Sys.Datum+10].
        [Mahnstufe 2]
        [F+][F14]Z W E I T E   M A H N U N G[F0][F-]



        Nach unserer Buchhaltung sind folgende Posten offen:


        [Mahnungen]

        Sollten Sie den Ausgleich der fälligen Posten noch nicht veranlaßt haben,
        bitten wir um Regulierung bis zum [Sys.Datum+10].

        Offene Posten der Mahnstufe 3 werden ohne weitere Mahnung unserer Rechts-
        abteilung übergeben, falls kein umgehender Ausgleich erfolgt.



        [Mahnstufe 3]
        [F+][F14]L E T Z T E   M A H N U N G[F0][F-]



        Nach unserer Buchhaltung sind folgende Posten offen:


        [Mahnungen]

        Sollten Sie den Ausgleich der fälligen Posten noch nicht veranlaßt haben,
        bitten wir um Regulierung bis zum [Sys.Datum+10].

        Offene Posten der Mahnstufe 3 werden ohne weitere Mahnung unserer Rechts-
        abteilung übergeben, falls kein umgehender Ausgleich erfolgt.

        """;
}
