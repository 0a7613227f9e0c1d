/*
 * Maps one booking row of a semicolon-free, column-ordered CSV layout onto a CsvHelper record:
 * each property carries an Index attribute fixing its column position and a Name attribute giving
 * its header text, covering columns 0 through 92 without gaps. Reading and writing both go through
 * CsvHelper's attribute mapping, so the order and spelling of these attributes decide the file
 * layout. Only the amount column uses the nested converter; every other property relies on
 * CsvHelper's default conversion for its declared type. Most columns are nullable strings, so
 * their content passes through unparsed.
 */
using System;
using System.Collections.Generic;
using CsvHelper.Configuration.Attributes;
using CsvHelper.TypeConversion;
using Utilities.Extension;

namespace ZalnoMex.Objects
{
    /// <summary>
    /// Being a record, two rows compare equal when all 93 mapped properties are equal, which
    /// matters if rows are deduplicated or used as keys.
    /// </summary>
    public record DatevCsvBuchungZeile
    {
        /// <summary>
        /// Custom CsvHelper converter attached only to Umsatz; it implements both directions, so
        /// the same text rules apply when a file is read and when one is written.
        /// </summary>
        public class DatevDecimalConverter : ITypeConverter
        {
            /// <summary>
            /// Reads an amount by first passing the raw field through the RemoveAllBut extension
            /// with the character set of digits, comma and period, then converting the result with
            /// the ToDecimal extension and a null second argument. The sign of the booking lives in
            /// the separate Soll/Haben column, and a minus sign is not in the kept set.
            /// </summary>
            public object? ConvertFromString(string? text, CsvHelper.IReaderRow row, CsvHelper.Configuration.MemberMapData memberMapData)
            {
                // The text may be null when CsvHelper hands over a missing field; the two
                // extension calls receive it as is, so their handling of null decides the outcome.
                return text
                    .RemoveAllBut("0123456789,.")
                    .ToDecimal(null);

            }

            /// <summary>
            /// Writes an amount by formatting the decimal with the Geld0 extension and then
            /// dropping every period from that text with the Remove extension, so the written field
            /// never contains a period character.
            /// </summary>
            public string? ConvertToString(object? value, CsvHelper.IWriterRow row, CsvHelper.Configuration.MemberMapData memberMapData)
            {
                // The pattern match also unboxes the value; a boxed decimal of any magnitude,
                // including zero, takes this branch.
                if (value is decimal d) return d.Geld0(false).Remove(".");
                // Null or any value that is not a decimal becomes an empty field instead of
                // raising an error, so a wrong member type shows up as blank output.
                return "";
            }

        }


        /// <summary>
        /// The TypeConverter attribute routes this column through DatevDecimalConverter on read and
        /// write, bypassing the culture-based decimal handling CsvHelper would otherwise apply.
        /// </summary>
        [Index(0)]
        [Name("Umsatz (ohne Soll/Haben-Kz)")]
        [TypeConverter(typeof(DatevDecimalConverter))]

        public decimal Umsatz { get; set; }

        /// <summary>
        /// Declared as a non-nullable char, so CsvHelper's default char conversion expects exactly
        /// one character in this field.
        /// </summary>
        [Index(1)]
        [Name("Soll/Haben-Kennzeichen")]
        // Soll (S) oder (H). 
        public char Kennzeichen { get; set; }
        /// <summary>
        /// Wenn in der Buchungsmaske für die Buchung keine Währung hinterlegt wurde, steht 
        /// an dieser Stelle das Währungskennzeichen der Hauptwährung
        /// </summary>
        [Index(2)]
        [Name("WKZ Umsatz")]
        // 'EUR'
        public string? WkzUmsatz { get; set; }
        /// <summary>
        /// Kept as text, so an exchange rate is neither parsed nor reformatted and round-trips
        /// exactly as read.
        /// </summary>
        [Index(3)]
        [Name("Kurs")]
        public string? Kurs { get; set; }
        /// <summary>
        /// Unlike Umsatz, this amount is a plain string and does not pass through the custom
        /// converter.
        /// </summary>
        [Index(4)]
        [Name("Basis-Umsatz")]
        public string? BasisUmsatz { get; set; }
        [Index(5)]
        [Name("WKZ Basis-Umsatz")]
        public string? WkzBasisUmsatz { get; set; }
        /// <summary>
        /// A non-nullable long, so an empty or non-numeric account field makes CsvHelper's default
        /// conversion fail for the row.
        /// </summary>
        [Index(6)]
        [Name("Konto")]
        public long Konto { get; set; }
        /// <summary>
        /// Same rule as Konto: the counter-account must be present and numeric for the row to load.
        /// </summary>
        [Index(7)]
        [Name("Gegenkonto (ohne BU-Schlüssel)")]
        public long Gegenkonto { get; set; }
        /// <summary>
        /// Nullable, so an empty field maps to null while any present value must parse as a whole
        /// number.
        /// </summary>
        [Index(8)]
        [Name("BU-Schlüssel")]
        public long? Buk { get; set; }
        /// <summary>
        /// Format "TTMM" (Beispiel: "0106" für den 1.6.) 
        /// Sofern kein Datum im Exportzeitraum verwendet wird oder wenn das Feld leer bleibt,
        /// wird beim Import das Datum des 1. Tages des Wirtschaftsjahres genutzt.
        /// </summary>
        [Index(9)]
        [Name("Belegdatum")]
        public string Belegdatum { get; set; } = "";

        /// <summary>
        /// Free-text document reference, carried as an unparsed string.
        /// </summary>
        [Index(10)]
        [Name("Belegfeld 1")]
        public string? Beleg { get; set; }
        [Index(11)]
        [Name("Belegfeld 2")]
        public string? Beleg2 { get; set; }
        /// <summary>
        /// A nullable decimal using CsvHelper's default conversion, so its decimal separator
        /// follows the configured culture rather than the custom converter used for Umsatz.
        /// </summary>
        [Index(12)]
        [Name("Skonto")]
        public decimal? Skonto { get; set; }
        [Index(13)]
        [Name("Buchungstext")]
        public string? Buchungstext { get; set; }
        [Index(14)]
        [Name("Postensperre")]
        public string? Postensperre { get; set; }
        [Index(15)]
        [Name("Diverse Adressnummer")]
        public string? DiverseAdressnummer { get; set; }
        [Index(16)]
        [Name("Geschäftspartnerbank")]
        public string? Geschäftspartnerbank { get; set; }
        [Index(17)]
        [Name("Sachverhalt")]
        // default blank
        public string? Sachverhalt { get; set; }
        [Index(18)]
        [Name("Zinssperre")]
        // default blank
        public string? Zinssperre { get; set; }
        [Index(19)]
        [Name("Beleglink")]
        public string? Beleglink { get; set; }
        /// <summary>
        /// Columns 20 to 35 form eight Art/Inhalt pairs: even indices hold the kind, the following
        /// odd index holds its content.
        /// </summary>
        [Index(20)]
        [Name("Beleginfo - Art 1")]
        public string? BeleginfoArt1 { get; set; }
        [Index(21)]
        [Name("Beleginfo - Inhalt 1")]
        public string? BeleginfoInhalt1 { get; set; }
        [Index(22)]
        [Name("Beleginfo - Art 2")]
        public string? BeleginfoArt2 { get; set; }
        [Index(23)]
        [Name("Beleginfo - Inhalt 2")]
        public string? BeleginfoInhalt2 { get; set; }
        [Index(24)]
        [Name("Beleginfo - Art 3")]
        public string? BeleginfoArt3 { get; set; }
        [Index(25)]
        [Name("Beleginfo - Inhalt 3")]
        public string? BeleginfoInhalt3 { get; set; }
        [Index(26)]
        [Name("Beleginfo - Art 4")]
        public string? BeleginfoArt4 { get; set; }
        [Index(27)]
        [Name("Beleginfo - Inhalt 4")]
        public string? BeleginfoInhalt4 { get; set; }
        [Index(28)]
        [Name("Beleginfo - Art 5")]
        public string? BeleginfoArt5 { get; set; }
        [Index(29)]
        [Name("Beleginfo - Inhalt 5")]
        public string? BeleginfoInhalt5 { get; set; }
        [Index(30)]
        [Name("Beleginfo - Art 6")]
        public string? BeleginfoArt6 { get; set; }
        [Index(31)]
        [Name("Beleginfo - Inhalt 6")]
        public string? BeleginfoInhalt6 { get; set; }
        [Index(32)]
        [Name("Beleginfo - Art 7")]
        public string? BeleginfoArt7 { get; set; }
        [Index(33)]
        [Name("Beleginfo - Inhalt 7")]
        public string? BeleginfoInhalt7 { get; set; }
        [Index(34)]
        [Name("Beleginfo - Art 8")]
        public string? BeleginfoArt8 { get; set; }
        [Index(35)]
        [Name("Beleginfo - Inhalt 8")]
        public string? BeleginfoInhalt8 { get; set; }
        /// <summary>
        /// Cost-centre and quantity columns are strings; no numeric validation happens during
        /// mapping.
        /// </summary>
        [Index(36)]
        [Name("Kost 1 - Kostenstelle")]
        public string? Kost1Kostenstelle { get; set; }
        [Index(37)]
        [Name("Kost 2 - Kostenstelle")]
        public string? Kost2Kostenstelle { get; set; }
        [Index(38)]
        [Name("Kost-Menge")]
        public string? KostMenge { get; set; }
        [Index(39)]
        [Name("EU-Land u. UStID")]
        public string? EuLandUStId { get; set; }
        /// <summary>
        /// Tax rate is read as text, so a value like 19,00 survives regardless of culture.
        /// </summary>
        [Index(40)]
        [Name("EU-Steuersatz")]
        public string? EuSteuersatz { get; set; }
        [Index(41)]
        [Name("Abw. Versteuerungsart")]
        public string? AbwVersteuerungsart { get; set; }
        [Index(42)]
        [Name("Sachverhalt L+L")]
        public string? SachverhaltLl { get; set; }
        [Index(43)]
        [Name("Funktionsergänzung L+L")]
        public string? FunktionsergänzungLl { get; set; }
        [Index(44)]
        [Name("BU 49 Hauptfunktionstyp")]
        public string? Bu49Hauptfunktionstyp { get; set; }
        [Index(45)]
        [Name("BU 49 Hauptfunktionsnummer")]
        public string? Bu49Hauptfunktionsnummer { get; set; }
        [Index(46)]
        [Name("BU 49 Funktionsergänzung")]
        public string? Bu49Funktionsergänzung { get; set; }
        /// <summary>
        /// Columns 47 to 86 hold twenty Art/Inhalt pairs with odd indices for the kind and even
        /// ones for the content. The Inhalt headers are spelled with no space before the hyphen,
        /// unlike the Art headers, and header matching by Name uses this exact text.
        /// </summary>
        [Index(47)]
        [Name("Zusatzinformation - Art 1")]
        public string? ZusatzinformationArt1 { get; set; }
        [Index(48)]
        [Name("Zusatzinformation- Inhalt 1")]
        public string? ZusatzinformationInhalt1 { get; set; }
        [Index(49)]
        [Name("Zusatzinformation - Art 2")]
        public string? ZusatzinformationArt2 { get; set; }
        [Index(50)]
        [Name("Zusatzinformation- Inhalt 2")]
        public string? ZusatzinformationInhalt2 { get; set; }
        [Index(51)]
        [Name("Zusatzinformation - Art 3")]
        public string? ZusatzinformationArt3 { get; set; }
        [Index(52)]
        [Name("Zusatzinformation- Inhalt 3")]
        public string? ZusatzinformationInhalt3 { get; set; }
        [Index(53)]
        [Name("Zusatzinformation - Art 4")]
        public string? ZusatzinformationArt4 { get; set; }
        [Index(54)]
        [Name("Zusatzinformation- Inhalt 4")]
        public string? ZusatzinformationInhalt4 { get; set; }
        [Index(55)]
        [Name("Zusatzinformation - Art 5")]
        public string? ZusatzinformationArt5 { get; set; }
        [Index(56)]
        [Name("Zusatzinformation- Inhalt 5")]
        public string? ZusatzinformationInhalt5 { get; set; }
        [Index(57)]
        [Name("Zusatzinformation - Art 6")]
        public string? ZusatzinformationArt6 { get; set; }
        [Index(58)]
        [Name("Zusatzinformation- Inhalt 6")]
        public string? ZusatzinformationInhalt6 { get; set; }
        [Index(59)]
        [Name("Zusatzinformation - Art 7")]
        public string? ZusatzinformationArt7 { get; set; }
        [Index(60)]
        [Name("Zusatzinformation- Inhalt 7")]
        public string? ZusatzinformationInhalt7 { get; set; }
        [Index(61)]
        [Name("Zusatzinformation - Art 8")]
        public string? ZusatzinformationArt8 { get; set; }
        [Index(62)]
        [Name("Zusatzinformation- Inhalt 8")]
        public string? ZusatzinformationInhalt8 { get; set; }
        [Index(63)]
        [Name("Zusatzinformation - Art 9")]
        public string? ZusatzinformationArt9 { get; set; }
        [Index(64)]
        [Name("Zusatzinformation- Inhalt 9")]
        public string? ZusatzinformationInhalt9 { get; set; }
        [Index(65)]
        [Name("Zusatzinformation - Art 10")]
        public string? ZusatzinformationArt10 { get; set; }
        [Index(66)]
        [Name("Zusatzinformation- Inhalt 10")]
        public string? ZusatzinformationInhalt10 { get; set; }
        [Index(67)]
        [Name("Zusatzinformation - Art 11")]
        public string? ZusatzinformationArt11 { get; set; }
        [Index(68)]
        [Name("Zusatzinformation- Inhalt 11")]
        public string? ZusatzinformationInhalt11 { get; set; }
        [Index(69)]
        [Name("Zusatzinformation - Art 12")]
        public string? ZusatzinformationArt12 { get; set; }
        [Index(70)]
        [Name("Zusatzinformation- Inhalt 12")]
        public string? ZusatzinformationInhalt12 { get; set; }
        [Index(71)]
        [Name("Zusatzinformation - Art 13")]
        public string? ZusatzinformationArt13 { get; set; }
        [Index(72)]
        [Name("Zusatzinformation- Inhalt 13")]
        public string? ZusatzinformationInhalt13 { get; set; }
        [Index(73)]
        [Name("Zusatzinformation - Art 14")]
        public string? ZusatzinformationArt14 { get; set; }
        [Index(74)]
        [Name("Zusatzinformation- Inhalt 14")]
        public string? ZusatzinformationInhalt14 { get; set; }
        [Index(75)]
        [Name("Zusatzinformation - Art 15")]
        public string? ZusatzinformationArt15 { get; set; }
        [Index(76)]
        [Name("Zusatzinformation- Inhalt 15")]
        public string? ZusatzinformationInhalt15 { get; set; }
        [Index(77)]
        [Name("Zusatzinformation - Art 16")]
        public string? ZusatzinformationArt16 { get; set; }
        [Index(78)]
        [Name("Zusatzinformation- Inhalt 16")]
        public string? ZusatzinformationInhalt16 { get; set; }
        [Index(79)]
        [Name("Zusatzinformation - Art 17")]
        public string? ZusatzinformationArt17 { get; set; }
        [Index(80)]
        [Name("Zusatzinformation- Inhalt 17")]
        public string? ZusatzinformationInhalt17 { get; set; }
        [Index(81)]
        [Name("Zusatzinformation - Art 18")]
        public string? ZusatzinformationArt18 { get; set; }
        [Index(82)]
        [Name("Zusatzinformation- Inhalt 18")]
        public string? ZusatzinformationInhalt18 { get; set; }
        [Index(83)]
        [Name("Zusatzinformation - Art 19")]
        public string? ZusatzinformationArt19 { get; set; }
        [Index(84)]
        [Name("Zusatzinformation- Inhalt 19")]
        public string? ZusatzinformationInhalt19 { get; set; }
        [Index(85)]
        [Name("Zusatzinformation - Art 20")]
        public string? ZusatzinformationArt20 { get; set; }
        [Index(86)]
        [Name("Zusatzinformation- Inhalt 20")]
        public string? ZusatzinformationInhalt20 { get; set; }
        /// <summary>
        /// Quantity and weight stay strings, so decimal formats in these fields are not
        /// interpreted.
        /// </summary>
        [Index(87)]
        [Name("Stück")]
        public string? Stück { get; set; }
        [Index(88)]
        [Name("Gewicht")]
        public string? Gewicht { get; set; }
        [Index(89)]
        [Name("Zahlweise")]
        public string? Zahlweise { get; set; }
        /// <summary>
        /// Remaining descriptive columns up to the end of the row are all nullable strings passed
        /// through unchanged.
        /// </summary>
        [Index(90)]
        [Name("Forderungsart")]
        public string? Forderungsart { get; set; }
        [Index(91)]
        [Name("Veranlagungsjahr")]
        public string? Veranlagungsjahr { get; set; }
        /// <summary>
        /// Index 92 is the last mapped column; a row written from this record has 93 fields.
        /// </summary>
        [Index(92)]
        [Name("Zugeordnete Fälligkeit")]
        public string? ZugeordneteFälligkeit { get; set; }
    }
}
