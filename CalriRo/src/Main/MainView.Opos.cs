/*
 * Handles an open-item request from the booking form. It continues only when the receipt argument
 * is "$", builds a balance lookup from all bookings and accounts, and lists the account's open
 * items. From the latest bookings it proposes a date, a booking account and the next receipt
 * number, then opens the OposWahl dialog with them. If the user picks several receipts, one
 * posting per receipt is booked in a single batch and the list is refreshed. If the user picks one
 * receipt, the entry fields are filled with that receipt's open balance, which GetOposStrBetrag
 * recomputes from freshly loaded bookings.
 */
using BaseForms;
using BaseForms.Services;
using LazyCache;
using ZalnoMex;
using ZalnoMex.BaseObjects;
using ZalnoMex.Interfaces;
using ZalnoMex.ValueObjects;
using MoreLinq;
using NodaTime;
using Serilog;
using System.Runtime.Versioning;
using Utilities;
using Utilities.Enums;
using Utilities.Extension;
using Utilities.Results;
using static System.Windows.Forms.VisualStyles.VisualStyleElement.Window;
using static Utilities.Konstanten;

namespace CalriRo.Main;


/// <summary>
/// Zeigt die Buchungsliste an und ermöglicht das Hinzufügen bzw. Einbuchen neuer Belege.
/// </summary>
public partial class MainView : MyForm, IMessageFilter
{
    private async Task OnOposStr(long konto, string belegStr)
    {
        // An account number that does not resolve to an account is treated as 0, so the later
        // lookups run against account 0.
        if (konto > 0
            && (await _kontenService.GetKto(konto)) == null)
            konto = 0;

        // 20250327 Wenn ein Beleg vorgegeben wird, muss das Konto gefunden werden. Damit nicht erst mehrere Offene Posten angezeigt werden, bis die gewünschte
        // Position gefunden wird
        if (konto < 0 && belegStr == "$")
            return;

        // Together with the check above, the rest runs only when belegStr is "$" and konto is zero
        // or positive.
        if (belegStr != "$")
            return;

        IReadOnlyList<Bu> bus = await this._buchungService.GetBuchungen();
        IReadOnlyList<Kto> ktos = await this._kontenService.GetKonten();

        // The same lookup serves the open-item list here and every open amount computed later
        // through GetOposStrBetrag.
        SaldoLookup saldoLookup = new SaldoLookup(ktos, bus);

        IReadOnlyList<Bu> listAllOposOfKonto = await this._kontenService.GetKontoOposList(bus, konto, saldoLookup);
        int count = listAllOposOfKonto.Count;

        string oposBeleg = "$";
        for (int i = 0; i < count; i++)
        {
            Bu bu = listAllOposOfKonto[i];
            if (oposBeleg == "$")
                oposBeleg = bu.Beleg;
            if (bu.Beleg != oposBeleg)
                break;
        }
        // With no open items the user is only told so, and no dialog opens.
        if (count <= 0)
        {
            MessageBox.Show("Auf Konto " + konto + " sind keine Offenen Posten vorhanden.", "Hinweis: Kein OPOS", MessageBoxButtons.OK, MessageBoxIcon.Information);
            return;
        }

        // oposBeleg returns to the "$" placeholder and gets a real receipt again only when the
        // dialog returns a single receipt.
        oposBeleg = "$";
        string oposText = "";

        // Nicht Beleg.GetLastBuchung() verwenden!
        LocalDate datum = (await this._buchungService.GetLastBu())?.Date ?? Konstanten.MinDate;

        // The date above falls back to MinDate when there is no booking. The proposed booking
        // account is the latest booking's account, read by a second GetLastBu call, and is cleared
        // to 0 when that account has the Box flag.
        long buchKonto = (await this._buchungService.GetLastBu())?.Konto ?? 0;

        Kto? kto = await this._kontenService.GetKto(buchKonto);
        if (kto != null)
            if (kto.HasFlag(KtoType.Box))
                buchKonto = 0;

        IReadOnlyList<Bu> allBuchen = await this._buchungService.GetBuchungen();
        // A booking counts if its account passes GetKtoFlags for BhDebReCredNurOrgKost. Otherwise
        // it counts only if its WithoutExplicitStk counter-account passes that check and its
        // numeric receipt lies from 1 to 251. For example, a flagged counter-account with receipt
        // 300 is dropped.
        List<Bu> validBuchungenForLastBelege = await allBuchen.ToAsyncEnumerable().WhereAwait
            (async x =>
            {
                var kto1IsNorm = await this._kontenService.GetKtoFlags(x.Konto, KtoType.BhDebReCredNurOrgKost);
                if (!kto1IsNorm)
                {
                    var kto2IsNorm = await this._kontenService.GetKtoFlags(x.GgKonto.WithoutExplicitStk, KtoType.BhDebReCredNurOrgKost);

                    if (kto2IsNorm)
                    {
                        var bn = x.BelegInt;
                        return bn > 0 && bn <= 251;
                    }
                    return false;
                }
                return true;
            }
        ).ToListAsync();

        Bu? lastValidBu = validBuchungenForLastBelege.LastOrDefault();
        var lastBelegStr = lastValidBu?.Beleg ?? "";

        // If the last counted booking is older than the latest booking's date, its receipt is read
        // as a number and increased by one, so "41" is proposed as "42".
        if (lastValidBu != null && lastValidBu.Date < datum)
            lastBelegStr = ((lastBelegStr.ToInt64() + 1).ToString());

        var dlg = this._formOpener.ShowModalFormWithReturnValue<OposWahl, OposWahl.OposWahlArgs, OposWahl.OposWahlDlgReturnValues>
            (new OposWahl.OposWahlArgs(konto, belegStr, datum, buchKonto, oposText, lastBelegStr));

        Fst fst = await this._stammdatenService.GetFst();

        if (dlg.DialogResult == DialogResult.OK)
        {
            if (dlg.Data.RcBelegeStr.Count == 1)
                belegStr = dlg.Data.RcBelegeStr[0];

            // Several receipts are booked as one batch, using the dialog's date, account, booking
            // account and text, all under the current AktAbrNr from Fst.
            if (dlg.Data.RcBelegeStr.Count > 1)
            {
                var buArgsList = new List<BuArgs>();
                datum = dlg.Data.Datum;
                var dlocaldate = datum;
                konto = dlg.Data.Konto;
                buchKonto = dlg.Data.BuchKonto;
                oposText = dlg.Data.OposText;

                var actAbrNr = fst.AktAbrNr;

                foreach (var oposBelegStr in dlg.Data.RcBelegeStr)
                {
                    var oposBetrag = await this.GetOposStrBetrag(saldoLookup, konto, oposBelegStr);
                    // The item's account becomes the counter-account and the chosen booking
                    // account the account. Each amount comes from that item's own balance; the
                    // last item carries the cash discount chosen (paid = balance - discount).
                    var skonto = oposBelegStr == dlg.Data.RcBelegeStr[^1] ? dlg.Data.RcSkonto : 0m;
                    // Worked example: a balance of 200 with a discount of 4 on the last receipt
                    // books 196, with Skonto 4 and the discount receipt as Beleg2. Earlier
                    // receipts book their full balance with no Beleg2. The test compares strings,
                    // so an entry equal to the last one also gets the discount.
                    var buArgs = new BuArgs(fst.Stellen, buchKonto, Gegenkonto.From(fst.Stellen, konto), BuchungsBetrag.From(oposBetrag - skonto), dlocaldate, actAbrNr)
                    {
                        Beleg = oposBelegStr,
                        Comment = oposText,
                        Skonto = skonto,
                        Beleg2 = skonto != 0m ? dlg.Data.SkontoBelegStr : null
                    };
                    buArgsList.Add(buArgs);
                }

                // A failed batch is logged and shown, and the view below is reloaded either way.
                try
                {
                    await this._buchungImportService.AddBuchArray(buArgsList);
                }
                catch (Exception ex)
                {
                    this._logger.Error(ex, "OnOposStr failed");
                    MessageBox.Show($"Fehler bei Verbuchung der Offenen Posten aufgetreten.\n\n{ex.Message}", "Fehler bei OPOS-Verbuchung", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }

                await this.UpdateView(false);

                // After the reload, the last list entry is selected and AktualisiereAbstimmsumme
                // runs.
                this.buList.SelectedIndex = this.buList.Items.Count - 1;
                await this.AktualisiereAbstimmsumme();
            }
            else
            {
                // This branch is reached with zero or one returned receipt; a "$" value leaves
                // nothing to prefill.
                if (belegStr != "$")
                    oposBeleg = belegStr;
            }
        }

        // Only a real receipt fills the fields. Its open balance goes to _oposBetrag and the
        // amount field, the receipt goes to the receipt field, and focus moves to the amount.
        if (oposBeleg != "$")
        {
            this._oposBetrag = await this.GetOposStrBetrag(saldoLookup, konto, oposBeleg);
            var stringOposBetrag = this._oposBetrag.Geld0();

            eingUms.Text = stringOposBetrag;
            eingBlg.Text = oposBeleg;
            eingUms.Focus();
        }
    }

    /// <summary>
    /// What is still open of one receipt on the account (its open-item postings summed as OposWahl
    /// sums them).
    /// </summary>
    private async Task<decimal> GetOposStrBetrag(SaldoLookup saldoLookup, long konto, string beleg)
    {
        // Bookings are reloaded and the open-item list is rebuilt on every call, then the
        // receipt's postings are summed by their effect on konto. For example, postings of 100 and
        // -30 give 70; a receipt with no open postings gives 0.
        var opos = await _kontenService.GetKontoOposList(await _buchungService.GetBuchungen(), konto, saldoLookup);
        return opos.Where(x => x.Beleg == beleg).Sum(x => x.GetUpdateSaldo(konto));
    }
}
