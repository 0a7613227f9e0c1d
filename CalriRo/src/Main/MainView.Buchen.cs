/*
 * Handles entry of a single posting on the main form. AddBuchung reads the entry fields, checks
 * amount and accounts, and normalises the document number and text. It may swap account and
 * counter-account and fetches an exchange rate for non-EUR currencies. It then builds a BuArgs,
 * runs it through the undo/redo service as an AddBuCommand, clears the form and saves in the
 * background. The KeyDown handlers cap input length, jump between fields when the caret sits at an
 * edge, and on Enter call the matching completion method.
 */
using AdrDb;
using BaseForms;
using ZalnoMex;
using ZalnoMex.BaseObjects;
using ZalnoMex.ValueObjects;
using CalriRo.Commands;
using MoreLinq.Extensions;
using NodaTime;
using NodaTime.Text;
using Serilog;
using Utilities;
using Utilities.Enums;
using Utilities.Extension;
using Utilities.Interfaces;
using Utilities.Results;
using Control = System.Windows.Forms.Control;
using Font = System.Drawing.Font;
using Settings = Utilities.Enums.Settings;

namespace CalriRo.Main;

public partial class MainView : MyForm, IMessageFilter
{
    /// <summary>
    /// Every early return, and the catch block, leaves the method before the final Task.Run(Save),
    /// so Save runs only after a posting has gone through the command and Clear.
    /// </summary>
    public async Task AddBuchung()
    {
        try
        {
            // Settings are read fresh for each posting; Stellen, Wj, Waehrung and AktAbrNr from
            // this object feed the steps below.
            ZalnoMex.BaseObjects.Fst fst = await _stammdatenService.GetFst();

            decimal umsatz = eingUms.DecimalValue;
            if (umsatz == 0)
            {
                eingUms.Focus();
                MessageBox.Show("Kein Buchungsbetrag angegeben. Buchung abschließen noch nicht möglich.");
                return;
            }
            long ggk = eingGgk.Number();
            long kst = eingKst.Number();

            string beleg = eingBlg.Text ?? "";
            // Leading zeros are removed before DeleteString runs, so with no other characters
            // involved "0042" becomes "42", and then upper case is applied.
            beleg = beleg.TrimStart('0').DeleteString(" \t\n\r\b");
            beleg = beleg.ToUpper();

            long konto = eingKto.Number();

            string? text = eingText.Text ?? "";
            // Trimming happens only when the TrimBuText setting is on.
            if (fst.GetFlag(Settings.TrimBuText)) text = text.Trim();

            // A leading all-digit prefix before ": " is stripped. A text ending in ':' is kept as
            // is. If the prefix is numeric but no ": " follows, the text is kept as is.
            if (text.IndexOf(":") >= 0)
            {
                var textbeforeTheFirstDoublePoint = text.Split(':').FirstOrDefault();
                if ((textbeforeTheFirstDoublePoint == null || textbeforeTheFirstDoublePoint.ContainsOnlyNumbers()) &&
                    !text.EndsWith(":"))
                {
                    // Example: "123: Miete" has the numeric prefix "123", ": " at index 3, and the
                    // substring from index 5 gives "Miete".
                    var position = text.IndexOf(": ");

                    if (position >= 0)
                        text = text.SubstringSafe(position + 2);
                }
            }

            // Wenn keine Tilde enthalten ist eine nach 24 Zeichen einfügen
            if (text.Length > 24 && !text.Contains("~"))
            {
                // The loop steps by 25 because each insertion makes the text one character longer,
                // and text.Length is re-read on each pass; a 60-character text gets tildes after
                // characters 24 and 48 and ends at 62 characters, while a 30-character text gets
                // one tilde and becomes 24 characters, "~", 6 characters.
                for (var i = 24; i < text.Length; i += 25)
                {
                    text = text.SubstringSafe(0, i) + "~" + text.SubstringSafe(i);
                }
            }

            // After automatic insertion the 25th character is a tilde, so this warning appears
            // only when the user typed a tilde that lies beyond the first 25 characters; posting
            // still continues.
            if (text.Length > 24 && text.Contains("~") && !text.SubstringSafe(0, 25).Contains("~"))
            {
                MessageBox.Show(
                    "Hinweis: Bitte setzen Sie nach 24 Buchstaben eine Tilde, sonst wird der " +
                    "Buchungstext bei einigen Ausgaben abgeschnitten.");
            }

            // If both accounts are zero, the message names the counter-account and focus goes to
            // eingGgk.
            if (konto == 0 || ggk == 0)
            {
                MessageBox.Show($@"Sie haben kein {(ggk == 0 ? "Gegenkonto" : "Konto")} angegeben.");
                (ggk == 0 ? eingGgk : eingKto).Focus();
                return;
            }

            LocalDate date = eingDat.Date ?? Konstanten.MinDate;
            // The year is always replaced with the fiscal year fst.Wj; an empty date falls back to
            // Konstanten.MinDate first.
            date = date.SetYear(fst.Wj);

            // Only for ordinary entries, not split or Skonto: when the decoded counter-account
            // exists, carries flags, and is a personal account, the two sides are swapped and the
            // amount's sign is flipped, so the personal account ends up in Konto and the old
            // Konto, combined with the flags, becomes the counter-account.
            if (_splittingNumber == 0 && !_isSkonto)
            {
                var (kontoGgk, flags) = Ktr.ExtrGgkBuk((int)fst.Stellen, ggk);
                var ktoOrGgk = await _kontenService.GetKto(kontoGgk);
                if (ktoOrGgk != null && flags != 0 && Ktr.IsPers(kontoGgk, fst.Stellen))
                {
                    ggk = Ktr.MakeGgkBuk(konto, flags, fst.Stellen);
                    konto = kontoGgk;
                    umsatz = -umsatz;
                }
            }

            // Stored currency "€" is normalised to "EUR" in the settings, and fst is reloaded so
            // this posting uses the normalised currency below.
            if (fst.Waehrung == "€")
            {
                await _stammdatenService.Set(f => f.Waehrung, "EUR");
                fst = await _stammdatenService.GetFst();
            }

            // Stays 0 for EUR, where BuchungsBetrag.From is used without a rate.
            decimal kurs = 0;

            if (fst.Waehrung != "EUR")
            {
                var kursInfo = await _wechselkursService.GetWechselkurs(date);
                if (!kursInfo.Success)
                {
                    MessageBox.Show(
                        @$"Fehler beim Abschluss der Buchung.

{kursInfo.Error}", "Fehler",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                    return;
                }

                kurs = kursInfo.Value;
            }

            // Empty strings and zero values become null, and Kreis2 is kept only in the range 1 to
            // 9; the " <splitting>" suffix depends on _splittingNumber, which is read here before
            // it is reset below.
            var komprimierterBuchung = new BuArgs(
                fst.Stellen,
                konto,
                Gegenkonto.From(fst.Stellen, ggk),
                fst.Waehrung != "EUR"
                    ? BuchungsBetrag.FromForeign(umsatz, fst.Waehrung, kurs)
                    : BuchungsBetrag.From(umsatz),
                date,
                (int)fst.AktAbrNr)
            {
                Beleg = beleg,
                Comment = _splittingNumber != 0 ? text + " <splitting>" : text,
                Kst = (int)kst,
                Skonto = eingSkonto.DecimalValue,
                RechDatum = _rechDatum,
                UstId = string.IsNullOrEmpty(_ustId) ? null : _ustId,
                Beleg2 = string.IsNullOrEmpty(_beleg2) ? null : _beleg2,
                Kz = _ustKz == 0 ? null : _ustKz,
                Kreis = _actKreis1 == 0 ? null : _actKreis1,
                Kreis2 = _actKreis2 > 0 && _actKreis2 <= 9 ? _actKreis2 : null,
                Kstv = string.IsNullOrEmpty(_kstv) ? null : _kstv
            };
            var faellig = _faelligkeit;
            // The due date is computed from posting date, invoice date and current due date for
            // whichever side is the personal account; only when the entered _faelligkeit differs
            // from this result is it stored explicitly on the posting.
            var berechneteFaelligkeit = await _fibu.GetFaellig(komprimierterBuchung.Date, komprimierterBuchung.RechDatum ?? Konstanten.MinDate, komprimierterBuchung.Faelligkeit ?? Konstanten.MinDate, Ktr.IsPers(komprimierterBuchung.Konto, fst.Stellen) ? komprimierterBuchung.Konto : komprimierterBuchung.GgKonto.WithoutExplicitStk);

            if (faellig != berechneteFaelligkeit)
            {
                faellig = default;
                komprimierterBuchung.Faelligkeit = _faelligkeit;
            }

            _splittingNumber = 0;

            await CalcUstText(true);
            await CalcKtoText(true);

            // Running the posting through the undo/redo service lets it be undone; the callbacks
            // let the command refresh the reconciliation sums after it changes the journal.
            ResultWithFocus<object> result =
                    await
                        _undoRedoService
                            .Do(new AddBuCommand(_buchungService,
                                _kontenService,
                                _abstimmService,
                                _buchungCreationService,
                                komprimierterBuchung, _mode,
                                _journalRowCache, gridView,
                                RefreshAbstimm,
                                (it) => AktualisiereAbstimmsumme(it))
                                );

            if (!result.Success)
            {
                MessageBox.Show(
                        @$"Fehler beim Abschluss der Buchung.

{result.Error.EMessage}", "Fehler",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                return;
            }

            // After success the grid selection is cleared and focus returns to the amount field,
            // ready for the next posting.
            gridView.ClearSelection();
            eingUms.Focus();

            await Clear();
        }
        catch (Exception ex)
        {
            // Unexpected errors are logged and shown, and the return skips the background Save.
            _logger.Error(ex, "");
            MessageBox.Show($@"Fehler beim Abschluss der Buchung.

{ex.Message}", "Fehler", MessageBoxButtons.OK,
                MessageBoxIcon.Error);
            return;
        }

        await Task.Run(Save);
    }

    private async void EingKto_KeyDown(object? sender, KeyEventArgs e)
    {
        // The casts match the letter and digit key codes, so once 8 characters are present,
        // further letters and digits are blocked while navigation keys still work.
        if (eingKto.Text.Length >= 8
            && char.IsLetterOrDigit((char)e.KeyCode))
            e.SuppressKeyPress = true;

        switch (e.KeyCode)
        {
            // Field order here is date, account, text: Left at position 0 with no selection goes
            // back, and Right at the end goes forward.
            case Keys.Left:
                if (eingKto.SelectionStart == 0 && eingKto.SelectionLength == 0)
                    eingDat.Focus();
                break;
            case Keys.Right:
                if (eingKto.SelectionStart == eingKto.Text.Length && eingKto.SelectionLength == 0)
                    eingText.Focus();
                break;
            case Keys.Enter:
                // Enter on an empty field only shows an error and stays in the field.
                if (eingKto.Text != "")
                    await AbschlussKto();
                else
                    MessageBox.Show(@"Bitte ein Konto angeben!", "Fehlendes Konto", MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                break;
        }
    }

    private async void EingUms_KeyDown(object? sender, KeyEventArgs e)
    {
        // With a non-zero amount, minus or plus appends "-" and completes the amount at once; the
        // same key then reaches the switch, where neither key has a case.
        if (eingUms.DecimalValue != 0 &&
            (e.KeyCode == Keys.OemMinus || e.KeyCode == Keys.Subtract || e.KeyCode == Keys.Add))
        {
            eingUms.Text += "-";
            await AbschlussBetrag();
        }

        if (eingUms.Text.Length >= 15
            && char.IsLetterOrDigit((char)e.KeyCode))
            e.SuppressKeyPress = true;

        switch (e.KeyCode)
        {
            case Keys.Enter:
                await AbschlussBetrag();
                break;
            // At the end of the text, Right with no selection moves to the counter-account;
            // Delete, Down, or Right with a selection is suppressed there, and nothing happens
            // when the caret is elsewhere.
            case Keys.Delete or Keys.Down or Keys.Right:
                if (eingUms.SelectionStart == eingUms.Text.Length)
                {
                    if (e.KeyCode == Keys.Right && eingUms.SelectionLength == 0)
                        eingGgk.Focus();
                    else
                        e.SuppressKeyPress = true;
                }

                break;
            case Keys.Left:
                // Unlike the account fields, Left never jumps to a previous field from the amount.
                e.SuppressKeyPress = true;
                break;
            case Keys.F6:
                OnSkonto();
                break;
        }
    }

    private async void EingGgk_KeyDown(object? sender, KeyEventArgs e)
    {
        // Same 8-character cap as the account field; the order here is amount, counter-account,
        // document number.
        if (eingGgk.Text.Length >= 8
            && char.IsLetterOrDigit((char)e.KeyCode))
            e.SuppressKeyPress = true;

        switch (e.KeyCode)
        {
            case Keys.Left:
                if (eingGgk.SelectionStart == 0 && eingGgk.SelectionLength == 0)
                    eingUms.Focus();
                break;
            case Keys.Right:
                if (eingGgk.SelectionStart == eingGgk.Text.Length && eingGgk.SelectionLength == 0)
                    eingBlg.Focus();
                break;
            case Keys.Enter:
                if (eingGgk.Text != "")
                    await AbschlussGgk();
                else
                    MessageBox.Show(@"Bitte ein Gegenkonto angeben!", "Fehlendes Gegenkonto", MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                break;
            // F6 opens the Skonto handling from this field as well as from the amount field.
            case Keys.F6:
                OnSkonto();
                break;
        }
    }
}
