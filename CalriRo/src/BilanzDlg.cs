/*
 * Builds balance-sheet posts from account balances and shows them in a grid, with assets above
 * liabilities. On load it fetches accounts and bookings and builds a saldo lookup from them.
 * CreateKtoPos then groups every account with a nonzero balance into a post and adds one profit
 * post, and FillGridView renders the posts. CreateKtoPos must run after _konten and _salden are
 * set and on an empty _posten. The checkbox, "Word", "Senden" and "Posten zuordnen" handlers
 * either redraw the grid or reuse the same post dictionary.
 */
using System.Runtime.Versioning;
using Utilities;

namespace CalriRo;

using ZalnoMex.Auswertung.Builder;
using BaseForms.Services;
using BaseForms;
using Utilities.Extension;
using ZalnoMex;
using ZalnoMex.Auswertung.Abschluss;
using ZalnoMex.Auswertung.Print;
using ZalnoMex.BaseObjects;
using ZalnoMex.Interfaces;
using ZalnoMex.Objects;
using Utilities.Enums;
using Utilities.Interfaces;

[SupportedOSPlatform("windows")]
public partial class BilanzDlg : MyForm
{
    private readonly IFormOpener _formOpener;
    private readonly AbschlussService _abschlussService;
    private readonly IStammdatenService _stammdatenService;
    /// <summary>
    /// Keyed by post number, so both grid loops walk the posts in ascending order. Keys below
    /// 200000 are assets and the rest are liabilities.
    /// </summary>
    private readonly SortedDictionary<long, KontoPosten> _posten;
    private readonly IBuchungService _buchungService;
    private readonly IKontenService _kontenService;
    private readonly PrintBilanzService _printBilanzService;
    private readonly IPathService _pathService;
    private SaldoLookup _salden;
    private IReadOnlyList<Kto> _konten;
    private IReadOnlyList<Bu> _buchungen;

    public BilanzDlg(IFormOpener formOpener, IBuchungService buchungService, IKontenService kontenService, AbschlussService abschlussService, IStammdatenService stammdatenService,
        PrintBilanzService printBilanzService, IPathService pathService)
    {
        _formOpener = formOpener;
        _buchungService = buchungService;
        _kontenService = kontenService;
        _abschlussService = abschlussService;
        _stammdatenService = stammdatenService;
        _printBilanzService = printBilanzService;
        _pathService = pathService;
        InitializeComponent();
        // Starts with empty values so the fields are never null before the asynchronous Load
        // assigns the real data.
        _posten = [];
        _salden = new SaldoLookup();
        _konten = [];
        _buchungen = [];
    }

    private async void BilanzDlg_Load(object sender, EventArgs e)
    {
        _konten = await _kontenService.GetKonten();
        _buchungen = await _buchungService.GetBuchungen();
        _salden = new SaldoLookup(_konten, _buchungen);
        await CreateKtoPos();

        var (vgz, _) = await _abschlussService.GetVgzAndSeitenzahlen();

        // With no previous years, the comparison checkbox is switched off and locked. Otherwise it
        // takes the stored setting.
        if ((await _stammdatenService.GetNVorjahre()).Value <= 0)
        {
            vjCheckBox.Checked = false;
            vjCheckBox.Enabled = false;
        }
        else
        {
            vjCheckBox.Checked = vgz;
        }

        kontenNachwCheckBox.Checked = false;
        FillGridView();
    }

    private void CancelButton_Click(object sender, EventArgs e)
    {
        Close();
    }

    private void FillGridView()
    {
        // Rebuilds every row, so the checkbox handler can call this again at any time.
        myDataGridView1.Rows.Clear();

        var smallFont = myDataGridView1.DefaultCellStyle.Font;
        var largeFont = new Font(smallFont.FontFamily, 11, FontStyle.Bold);
        var boldFont = new Font(smallFont.FontFamily, 9, FontStyle.Bold);

        var sum = 0m;

        var withKonten = kontenNachwCheckBox.Checked;
        // In the Kontennachweis view, a post with accounts shows a blank amount on its own row.
        // Its accounts follow, each with the account number right-padded to 13 characters. A bold
        // subtotal row is added only when the post has more than one account. A post without
        // accounts, such as the profit post, keeps its amount.
        myDataGridView1.Columns[0].HeaderText = withKonten ? "Pos/Konten" : "Posten";

        int rowIndex;

        foreach (var p in _posten.Where(x => x.Key < 200000))
        {
            rowIndex = myDataGridView1.Rows.Add(
                p.Key,
                p.Value.Text,
                (withKonten && p.Value.Konten != null) ? "" : p.Value.Betrag.Geld0()
            );

            if (withKonten)
            {
                myDataGridView1.Rows[rowIndex].DefaultCellStyle.Font = boldFont;

                if (p.Value.Konten != null)
                {
                    foreach (var konto in p.Value.Konten)
                    {
                        myDataGridView1.Rows.Add(konto.Nummer.ToString().PadLeft(13, ' '),
                            konto.Text,
                            _salden.GetSaldo(konto).Geld0()
                        );
                    }

                    if (p.Value.Konten.Count > 1)
                    {
                        rowIndex = myDataGridView1.Rows.Add("", "", p.Value.Betrag.Geld0());
                        myDataGridView1.Rows[rowIndex].DefaultCellStyle.Font = boldFont;
                    }
                }
            }

            sum += p.Value.Betrag;
        }

        rowIndex = myDataGridView1.Rows.Add("", "", "");
        myDataGridView1.Rows[rowIndex].Height = 4;

        rowIndex = myDataGridView1.Rows.Add("", "Summe Aktiva", sum.Geld0());
        myDataGridView1.Rows[rowIndex].DefaultCellStyle.Font = largeFont;
        // the row fits its font: Mono draws no text in a row less than 4 px higher than the text
        myDataGridView1.Rows[rowIndex].Height = TextRenderer.MeasureText("Summe Aktiva", largeFont).Height + 4;

        // A 15-pixel blank row separates the assets block from the liabilities block.
        rowIndex = myDataGridView1.Rows.Add("", "", "");
        myDataGridView1.Rows[rowIndex].Height = 15;

        sum = 0;
        // Liability amounts are stored with the opposite sign, so each one is negated for display.
        // Subtracting Betrag therefore gives the sum of the values shown.
        foreach (var p in _posten.Where(x => x.Key >= 200000))
        {
            rowIndex = myDataGridView1.Rows.Add(
                p.Key,
                p.Value.Text,
                (withKonten && p.Value.Konten != null) ? "" : p.Value.Betrag.Negate().Geld0()
            );

            if (withKonten)
            {
                myDataGridView1.Rows[rowIndex].DefaultCellStyle.Font = boldFont;

                if (p.Value.Konten != null)
                {
                    foreach (var konto in p.Value.Konten)
                    {
                        myDataGridView1.Rows.Add(konto.Nummer.ToString().PadLeft(13, ' '),
                            konto.Text,
                            _salden.GetSaldo(konto).Negate().Geld0()
                        );
                    }

                    if (p.Value.Konten.Count > 1)
                    {
                        rowIndex = myDataGridView1.Rows.Add("", "", p.Value.Betrag.Negate().Geld0());
                        myDataGridView1.Rows[rowIndex].DefaultCellStyle.Font = boldFont;
                    }
                }
            }

            sum -= p.Value.Betrag;
        }

        rowIndex = myDataGridView1.Rows.Add("", "", "");
        myDataGridView1.Rows[rowIndex].Height = 4;

        rowIndex = myDataGridView1.Rows.Add("", "Summe Passiva", sum.Geld0());
        myDataGridView1.Rows[rowIndex].DefaultCellStyle.Font = largeFont;
        myDataGridView1.Rows[rowIndex].Height = TextRenderer.MeasureText("Summe Passiva", largeFont).Height + 4;
    }

    private async Task CreateKtoPos()
    {
        // All accounts for which IsUstZahllast returns true go into one post. It is 132700 (asset
        // side) when the total is positive, otherwise 241900 (liability side).
        long ustPosten = _salden.GetUStZahllast() > 0 ? 132700 : 241900;

        foreach (var kto in _konten)
        {
            if (kto.Bil == 0)
                continue;

            var saldo = _salden.GetSaldo(kto);
            if (saldo == 0)
                continue;

            // For example, a Bil value of 12345 maps to post 123450.
            var posten = kto.Bil * 10;
            if (kto.IsUstZahllast())
            {
                posten = ustPosten;
            }

            if (_posten.ContainsKey(posten))
            {
                // A new KontoPosten with the summed amount replaces the old one, while the
                // existing account list is reused and extended. If Konten is null, the account is
                // added to the amount but not listed.
                var v2 = _posten[posten];
                var w = new KontoPosten(v2.Text, v2.Mf, v2.Xml, v2.Betrag + saldo, v2.Konten);
                w.Konten?.Add(kto);
                _posten[posten] = w;
            }
            else
            {
                var v = BilXmlPosten.BilXmlPostenVj.FirstOrDefault(x => x.BILXML_NO == posten);
                _posten.Add(posten, new KontoPosten(v.C_NAME, v.NBILXMLPOSNO, v.POSTENTYP, saldo, [kto]));
            }
        }

        // Posts are split by the first digit of the key. For example, assets of 1000 plus
        // liabilities of -900 give a profit of 100. The profit post is added only after this sum,
        // so it is not counted here.
        var aktiv = _posten.Where(x => x.Key.ToString().StartsWith("1")).Sum(x => x.Value.Betrag);
        var passiv = _posten.Where(x => x.Key.ToString().StartsWith("2")).Sum(x => x.Value.Betrag);
        var gewinn = passiv + aktiv;

        // Cross-check against the P&L: the Umsatz values of all Unterposten are summed. A mismatch
        // only shows a message and does not stop the build.
        var gewinn2 = GuvBuilder
            .GetPosten(_konten, _buchungen, false)
            .Item1
            .SelectMany(x => x.Unterposten)
            .ToList()
            .Sum(u => u.Umsatz);

        if (gewinn != gewinn2)
        {
            MessageBox.Show("Gewinn stimmt nicht mit dem Gewinn aus der GuV überein.");
        }

        var vpKto = await _kontenService.GetKto(800);
        var r = await _kontenService.GetKto(2900);
        // A nonzero balance on account 800 or 2900 selects post 215110. Otherwise the sign of the
        // profit decides, and zero counts as a profit (216410).
        var gewinnPosten = (vpKto != null && _salden.GetSaldo(vpKto) != 0) || (r != null && _salden.GetSaldo(r) != 0)
            ? 215110
            : (gewinn >= 0 ? 216410 : 216510);

        var gp = BilXmlPosten.BilXmlPostenVj.FirstOrDefault(x => x.BILXML_NO == gewinnPosten);

        // The profit is stored negated, like the other liability values. In the example above it
        // is stored as -100 and shown as 100, so Summe Passiva (900 + 100) equals Summe Aktiva
        // (1000).
        _posten.Add(gewinnPosten, new KontoPosten(gp.C_NAME, gp.NBILXMLPOSNO, gp.POSTENTYP, gewinn.Negate(), null));
    }

    private void KontenNachwCheckBox_CheckedChanged(object sender, EventArgs e)
    {
        FillGridView();
    }

    /// <summary>
    /// "Word": the balance sheet as shown, as RTF, opened.
    /// </summary>
    private async void WordButton_Click(object sender, EventArgs e)
    {
        // Every grid row, including spacer and Kontennachweis rows, becomes an array of cell
        // texts. A null cell value becomes an empty string.
        var doc = await _printBilanzService.Print(myDataGridView1.Rows.Cast<DataGridViewRow>()
            .Select(r => r.Cells.Cast<DataGridViewCell>().Select(c => $"{c.Value}").ToArray()));
        await doc.RenderTo(_pathService.GetPrintPath("rtf"));
        Close();
    }

    private void SendButton_Click(object sender, EventArgs e)
    {
        // Passes the dictionary reference itself rather than a copy.
        _formOpener.ShowModalForm<BilanzSendDlg, SortedDictionary<long, KontoPosten>>(_posten);
    }

    private async void ZuordnenButton_Click(object sender, EventArgs e)
    {
        // Accounts are reloaded after the call returns, while the bookings and saldo lookup from
        // Load are reused.
        _formOpener.ShowModalForm<PostenZuordnungDlg, PostenZuornungMode>(default);
        _konten = await _kontenService.GetKonten();
        // Clearing is required: CreateKtoPos adds the profit post with Add, which throws on a key
        // that already exists.
        _posten.Clear();
        await CreateKtoPos();
        FillGridView();
    }
}
