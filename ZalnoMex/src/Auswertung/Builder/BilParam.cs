/*
 * Holds the legal-form, type and attachment settings for a balance evaluation, serialized with
 * protobuf-net, and answers lookups against a fixed legal-form table. GetRechtsformNr, IsKap and
 * IsPers all go through GetRechtsformDetails, which returns ("", -1) for a null or empty code and
 * throws for a code not in the table. GetBundesland maps the first two digits of a tax number to a
 * state code. Equality compares the four stored properties and requires the exact same runtime
 * type.
 */
using System.ComponentModel;
using System.Linq;
using ProtoBuf;
using Utilities.Extension;

#nullable disable

namespace ZalnoMex.Auswertung.Builder
{
    [ProtoContract]
    public class BilParam
    {
        /// <summary>
        /// Sets the strings to non-null values, which GetHashCode depends on because it calls
        /// GetHashCode on Art and ArtPers.
        /// </summary>
        public BilParam()
        {
            Rechtsform = "GMBH";
            Art = "";
            ArtPers = "";
            AnlageVerzeichnis = false;
        }

        // 0         1        2
        // kuerzel | Langname | Nummer in T_RECHTSFORM
        public static readonly System.Collections.Generic.IReadOnlyList<(string kuerzel, string langname, int RechtsformNr)> StaticRechtsform = new System.Collections.Generic.List<(string kuerzel, string langname, int RechtsformNr)> { (kuerzel: "AG", langname: "AG", RechtsformNr: 0), (kuerzel: "SE", langname: "SE Societas Europaea", RechtsformNr: 0), (kuerzel: "GMBH", langname: "GmbH oder UG", RechtsformNr: 0), (kuerzel: "GKG", langname: "GmbH & Co KG", RechtsformNr: 2), (kuerzel: "AGKG", langname: "AG & Co KG", RechtsformNr: 2), (kuerzel: "OHG", langname: "OHG", RechtsformNr: 2), (kuerzel: "KG", langname: "KG", RechtsformNr: 2), (kuerzel: "KGAA", langname: "KG auf Aktien", RechtsformNr: 2), (kuerzel: "EG", langname: "eingetr. Genossenschaft", RechtsformNr: 0), (kuerzel: "EUN", langname: "Einzelunternehmen", RechtsformNr: 1), (kuerzel: "EU", langname: "Einzelkaufmann", RechtsformNr: 1), (kuerzel: "GBR", langname: "GbR", RechtsformNr: 2), (kuerzel: "EV", langname: "Verein", RechtsformNr: 0), (kuerzel: "PA", langname: "Partner", RechtsformNr: 0), (kuerzel: "PG", langname: "Partnerschaftsgesellschaft", RechtsformNr: 2), (kuerzel: "ST", langname: "Stiftung", RechtsformNr: 0), (kuerzel: "LTD", langname: "Limited (LtD)", RechtsformNr: 0), (kuerzel: "ASG", langname: "atypisch stille Gesellschaft", RechtsformNr: 2), (kuerzel: "MU", langname: "Mitunternehmer", RechtsformNr: 1), (kuerzel: "Other.EUN", langname: "Sonstige Rechtsform Einzelunternehmen", RechtsformNr: 1), (kuerzel: "Other.KOER", langname: "Sonstige Rechtsform Körperschaft", RechtsformNr: 0), (kuerzel: "Other.MUN", langname: "Sonstige Rechtsform Mitunternehmer", RechtsformNr: 2) };

        /// <summary>
        /// protobuf-net skips writing a value equal to this default, and the constructor sets the
        /// same value, so reading back a message without field 1 still leaves GMBH.
        /// </summary>
        [DefaultValue("GMBH")]
        [ProtoMember(1)]
        public string Rechtsform { get; set; }

        [ProtoMember(2)]
        public string Art { get; }

        [ProtoMember(3)]
        public string ArtPers { get; }

        [ProtoMember(5)]
        public bool AnlageVerzeichnis { get; }

        /// <summary>
        /// Uses the static object.Equals, which handles null on either side before calling the
        /// override, so two nulls compare equal and a single null compares unequal.
        /// </summary>
        public static bool operator ==(BilParam left, BilParam right) => Equals(left, right);

        public static bool operator !=(BilParam left, BilParam right) => !Equals(left, right);

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            if (obj == null) {
                return false;
            }

            if (ReferenceEquals(this, obj)) {
                return true;
            }

            // The exact type comparison means an instance of a derived class never equals a
            // BilParam, even when every value matches.
            return obj.GetType() == GetType() && Equals((BilParam)obj);
        }

        /// <summary>
        /// Rechtsform is left out of the hash, so objects that differ only in legal form share a
        /// hash code, while equal objects still always hash alike.
        /// </summary>
        public override int GetHashCode() => (((0 * 397 ^ AnlageVerzeichnis.GetHashCode()) * 397) ^ Art.GetHashCode()) * 397 ^ ArtPers.GetHashCode();

        public System.Collections.Generic.List<string> GetRechtsformen() => StaticRechtsform.Select(x => x.kuerzel).ToList();

        public System.Collections.Generic.List<string> GetRechtsformenLangname() => StaticRechtsform.Select(x => x.langname).ToList();

        /// <summary>
        /// Returns -1 for a null or empty code and throws for an unknown one.
        /// </summary>
        public int GetRechtsformNr(string kuerzel) => GetRechtsformDetails(kuerzel).rechtsformnr;


        public string GetBundesland(string stnr)
        {
            var bundesland = stnr;
            // Only the first two characters are read, so "9181…" gives 91 and "BY". A prefix that
            // matches no case returns the tax number unchanged.
            switch (stnr.SubstringSafe(0, 2).ToInt32()) {
                case 28: bundesland = "BW"; break;
                case 91:
                case 92: bundesland = "BY"; break;
                case 11: bundesland = "BE"; break;
                case 30: bundesland = "BB"; break;
                case 24: bundesland = "HB"; break;
                case 22: bundesland = "HH"; break;
                case 26: bundesland = "HE"; break;
                case 40: bundesland = "MV"; break;
                case 23: bundesland = "NI"; break;
                case 51:
                case 52:
                case 53: bundesland = "NW"; break;
                case 27: bundesland = "RP"; break;
                case 10: bundesland = "SL"; break;
                case 32: bundesland = "SN"; break;
                case 31: bundesland = "ST"; break;
                case 21: bundesland = "SH"; break;
                case 41: bundesland = "TH"; break;
            }

            return bundesland;
        }

        /// <summary>
        /// Both checks are false for a null or empty code, since the lookup then yields -1. A code
        /// with number 1, such as EUN, is neither.
        /// </summary>
        public bool IsKap(string kuerzel) => GetRechtsformDetails(kuerzel).rechtsformnr == 0;

        public bool IsPers(string kuerzel) => GetRechtsformDetails(kuerzel).rechtsformnr == 2;

        /// <summary>
        /// Any other value, including null, falls to the discard and yields GHB.
        /// </summary>
        public string GetArtPers(string kuerzel)
        {
            return kuerzel switch
            {
                "SB" => "SB",
                "EB" => "EB",
                _ => "GHB"
            };
        }

        /// <summary>
        /// Uses string ==, which is ordinal, so null equals null and case differences count.
        /// </summary>
        private bool Equals(BilParam other) => AnlageVerzeichnis == other.AnlageVerzeichnis &&
               Art == other.Art &&
               ArtPers == other.ArtPers &&
               Rechtsform == other.Rechtsform;

        private (string langname, int rechtsformnr) GetRechtsformDetails(string kuerzel)
        {
            if (string.IsNullOrEmpty(kuerzel)) {
                return ("", -1);
            }

            // Table entries are value tuples, so a miss returns the default tuple (null, null, 0)
            // rather than null. Matching is case sensitive, so "gmbh" is not found.
            var dd = StaticRechtsform.FirstOrDefault(x => kuerzel == x.kuerzel);
            // No table row has null texts, so this pattern matches only the not-found default. It
            // throws here rather than returning number 0, which would make an unknown code look
            // like a Kapitalgesellschaft to IsKap.
            if (dd is { kuerzel: null, langname: null, RechtsformNr: 0 }) {
                throw new System.Exception("Interner Programmfehler. Rechtsform nicht gefunden.");
            }

            return (dd.langname, dd.RechtsformNr);
        }
    }
}
