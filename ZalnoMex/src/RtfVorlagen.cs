/*
 * Supplies the built-in report templates as a name table and two content lists that line up with
 * it by position. GetRtfFileContent covers the first 28 names, Gitter through EuerKona, and
 * GetRtfFileContent2 continues with the next 41, kdListe through Hue, so the two lists joined in
 * that order give content for names 0 to 68. Most entries are read from the generated Resources
 * class; the KG3 variants come from a shared helper, several slots are empty strings, and the
 * automatic-posting rules are written inline as plain text.
 */
using ZalnoMex.Properties;
using System.Collections.Generic;

// ReSharper disable StringLiteralTypo

namespace ZalnoMex;

public static class RtfVorlagen
{
    /// <summary>
    /// The name at each index identifies the template whose content sits at the same index in the
    /// two content lists joined together, so inserting or reordering names here without changing
    /// those lists shifts every later pairing. Names from index 69 on, Eigene01 to Eigene15, Deb,
    /// Kred and a second "Buchungsliste", have no content in either list; "Buchungsliste" stands at
    /// both 67 and 86, so a search for the first match by name finds 67.
    /// </summary>
    public static readonly string[] RtfFileNames = {
            "Gitter",
            "Bilanz",
            "BilErl",
            "BilKto",
            "Deckblat",
            "Guv",
            "Guv43",
            "GuvErl",
            "GuvKto",
            "GuvKto43",
            "Inhalt",
            "Kennzahl",
            "Rechnung",
            "Testat",
            "Eigene",
            "Anhang",
            "Rech1",
            "LageBer",
            "KG3",
            "SuSaQ",
            "KG3VGZ",
            "Mahn1",
            "GitterR",
            "Mahn2",
            "Mahn3",
            "AdrList",
            "TelList",
            "EuerKona",
            "kdListe",
            "KG3VGZS",
            "KG3S",
            "KG3KTO",
            "SoAfAVor",
            "Stamm",
            "Autokont",
            "EUER061",
            "EUER062",
            "EUER063",
            "EUER064",
            "EUER071A",
            "EUER071B",
            "EUER072A",
            "EUER072B",
            "EUER073A",
            "EUER073B",
            "EUER101A",
            "EUER101B",
            "EUER102A",
            "EUER102B",
            "EUER103A",
            "EUER103B",
            "EUER121A",
            "EUER121B",
            "EUER122A",
            "EUER122B",
            "EUER123A",
            "EUER123B",
            "EUER131A",
            "EUER131B",
            "EUER132A",
            "EUER132B",
            "EUER133A",
            "EUER133B",
            "Journal",
            "Chi",
            "Konto",
            "HrBilanz",
            "Buchungsliste",
            "Hue",
            "Eigene01",
            "Eigene02",
            "Eigene03",
            "Eigene04",
            "Eigene05",
            "Eigene06",
            "Eigene07",
            "Eigene08",
            "Eigene09",
            "Eigene10",
            "Eigene11",
            "Eigene12",
            "Eigene13",
            "Eigene14",
            "Eigene15",
            "Deb",
            "Kred",
            "Buchungsliste"
        };

    /// <summary>
    /// Continues the positional mapping at name index 28: kdListe, then KG3VGZS, KG3S and KG3KTO
    /// taken from the KG3 helper at indexes 4, 2 and 1, SoAfAVor, Stamm, the inline rule text for
    /// Autokont, then 24 Euer resources in groups of four (EUER061 to EUER064) and six each for the
    /// 07, 10, 12 and 13 names with their A and B variants, and finally Journal, Chi, Konto,
    /// HrBilanz, Buchungsliste and Hue. Adding a template anywhere but the end shifts every
    /// following pairing.
    /// </summary>
    public static List<string> GetRtfFileContent2()
    {
        // The inline entry is plain text, not RTF: lines starting with an apostrophe are comments,
        // each rule reads "search => replacement", several rules have an empty right side, and
        // some quoted search words such as "einzahlung" appear twice with different targets, once
        // as a short code and once in brackets. Each call builds a new list holding this text.
        return new List<string>
            {
                Resources.kdListe, // entspricht DefKdList Bei neuen Vorlagen bitte als letztes anfügen!!!
                GetRtfFileContentKg3()[4], // entspricht DefKG3VGZS
                GetRtfFileContentKg3()[2], // entspricht DefKG3S
                GetRtfFileContentKg3()[1], // entspricht DefKG3KTO
                Resources.soafavor, // entspricht DefSoAfAVor
                Resources.STAMM1,
                "' Zuordnungsdatei für automatische Kontierung\n" +
                "' ===========================================\n'\n' Diese Datei enthält Zuordnungsvorschriften,\n" +
                "' die beim Einlesen von MT940-Dateien (DTA)\n' in die Finanzbuchhaltung verwendet werden.\n'\n" +
                "' Sie kann individuell auf die Bedürfnisse\n' des Mandanten angepasst werden.\n'\n" +
                "' Das Zeichen \"'\" steht für Kommentare, das\n' Zeichen \"*\" am Anfang oder am Ende von\n" +
                "' Suchwörtern als Platzhalter.\n'\n' Erläuterungen zum Bearbeiten dieser Datei\n" +
                "' finden Sie in der Hilfe unter dem Stichwort\n' \"Automatische Kontierung\".\n\n\n" +
                "' -------------------------------------------\n" +
                "' --- Allgemeine Vorschriften ---------------\n" +
                "' -------------------------------------------\n\n" +
                "'Erster Buchstabe im Text gross: -------------\n" +
                "Beginnmitgrossbuchstabe =>\nStandardgegenkonto =>\n" +
                "' Rechnungsnummer als RE darstellen: --------\n" +
                "re. => RE\nrg. => RE\nre.-nr => RE\nre.-nr. => RE\nre-nr. => RE\n" +
                "rg.nrn. => RE\nrg.-nr. => RE\nrech.nr. => RE\nrg.-nr => RE\nrechn. => RE\n" +
                "rechnungsnr => RE\nrechnungsnr. => RE\nrechnungs-nr. => RE\nrg.-nr. => RE\n" +
                "rg-nr. => RE\nrg-nr => RE\nre-nr => RE\nrechnung => RE\nReNr. => RE\n" +
                "renr => RE\nrgnr. => RE\nrechnungsnummer => RE\nre nr => RE\n" +
                "rg. nr => RE\nrg. nr. => RE\nr.nr. => RE\n\n" +
                "' Kundennummer einheitlich als KD: ----------\n" +
                "kd. => KD\nkd-nr => KD\nkd.nr. => KD\nknd => KD\nku-nr. => KD\n" +
                "ku => KD\nknr. => KD\n" +
                "kd.-nr => KD\nkd.-nr. => KD\nkd-nr, => KD\nkd-nr. => KD\n" +
                "kdnnr. => KD\nkdnnr => KD\nkunde => KD\n" +
                "kunden-nr. => KD\nkundennr. => KD\nkunden nr => KD\n" +
                "kto bei ihnen => KD\nkund.nr. => KD\nihre kontonr. => KD\n" +
                "ihre kundennummer => KD\n\n" +
                "' Sonstige Umwandlungs-Vorschriften: --------\n" +
                "zahlung => ZHLG\nlastschrift => LS\n" +
                "dauerauftrag-lastschrift => LS\n" +
                "SB-Lastschrift => LS\nKTO. => KTO\nBLZ. => BLZ\n" +
                "sb-umsatz =>\n" +
                "sb-sammler =>\n" +
                "INhaberscheck =>\n" +
                "gutschrift =>\n" +
                "zahlungsbeleg =>\n" +
                "buchungsstelle =>\n" +
                "online-sammel-ueberweisung vom =>\n" +
                "online-sammel-überweisung vom =>\n" +
                "online* =>\n" +
                "steuernummer => StNr\n" +
                "steuernr => StNr\n" +
                "gmbh =>\n" +
                "\"zinsen/kontofuehrung\" => Zinsen\n" +
                "\"zinsen/kontofuehrung\" => [zinsen]\n" +
                "\"zinsen/kontoführung\" => Zinsen\n" +
                "\"zinsen/kontoführung\" => [zinsen]\nversicherung => VS\n" +
                "versicherungen => VS\n" +
                "\"einzahlung\" => [erloese]\n" +
                "\"einzahlung\" => EZ\n" +
                "\"auszahlung\" => [privat]\n" +
                "\"auszahlung\" => AZ\njan. => JAN\n/ECMT/DEM000000000000,00 =>\n\n" +
                "' Bankinterne Information im Feld -----------\n" +
                "' <Verwendungszweck> löschen:\nbb3 =>\nbb16 =>\n\n" +
                "' Interna aus dem Programm ------------------\n" +
                "' \"PC-Zahlungsverkehr\" löschen:\nzeit. 0* =>\nzeit. 1* =>\n" +
                "zeit. 2* =>\ndatum. 0* =>\n" +
                "datum. 1* =>\ndatum. 2* =>\ndatum. 3* =>\nPC-ZAHLGS.* =>\n" +
                "sammler aus pc-zahlgs.* =>\n\n\n" +
                "' -------------------------------------------\n" +
                "' --- Spezielle Vorschriften ----------------\n" +
                "' -------------------------------------------\n\n" +
                "' Bitte hier einfügen...\n\n",
                Resources.RtfFileContentEuer06_1,
                Resources.RtfFileContentEuer06_2,
                Resources.RtfFileContentEuer06_3,
                Resources.RtfFileContentEuer06_4,
                Resources.RtfFileContentEuer07_1,
                Resources.RtfFileContentEuer07_2,
                Resources.RtfFileContentEuer07_3,
                Resources.RtfFileContentEuer07_4,
                Resources.RtfFileContentEuer07_5,
                Resources.RtfFileContentEuer07_6,
                Resources.RtfFileContentEuer10_1,
                Resources.RtfFileContentEuer10_2,
                Resources.RtfFileContentEuer10_3,
                Resources.RtfFileContentEuer10_4,
                Resources.RtfFileContentEuer10_5,
                Resources.RtfFileContentEuer10_6,
                Resources.RtfFileContentEuer12_1,
                Resources.RtfFileContentEuer12_2,
                Resources.RtfFileContentEuer12_3,
                Resources.RtfFileContentEuer12_4,
                Resources.RtfFileContentEuer12_5,
                Resources.RtfFileContentEuer12_6,
                Resources.RtfFileContentEuer13_1,
                Resources.RtfFileContentEuer13_2,
                Resources.RtfFileContentEuer13_3,
                Resources.RtfFileContentEuer13_4,
                Resources.RtfFileContentEuer13_5,
                Resources.RtfFileContentEuer13_6,
                Resources.JOURNAL,
                Resources.Chi,
                Resources.KONTO,
                Resources.HRBILANZ2,
                Resources.BUCHUNGSLISTE,
                Resources.HUE
            };
    }

    /// <summary>
    /// Entries 0 to 27 pair with the same positions in RtfFileNames; KG3 and KG3VGZ come from the
    /// KG3 helper at indexes 0 and 3, and the last six slots (GitterR, Mahn2, Mahn3, AdrList,
    /// TelList, EuerKona) are empty strings, so those names get no template text.
    /// </summary>
    public static List<string> GetRtfFileContent()
    {
        return new List<string> {
                    Resources.Copy_of_GITTER,
                    Resources.BILANZ,
                    Resources.BilErl,
                    Resources.BilKto,
                    Resources.Deckblat,
                    Resources.Guv,
                    Resources.Guv43,
                    Resources.GuvErl,
                    Resources.GuvKto,
                    Resources.GuvKto43,
                    Resources.Inhalt,
                    Resources.Kennzahl,
                    Resources.Rechnung,
                    Resources.Testat,
                    Resources.Eigene,
                    Resources.Anhang,
                    Resources.RECH1,
                    Resources.LAGEBER, //Rtffile AnfBer
                    GetRtfFileContentKg3()[0], //Rtffile KG3
                    Resources.susaq, //Rtffile SuSaQ
                    GetRtfFileContentKg3()[3], //Rtffile KG3VGZ
                    Resources.mahn, //Rtffile Mahn1
                    "", //Rtffile GitterR
                    "", //Rtffile Mahn2
                    "", //Rtffile Mahn3
                    "", //Rtffile AdrList Nicht belegt bei Neuaktivierung verwenden!
                    "", //Rtffile TelList Nicht belegt bei Neuaktivierung verwenden!
                    "" //Rtffile EuerKonA
                };
    }

    /// <summary>
    /// Returns the five KG3 variants in the fixed order KG3, KG3KTO, KG3S, KG3VGZ, KG3VGZS, which
    /// the other methods index into by position; every call builds a new list and reads all five
    /// resources, so picking one entry still reads the other four.
    /// </summary>
    private static List<string> GetRtfFileContentKg3()
    {
        return new List<string> {
            Resources.KG3,
            Resources.KG3KTO,
            Resources.KG3S,
            Resources.KG3VGZ,
            Resources.KG3VGZS
        };
    }
}
