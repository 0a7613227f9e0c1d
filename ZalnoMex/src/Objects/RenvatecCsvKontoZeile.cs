/*
 * Maps one row of an account CSV file to a record whose properties CsvHelper fills by header name
 * through the Name attributes. The row holds the account number, bank details, payment type, name
 * and address parts, contact data and salutations. A parameterless constructor lets a reader
 * create an empty row and then set each property. The copy constructor copies every property one
 * by one.
 */
using CsvHelper.Configuration.Attributes;

namespace ZalnoMex.Objects
{

    public record RenvatecCsvKontoZeile
    {
        /// <summary>
        /// Record with expressions and derived records copy through this constructor, so any
        /// property added to the row must also be assigned here, or copies will leave it at its
        /// default.
        /// </summary>
        protected RenvatecCsvKontoZeile(
            RenvatecCsvKontoZeile original) {
            Konto = original.Konto;
            Listenname = original.Listenname;
            Bank = original.Bank;
            Blz = original.Blz;
            Bankkto = original.Bankkto;
            Inhaber = original.Inhaber;
            Zahlungsart = original.Zahlungsart;
            An = original.An;
            Titel = original.Titel;
            Vorsatz = original.Vorsatz;
            Vorname = original.Vorname;
            Name1 = original.Name1;
            Name2 = original.Name2;
            Name3 = original.Name3;
            Strasse = original.Strasse;
            Plz = original.Plz;
            Ort = original.Ort;
            Suchbegriffe = original.Suchbegriffe;
            Ansprp = original.Ansprp;
            TelGeschaeftl = original.TelGeschaeftl;
            Email = original.Email;
            Homepage = original.Homepage;
            Anrede1 = original.Anrede1;
            Anrede2 = original.Anrede2;
        }

        public RenvatecCsvKontoZeile() { }
        
        /// <summary>
        /// Konto is read as a number, so a non-numeric cell fails the conversion instead of being
        /// kept as text.
        /// </summary>
        [Name("Konto")] public long Konto { get; set; }
        [Name("Listenname")] public string Listenname { get; set; }
        [Name("Bank")] public string Bank { get; set; }
        [Name("Blz")] public string Blz { get; set; }
        [Name("Bankkto")] public string Bankkto { get; set; }
        [Name("Inhaber")] public string Inhaber { get; set; }
        /// <summary>
        /// Being a nullable byte, an empty cell gives null, while a value outside 0 to 255 fails
        /// the conversion.
        /// </summary>
        [Name("Zahlungsart")] public byte? Zahlungsart { get; set; }
        [Name("An")] public string An { get; set; }
        [Name("Titel")] public string Titel { get; set; }
        [Name("Vorsatz")] public string Vorsatz { get; set; }
        [Name("Vorname")] public string Vorname { get; set; }
        [Name("Name1")] public string Name1 { get; set; }
        [Name("Name2")] public string Name2 { get; set; }
        [Name("Name3")] public string Name3 { get; set; }
        [Name("Strasse")] public string Strasse { get; set; }
        [Name("Plz")] public string Plz { get; set; }
        [Name("Ort")] public string Ort { get; set; }
        [Name("Suchbegriffe")] public string Suchbegriffe { get; set; }
        [Name("Ansprp")] public string Ansprp { get; set; }
        [Name("TelGeschaeftl")] public string TelGeschaeftl { get; set; }
        [Name("Email")] public string Email { get; set; }
        [Name("Homepage")] public string Homepage { get; set; }
        [Name("Anrede1")] public string Anrede1 { get; set; }
        [Name("Anrede2")] public string Anrede2 { get; set; }
    }
}
