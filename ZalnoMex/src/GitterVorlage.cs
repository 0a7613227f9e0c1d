/*
 * Holds a fixed German report template for the development of fixed assets over a date range, as a
 * raw string literal; square-bracketed tokens are markup, not plain text.
 */
namespace ZalnoMex;

public static class GitterVorlage
{
    /// <summary>
    /// The compiler strips the indentation of the closing quotes from every line, so keep the body
    /// aligned with them.
    /// </summary>
    public const string GitterVorlageString =
        """
        [F11]
        [40]- [Seite] -

        6.  [U+]E N T W I C K L U N G   D E S   A N L A G E V E R M Ö G E N S[U-]

            vom [DATUM_VON] bis [DATUM_BIS]

        [F9]
        [Gitter]
        [F0]
        1)  Die abnutzbaren beweglichen Wirtschaftsgüter des Anlagevermögens mit Anschaffungs-
            kosten bis zu EUR 410,- (GwG) wurden nach § 6 Abs. 2 EStG bewertet. Die darauf ent-
            fallenden Betriebsausgaben in Höhe von [WE2] [KTR==3 ? K4855 : K6260] sind den Absetzungen
            für Abnutzung zugeordnet.


        """;
}
