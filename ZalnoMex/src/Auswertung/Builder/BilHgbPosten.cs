/*
 * Holds a fixed, ordered table for a German HGB balance-sheet layout, pairing integer item codes
 * with display texts, plus free-text note blocks between them. The codes nest by digit. The
 * thousands digit picks the block: 1 for AKTIVA, 2 for PASSIVA, 3 for page headers. The hundreds,
 * tens and units digits narrow down to group, subgroup and item. Order in the array carries
 * meaning: a note block comes right before the items it talks about, and headings come before
 * their children. Some texts hold bracketed placeholders or expressions for whatever consumes the
 * table, which this class never evaluates.
 */
using System;

namespace ZalnoMex.Auswertung.Builder
{
    /// <summary>
    /// Static holder with no methods, so the only way in is reading the single array field below;
    /// nothing here parses codes, resolves placeholders or checks the table.
    /// </summary>
    public static class BilHgbPosten
    {
        /// <summary>
        /// Each entry is (code, text). Code -1 appears many times and marks a note or help block,
        /// such as the opening key-help text and the closing Hinweise section, rather than a
        /// balance item. Positive codes show depth through their indentation. For example, 1234
        /// sits under 1230 "   Finanzanlagen" (three spaces), which sits under 1200 "
        /// Anlagevermögen" (one space), which sits under 1000 " AKTIVA". Item 1234 itself uses five
        /// spaces, and its continuation lines use nine. Empty texts on codes such as 1120, 1410,
        /// 1510, 2171 and 2181 go with the notes just before them, which say those items stay
        /// unlabeled to avoid double output. Items 2411 to 2418 embed bracketed expressions that
        /// pick one of two term lists by a KTR==3 test. 3000–3011 and 3020–3031 are two page
        /// headers with the same layout, offset by 20. The field is readonly, so the reference
        /// cannot be swapped, but array elements can still be overwritten at runtime.
        /// </summary>
        public static readonly (int, string)[] BilHgbPostenWin = new[]
        {
            (-1, @"Bilanzrahmen (neue Version)
===========================
#Zurück            :  ALT+X, falls Frage ""...Trotzdem verlassen"" -> j eingeben
#Änderung Speichern:  ALT+S oder ALT+T (=Menü) und <Speichern> aufrufen,
                      als Name (der Datei) ""BIL.POS"" bestätigen
#Hinweise             finden sie am Textende ( Textende = Bild. (mehrmals)
#Fehlerberichtigung:  ""Standarddruckvorlage wiederherstellen"" aufrufen
"),

			(1000,@" AKTIVA"),
			(1100,@" Ausstehende Einlagen"),
			(1110,@"   Ausstehende Einlagen"),
			(1111,@"     Ausstehende Einlagen"),
			(-1,  @"
# Wenn Hilfsposten ""Ingangsetzungsaufwendungen"" (1121) vorhanden ist,
# dann ""Ausstehende Einlagen"" (1110) umbenennen in ""Ingangsetzungsaufwendungen""
# Posten 1120 nicht bezeichnen, sonst Doppelausgabe
"),
			(1121,@"     Ingangsetzungsaufwendungen"),
			(1112,@"     Eingeforderte Einlagen"),
			(1120,@""),
			(1121,@"     Eingeforderte Nachschüsse"),
			(1200,@" Anlagevermögen"),
			(1210,@"   Immaterielle Vermögens-
       gegenstände"),
			(1211,@"     Konzessionen"),
			(1212,@"     Firmenwert"),
			(1213,@"     Geleistete Anzahlungen"),
			(1214,@"     Verschmelzungsmehrwert"),
			(1220,@"   Sachanlagen"),
			(1221,@"     Grundstücke"),
			(1222,@"     Technische Anlagen
         und Maschinen"),
			(1223,@"     Betriebsausstattung"),
			(1224,@"     Geleistete Anzahlungen
         auf Anlagen im Bau"),
			(1230,@"   Finanzanlagen"),
			(1231,@"     Anteile an verbundenen
         Unternehmen"),
			(1232,@"     Ausleihungen an verbundene
         Unternehmen"),
			(1233,@"     Beteiligungen"),
			(1234,@"     Ausleihungen an Unternehmen,
         mit denen ein Beteiligungsver-
         hältnis besteht"),
			(1235,@"     Wertpapiere des
         Anlagevermögens"),
			(1236,@"     Ausleihungen gegenüber
         Gesellschaftern"),
			(1237,@"     Genossenschaftsanteile"),
			(1238,@"     Rückdeckungsansprüche"),
			(1300,@" Umlaufvermögen"),
			(1310,@"   Vorräte"),
			(1311,@"     Roh-, Hilfs- und
         Betriebsstoffe"),
			(1312,@"     Unfertige Erzeugnisse,
         unfertige Leistungen"),
			(1313,@"     Fertige Erzeugnisse und Waren"),
			(1314,@"     Geleistete Anzahlungen"),
			(1315,@"     Bauaufträge in Ausführung"),
			(1316,@"     Aufträge in Arbeit"),
			(1317,@"     Anzahlungen auf Bestellungen"),
			(1320,@"   Forderungen und sonstige
       Vermögensgegenstände"),
			(1321,@"     Forderungen aus Lieferungen
         und Leistungen"),
			(1322,@"     Forderungen gegen verbundene
         Unternehmen"),
			(1323,@"     Forderungen gegen Unternehmen,
         mit denen ein Beteiligungsver-
         hältnis besteht"),
			(1324,@"     Sonstige Vermögensgegenstände"),
			(1325,@"     Eingeforderte noch ausstehende
         Kapitaleinlagen"),
			(1326,@"     Eingeforderte Nachschüsse"),
			(1327,@"     Umsatzsteuerforderungen"),
			(1330,@"   Wertpapiere"),
			(1331,@"     Anteile an verbundenen
         Unternehmen"),
			(1332,@"     Eigene Anteile"),
			(1333,@"     Sonstige Wertpapiere"),
			(1340,@"   Schecks, Kassenbestand und
       Guthaben bei Kreditinstituten"),
			(1341,@"     Kassenbestand"),
			(1342,@"     Guthaben bei Kreditinstituten"),
			(1343,@"     Umlaufende Gelder"),
			(1400,@" Rechnungsabgrenzungsposten"),
			(-1,  @"
Posten 1410 nicht bezeichnen zur Vermeidung einer Doppelausgabe
"),
			(1410,@""),
			(1411,@"     Rechnungsabgrenzungsposten"),
			(1412,@"     Disagio"),
			(1413,@"     Sonstige aktive Rechnungs-
         abgrenzungsposten"),
			(1414,@"     Zuordnung prüfen"),
			(1416,@"     Zuordnung prüfen"),
			(1417,@"     EB-Konten"),
			(1418,@"     Latente Steuern"),
			(1419,@"     Zuordnung prüfen"),
			(1500,@" Nicht durch Eigenkapital
     gedeckter Fehlbetrag"),
			(-1,  @"
Posten 1510 nicht bezeichnen zur Vermeidung einer Doppelausgabe
"),
			(1510,@""),
			(-1,  @"
Bei Personengesellschaften weist das Programm die Kapitalentwicklungbei Fehlbeträgen aktivisch aus (Änderung nicht möglich):
"),					
			(1511,@"     Kapital zu Beginn des
         Wirtschaftsjahres"),
			(1512,@"     Entnahmen"),
			(1513,@"     Einlagen"),
			(1514,@"0    Gewinn"),
			(1514,@"     Verlust"),
			(1520,@"   Nicht durch Eigenkapital
       gedeckter Fehlbetrag"),
			(1521,@"     Nicht durch Eigenkapital
         gedeckter Fehlbetrag"),
			(2000,@" PASSIVA"),
			(2100,@" Eigenkapital"),
			(2110,@"   Gezeichnetes Kapital"),
			(2111,@"     Gezeichnetes Kapital"),
			(2112,@"     Ausstehende Einlagen auf das
         gezeichnete Kapital"),
			(2120,@"   Kapitalrücklage"),
			(2121,@"     Kapitalrücklage"),
			(2130,@"   Gewinnrücklagen"),
			(2131,@"     Gesetzliche Rücklage"),
			(2132,@"     Rücklage für eigene Anteile"),
			(2133,@"     Satzungsmäßige Rücklagen"),
			(2134,@"     Andere Gewinnrücklagen"),
			(2140,@"   Gewinnvortrag"),
			(2141,@"     Gewinnvortrag"),
			(2150,@"   Jahresüberschuß/Jahresfehlbetrag"),
			(2151,@"     Jahresüberschuß"),
			(2152,@"     Jahresfehlbetrag"),
			(-1,  @"
# Eigenkapital bei Personengesellschaften
"),
			(2160,@"   Kapital"),
			(2161,@"     Kapital [datum_von]"),
			(2162,@"     Entnahmen"),
			(2163,@"     Einlagen"),
			(2164,@"     Gewinn"),
			(2165,@"     Verlust"),
			(2170,@"     Nicht durch Eigenkapital
         gedeckter Fehlbetrag"),
			(-1,  @"
# Posten 2171 nur bei KG bezeichnen
"),  
			(2171,@""),
			(2172,@"     Kommanditkapital"),
			(-1,  @"
# Posten 2181 fuer nicht durch Eigenkap. ged. Fehlbetr.
"),  
			(2180,@"     Nicht durch Eigenkapital
         gedeckter Fehlbetrag"),
			(2181,@""),
			(2200,@" Sonderposten mit Rücklageanteil"),
			(2210,@"   Sonderposten mit Rücklageanteil"),
			(2211,@"     Sonderposten mit Rücklageanteil"),
			(2212,@"     Wertberichtigungen"),
			(2300,@" Rückstellungen"),
			(2310,@"   Rückstellungen"),
			(2311,@"     Rückstellungen für Pensionen
         und ähnliche Verpflichtungen"),
			(2312,@"     Steuerrückstellungen"),
			(2313,@"     Rückstellungen für latente
         Steuern"),
			(2314,@"     Sonstige Rückstellungen"),
			(2400,@" Verbindlichkeiten"),
			(2410,@"   Verbindlichkeiten"),
			(2411,@"     Anleihen
         - davon konvertibel [KTR==3 ? K616+K620+K625 : K3121+K3125+K3130]
         - davon mit einer Restlaufzeit
           bis zu einem Jahr [KTR==3 ? K601+K616 : K3101+K3121]
         - davon mit einer Restlaufzeit von
           ein bis fünf Jahren [KTR==3 ? K605+K620 : K3105+K3125]
         - davon mit einer Restlaufzeit von
           mehr als fünf Jahren [KTR==3 ? K610+K625 : K3110+K3130]"),
			(2412,@"     Verbindlichkeiten gegenüber
         Kreditinstituten
         - davon mit einer Restlaufzeit
           bis zu einem Jahr [WE2] [KTR==3 ? K631..639+BANKPASS : K3151..K3159+BANKPASS]
         - davon mit einer Restlaufzeit von
           ein bis fünf Jahren [WE2] [KTR==3 ? K640..649 : K3160..3169]
         - davon mit einer Restlaufzeit von
           mehr als fünf Jahren [WE2] [KTR==3 ? K680..689 : K3170..3179]"),
			(2413,@"     Erhaltene Anzahlungen
         auf Bestellungen
         - davon mit einer Restlaufzeit
           bis zu einem Jahr [WE2] [KTR==3 ? K1711+K1715+K1716+K1719 : K3260+K3270+K3271+K3280]
         - davon mit einer Restlaufzeit von
           ein bis fünf Jahren [WE2] [KTR==3 ? K1720 : K3284]
         - davon mit einer Restlaufzeit von
           mehr als fünf Jahren [WE2] [KTR==3 ? K1721 : K3285]"),
			(2414,@"     Verbindlichkeiten aus
         Lieferungen und Leistungen
         - davon mit einer Restlaufzeit
           bis zu einem Jahr [WE2] [KTR==3 ? K1600..1625+K1651..1654 : K3300..3335+K3341..3344]
         - davon mit einer Restlaufzeit von
           ein bis fünf Jahren [WE2] [KTR==3 ? K1635+K1655..1657 : K3337+K3345..3347]
         - davon mit einer Restlaufzeit von
           mehr als fünf Jahren [WE2] [KTR==3 ? K1638+K1658 : K3338+K3348]
"),
			(2415,@"     Wechselverbindlichkeiten
         - davon mit einer Restlaufzeit           bis zu einem Jahr [WE2] [KTR==3 ? K1660..1679 : K3350..3379]
         - davon mit einer Restlaufzeit von
           ein bis fünf Jahren [WE2] [KTR==3 ? K1680..1689 : K3380..3389]
         - davon mit einer Restlaufzeit von
           mehr als fünf Jahren [WE2] [KTR==3 ? K1690..1689 : K3390..3399]"),
			(2416,@"     Verbindlichkeiten gegenüber
         verbundenen Unternehmen
         - davon mit einer Restlaufzeit
           bis zu einem Jahr [WE2] [KTR==3 ? K1630..1634 : K3400..3404]
         - davon mit einer Restlaufzeit von
           ein bis fünf Jahren [WE2] [KTR==3 ? K1635..1637 : K3405..3409]
         - davon mit einer Restlaufzeit von
           mehr als fünf Jahren [WE2] [KTR==3 ? K1638..1639 : K3410..3419]"),
			(2417,@"     Verbindlichkeiten gegenüber
         Unternehmen, mit denen ein Be-
         teiligungsverhältnis besteht
         - davon mit einer Restlaufzeit
           bis zu einem Jahr [WE2] [KTR==3 ? K1640..1644 : K3450..3454]
         - davon mit einer Restlaufzeit von
           ein bis fünf Jahren [WE2] [KTR==3 ? K1645..1647 : K3455..3459]
         - davon mit einer Restlaufzeit von
           mehr als fünf Jahren [WE2] [KTR==3 ? K1648..1639 : K3460..3469]"),
			(2418,@"     Sonstige Verbindlichkeiten
         - davon gegenüber Gesell-
           schaftern [WE2] [KTR==3 ? 0 : K3510..3519]
         - davon aus Steuern [WE2] [KTR==3 ? ( (K1736..1739+K1741)<0 ? (K1736..1739+K1741) : 0 ) : ( (K3700..3715)<0 ? (K3700..3715) : 0 )]
         - davon im Rahmen der sozialen
           Sicherheit [WE2] [KTR==3 ? K1742..1745 : K3740..3759]
         - davon mit einer Restlaufzeit
           bis zu einem Jahr [WE2] [KTR==3 ? K1700..1701+K1705+K1706+K1732+K1733+K1736+K1737+K1741+K1742+K1743+K1750+K1751 : K3500..3503+K3511+K3521+K3531+K3541+K3551+K3560+K3561+K3700..3709+K3740..3749+K3770..3779]"),
			(2419,@"     Umsatzsteuerverbindlichkeiten"),
			(2500,@" Rechnungsabgrenzungsposten"),
			(2510,@"   Rechnungsabgrenzungsposten"),
			(2511,@"     Rechnungsabgrenzungsposten"),
			(2512,@"     <bitte betexten>"),
			(2513,@"     Steuerabgrenzung, § 274 Abs. 2 HGB"),
			(2900,@" SUMME AKTIVA"),
			(2910,@" SUMME PASSIVA"),
			(-1,  @"
# Bilanzköpfe
# a) Bilanzkopf
"),
			(3000,@" - [Seite] -"),
			(3001,@""),
			(3002,@" [F+][U+]B I L A N Z[U-][F-]"),
			(3003,@""),
			(3004,@" auf den [datum_bis]"),
			(3005,@""),
			(3006,@" [Vorname][Name1] [Name2]"),
			(3007,@" [Strasse][(Strasse!="""")?""), "":""""][Plz] [Ort]"),
			(3008,@""),
			(3009,@" A K T I V A"),
			(3010,@" P A S S I V A"),
			(3011,@""),
			(-1,@"

# b) Kopf für Kontennachweis zur Bilanz
"),
			(3020,@" - [Seite] -"),
			(3021,@""),
			(3022,@" [F+][U+]1. KONTENNACHWEIS zur Bilanz[U-][F-]"),
			(3023,@""),
			(3024,@" auf den [datum_bis]"),
			(3025,@""),
			(3026,@" [Vorname][Name1] [Name2]"),
			(3027,@" [Strasse][(Strasse!="""")?""), "":""""][Plz] [Ort]"),
			(3028,@""),
			(3029,@" A K T I V A"),
			(3030,@" P A S S I V A"),
			(3031,@""),
			(-1,  @"
Hinweise:

  Folgende Posten sind in § 266 HGB nicht enthalten und teilweise im
  obigen Rahmen eingebaut:

  AKTIVA:
  Ausstehende Einlagen 1111, § 272 Abs. 1 Satz 2 HGB
  Aufwendungen für die Ingangsetzung usw. 1112, § 269 HGB
  Ausleihungen gg. Gesellschaftern 1236, § 42 Abs. GmbHG, alternativ Anhang
  Eingeforderte noch ausstehende Kapitaleinlagen  1325, alternativ zu 1111
  Eingeforderte Nachschüsse 1326, § 42 Abs. 2 GmbHG
  Nicht durch Eigenkapital gedeckter Fehlbetrag 1500, § 268 Abs. 3 HGB
  Offen abgesetzte AZ auf Bestellungen nach 1212, 1213 (Vorräte),
        § 268 Abs. Satz 2 HGB

  PASSIVA:
  Ausstehende Einlagen (nicht eingefordert) 2112, § 272 Abs. 1 Satz 3 HGB
  Steuerabgrenzung (nur für HB) 2513, § 274 Abs. 1 HGB
  Nicht durch Eigenkapital gedeckter Fehlbetrag, 2170, § 268 Abs. 3 HGB
    (event. Ausweis zur Vermeidung der Aufteilung des Jahresergebnisses)


Gemäß § 265 Abs. 5 Satz 2 HGB ist eine weitere Untergliederung der Posten
zulässig. Nach den Grundsätzen der Bilanzwahrheit und Klarheit ist die Bil-
dung zusätzlicher Posten in bestimmten Fällen zwingend erforderlich. So
sind z.B. Genossenschaftsanteile unter Finanzanlagen ausgewiesen, obgleich
sie im Gliederungsschema des § 266 HGB nicht aufgeführt sind.

Für Ergänzungen bieten sich folgende Möglichkeiten:

    a) Textänderung bestehender Posten (falls frei): z.B.
         Posten 2315 Sonstige Rückstellungen in:
                     Rückstellung für drohenden Verlust
                     aus schwebenden Geschäften
    b) Neuen Posten einfügen:
         Posten 1239 GmbH-Anteile

Gliederungsrahmen am Beispiel:




Zu jedem Großbuchstaben   können 7 römische Posten gebildet werden
Zu jedem römischen Posten können 9 Ziffern-Posten gebildet werden
")
        };
    }
}
