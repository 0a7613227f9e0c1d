/*
 * Fills a two-column list of field names and values for one booking and shows it modally; nothing
 * is written back to the booking.
 */
using BaseForms;
using BaseForms.Services;
using NodaTime;
using Utilities;
using Utilities.Extension;
using ZalnoMex.BaseObjects;

namespace CalriRo
{
    /// <summary>
    /// Shows all fields of one booking, read-only (F12 in the booking grid).
    /// </summary>
    public partial class BuDetails : MyForm, IFormInit<Bu>
    {
        public BuDetails()
        {
            InitializeComponent();
        }

        public DialogResult InitAndShowForm(Bu bu)
        {
            // Konstanten.MinDate stands for no date and shows as an empty cell; other dates print
            // as day.month.year.
            static string Datum(LocalDate d) => d == Konstanten.MinDate ? "" : d.ToString("dd.MM.yyyy", Konstanten.CultureInfo);

            // The window title carries the booking number, so several detail windows can be told
            // apart.
            Text = $"Buchung {bu.GetBuNummr()}";
            var felder = new List<(string, string)>
            {
                ("Buchungsnummer", bu.GetBuNummr()),
                ("Datum", Datum(bu.Date)),
                ("Betrag", bu.Betrag.Geld0() + " EUR"),
                ("Konto", bu.Konto.ToString()),
                ("Gegenkonto", bu.GgKonto.ToString()),
                ("Steuerschlüssel", bu.EffectiveStk.ToString()),
                ("Beleg", bu.Beleg),
                ("Beleg 2", bu.Beleg2),
                ("Text", bu.Comment),
                ("Rechnungsdatum", Datum(bu.RechDatum)),
                ("Fälligkeit", Datum(bu.Faellig)),
                ("USt-IdNr.", bu.UstId),
                ("Kennzahl", bu.Kz.ToString()),
                ("Kreis", bu.Kreis.ToString()),
                ("Kreis 2", bu.Kreis2.ToString()),
                ("Kostenstelle", bu.Kst.ToString()),
                ("Kostenstellenverteilung", bu.Kstv),
                ("Skonto", bu.Skonto.Geld0()),
                ("Überweisungstext", bu.DtaTxt),
                ("IBAN", bu.Iban),
                ("Kennzeichen", bu.BuTypes.ToString()),
            };
            if (bu.Betrag.IsForeign)
            {
                // The foreign-currency row goes to index 3, directly after Betrag (Buchungsnummer
                // 0, Datum 1, Betrag 2).
                felder.Insert(3, ("Fremdwährung", $"{bu.Betrag.InForeign.Geld0()} {bu.Betrag.Waehrung} (Kurs {bu.Betrag.Wechselkurs})"));
            }

            // the account updates the booking made: tax and automatic accounts included
            felder.AddRange(bu.Update.Select(u => ($"Konto {u.Nr}", $"Soll {u.Soll.Geld0()}  Haben {u.Haben.Geld0()}")));
            // Rows are added in list order, so the fixed fields come first and one Soll/Haben row
            // per account update follows at the end.
            foreach (var (feld, wert) in felder)
            {
                felderListView.Items.Add(new ListViewItem([feld, wert]));
            }

            return ShowDialog();
        }
    }
}
