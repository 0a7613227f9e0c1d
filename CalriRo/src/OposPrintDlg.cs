/*
 * A settings dialog for printing open items. On load it restores the range, filter and key-date
 * choices from the parameter service, and it writes them back on every close and again before
 * printing. Print saves first, then rereads the settings and works out an account range from
 * either the Debitoren/Kreditoren checkboxes or the typed text. It then passes everything to the
 * print service and renders the resulting document to the path the path service gives for "rtf".
 * _mGgk carries the counter-account option from SaveData to the print call.
 */
namespace CalriRo;

using BaseForms;
using ZalnoMex.Auswertung.Print;
using ZalnoMex.BaseObjects;
using ZalnoMex.Interfaces;
using MigraDocCore.DocumentObjectModel;
using NodaTime;
using System.ComponentModel;
using Utilities;
using Utilities.Enums;
using Utilities.Extension;
using Utilities.Interfaces;
using Utilities.Results;
using static Utilities.Extension.Extensions;

public class OposPrintDlg : MyForm
{
	private readonly IPathService _pathService;

	private readonly IKontenService _kontenService;
	private readonly PrintOposService _printOposService;
	private readonly IParamService _paramService;

	/// <summary>
	/// Set from param.ShowGgk on load and from the checkbox on save; the print call reads this
	/// field rather than param.ShowGgk, and both match after SaveData.
	/// </summary>
	private bool _mGgk;

	private IContainer components;
	private GroupBox groupBox1;
	private Label label1;
	private TextBox konten;
	private CheckBox kredCheck;
	private CheckBox debCheck;
	private RadioButton radioButton2;
	private RadioButton alleKonten;
	private GroupBox groupBox2;
	private DatumTextBox m_stichtag;
	private ComboBox m_vornach;
	private GroupBox groupBox3;
	private CheckBox faelligePos;
	private Button button1;
	private Button cancelButton;
	private CheckBox offPosSaldo;
	private CheckBox offNegSaldo;
	private GroupBox groupBox4;
	private CheckBox sortDate;
	private CheckBox sortAlph;
	private CheckBox ggkAusgeben;

	public OposPrintDlg(
		IPathService pathService,
		IKontenService kontenService,
		PrintOposService printOposService,
		IParamService paramService)
	{
		this.InitializeComponent();

		_pathService = pathService;
		_kontenService = kontenService;
		_printOposService = printOposService;
		_paramService = paramService;

		// These resets only hold until Load, where LoadData overwrites each of them from the
		// stored settings.
		this._mGgk = false;
		this.debCheck.Checked = false;
		this.kredCheck.Checked = false;
		this.konten.Text = "";
	}

	private async void OposPrintDlg_Load(object sender, EventArgs e)
	{
		// Setting index 0 before LoadData fires ComboBox1_SelectedIndexChanged, so the key date
		// starts read-only; LoadData may then pick another index.
		this.m_vornach.SelectedIndex = 0;
		await this.LoadData();
		// Replaces the designer's fixed range labels with the bounds the account service reports,
		// after the settings are restored.
		this.debCheck.Text = "Debitoren (" + (await _kontenService.GetKtoNr(KtoFkt.DebitorenBeginn)).ToString() + "-" + (await _kontenService.GetKtoNr(KtoFkt.DebitorenEnde)).ToString() + ")";
		this.kredCheck.Text = "Kreditoren (" + (await _kontenService.GetKtoNr(KtoFkt.KreditorenBeginn)).ToString() + "-" + (await _kontenService.GetKtoNr(KtoFkt.KreditorenEnde)).ToString() + ")";
	}

	/// <summary>
	/// Only radioButton2 has this handler, but both radio buttons share groupBox1, so checking
	/// alleKonten unchecks radioButton2 and runs it too; manual text and the two checkboxes are
	/// never editable together.
	/// </summary>
	private void RadioButton2_CheckedChanged(object sender, EventArgs e)
	{
		if (this.radioButton2.Checked)
		{
			this.debCheck.Enabled = false;
			this.kredCheck.Enabled = false;
			this.konten.Enabled = true;
		}
		else
		{
			this.debCheck.Enabled = true;
			this.kredCheck.Enabled = true;
			this.konten.Enabled = false;
		}
	}

	/// <summary>
	/// The key date can only be edited when "vor" or "nach" is selected.
	/// </summary>
	private void ComboBox1_SelectedIndexChanged(object sender, EventArgs e) => this.m_stichtag.ReadOnly = this.m_vornach.SelectedIndex == 0;

	/// <summary>
	/// Restores the dialog from the saved settings. The saved range picks the radio button and the
	/// two checkboxes; the options and key date are copied one to one.
	/// </summary>
	private async Task LoadData()
	{
		Param param = await _paramService.Get();
		// Fixed bounds pick "Alle" first. The checks below against the account service's bounds
		// can still set "Alle" and the checkboxes.
		if ((param.KtoVon == 10000L || param.KtoVon == 70000L) && (param.KtoBis == 69999L || param.KtoBis == 99999L))
			this.alleKonten.Checked = true;
		else
			this.radioButton2.Checked = true;
		// A saved range of 0-0 means nothing was chosen yet, so both groups start checked.
		if (param.KtoVon == 0L && param.KtoBis == 0L)
		{
			this.debCheck.Checked = true;
			this.kredCheck.Checked = true;
		}
		// ktoVon and oposBeginn are reused as scratch values: first the stored start against
		// debtor start, then the stored end against debtor end or creditor end.
		long ktoVon = param.KtoVon;
		long oposBeginn = await _kontenService.GetKtoNr(KtoFkt.DebitorenBeginn);
		// Debtor start to debtor end means debtors only. Debtor start to creditor end means both.
		// Creditor start to creditor end means creditors only.
		if (ktoVon == oposBeginn)
		{
			ktoVon = param.KtoBis;
			oposBeginn = await _kontenService.GetKtoNr(KtoFkt.DebitorenEnde);
			if (ktoVon == oposBeginn)
			{
				this.alleKonten.Checked = true;
				this.debCheck.Checked = true;
				this.kredCheck.Checked = false;
			}
			else
			{
				ktoVon = param.KtoBis;
				oposBeginn = await _kontenService.GetKtoNr(KtoFkt.KreditorenEnde);
				if (ktoVon == oposBeginn)
				{
					this.alleKonten.Checked = true;
					this.debCheck.Checked = true;
					this.kredCheck.Checked = true;
				}
			}
		}
		else
		{
			ktoVon = param.KtoVon;
			oposBeginn = await _kontenService.GetKtoNr(KtoFkt.KreditorenBeginn);
			bool flag = ktoVon == oposBeginn;
			if (flag)
			{
				long ktoBis = param.KtoBis;
				long num = await _kontenService.GetKtoNr(KtoFkt.KreditorenEnde);
				flag = ktoBis == num;
			}
			if (flag)
			{
				this.alleKonten.Checked = true;
				this.debCheck.Checked = false;
				this.kredCheck.Checked = true;
			}
		}
		// Example: a saved 0-0 misses the fixed bounds, picks radioButton2 and, unless a service
		// bound is 0, shows "0-0" here while both checkboxes are also checked.
		if (!this.alleKonten.Checked)
			this.konten.Text = param.KtoVon.ToString() + "-" + param.KtoBis.ToString();
		if (this.alleKonten.Checked)
			this.konten.Text = "";
		this._mGgk = param.ShowGgk;
		this.ggkAusgeben.Checked = this._mGgk;
		this.faelligePos.Checked = param.NurFaellige;
		this.sortAlph.Checked = param.Alphabetisch;
		this.sortDate.Checked = param.DatumSort;
		this.offPosSaldo.Checked = param.OffPosSaldo;
		this.offNegSaldo.Checked = param.OffNegSaldo;
		// DateTime.MinValue stands for "alle", meaning no key date. Otherwise index 1 is "vor" and
		// index 2 is "nach".
		if (param.Stichtag == DateTime.MinValue)
		{
			this.m_vornach.SelectedIndex = 0;
			this.m_stichtag.Text = "";
			this.m_stichtag.ReadOnly = true;
		}
		else
		{
			// Formatted with the current culture, so the text box shows the same short date format
			// the user types.
			string shortDateString = param.Stichtag.ToShortDateString();
			this.m_stichtag.Text = shortDateString;
			this.m_vornach.SelectedIndex = param.VorStichtag ? 1 : 2;
			this.m_stichtag.ReadOnly = false;
		}
	}

	private async Task SaveData()
	{
		Param param = await _paramService.Get();
		if (this.alleKonten.Checked)
		{
			// Debtors alone give debtor start to debtor end, creditors alone creditor start to
			// creditor end, and both give debtor start to creditor end. LoadData reads these same
			// pairs back.
			param.KtoVon = this.debCheck.Checked ? await _kontenService.GetKtoNr(KtoFkt.DebitorenBeginn) : await _kontenService.GetKtoNr(KtoFkt.KreditorenBeginn);
			param.KtoBis = this.kredCheck.Checked ? await _kontenService.GetKtoNr(KtoFkt.KreditorenEnde) : await _kontenService.GetKtoNr(KtoFkt.DebitorenEnde);
		}
		else
		{
			string str = this.konten.Text;
			if (str.Contains("-"))
			{
				// Input "12000-13000" gives 12000 to 13000. Input "12000-" has no upper bound
				// above zero, so it becomes 12000 to 12000.
				param.KtoVon = StringExtension.ToInt32(Help.ExtractToken(ref str, "-"));
				param.KtoBis = StringExtension.ToInt32(str);
				if (param.KtoBis <= 0L)
					param.KtoBis = param.KtoVon;
			}
			else
				param.KtoBis = param.KtoVon = StringExtension.ToInt32(str);
			// Keeps the start at 1 or more and the end at or below the service's highest account
			// number.
			param.KtoVon = Math.Max(param.KtoVon, 1L);
			param.KtoBis = Math.Min(param.KtoBis, await _kontenService.GetKtoNr(KtoFkt.Max));
		}
		// A reversed range such as 5000-4000 becomes 5000-5000.
		if (param.KtoVon > param.KtoBis)
			param.KtoBis = param.KtoVon;
		// _mGgk is refreshed here so a print that follows uses the checkbox as just saved.
		this._mGgk = this.ggkAusgeben.Checked;
		param.ShowGgk = this._mGgk;
		param.NurFaellige = this.faelligePos.Checked;
		param.Alphabetisch = this.sortAlph.Checked;
		param.DatumSort = this.sortDate.Checked;
		param.OffPosSaldo = this.offPosSaldo.Checked;
		param.OffNegSaldo = this.offNegSaldo.Checked;
		// Index 0 ("alle") clears both the date and the before/after flag, whatever is in the text
		// box.
		if (this.m_vornach.SelectedIndex == 0)
		{
			param.Stichtag = DateTime.MinValue;
			param.VorStichtag = false;
		}
		else
		{
			Param param1 = param;
			LocalDate? date = this.m_stichtag.Date;

			// An unparsable date is stored as DateTime.MinValue, which the next load shows as
			// "alle".
			param1.Stichtag = (date.HasValue ? date.GetValueOrDefault().ToDateTimeUtc() : DateTime.MinValue);
			param.VorStichtag = this.m_vornach.SelectedIndex == 1;
		}

		await _paramService.Set(param);
	}

	/// <summary>
	/// Settings are saved on every close, including after Zurück.
	/// </summary>
	private async void OposPrintDlg_FormClosing(object sender, FormClosingEventArgs e) => await this.SaveData();

	/// <summary>
	/// Prints through the print service and writes the document to the print path; on any early
	/// return the settings have already been saved.
	/// </summary>
	private async void Button1_Click(object sender, EventArgs e)
	{
		// Saves first, then rereads the settings, so the print options and _mGgk match what is
		// stored.
		await this.SaveData();
		Param param = await _paramService.Get();
		LocalDate stichtag;
		long start;
		long und;
		Result<Document> result;
		// Neither checkbox checked under "Alle" is the only case that stops here with a message
		// instead of printing.
		if (this.alleKonten.Checked)
		{
			if (this.debCheck.Checked && this.kredCheck.Checked)
			{
				start = await _kontenService.GetKtoNr(KtoFkt.DebitorenBeginn);
				und = await _kontenService.GetKtoNr(KtoFkt.KreditorenEnde);
			}
			else if (this.debCheck.Checked)
			{
				start = await _kontenService.GetKtoNr(KtoFkt.DebitorenBeginn);
				und = await _kontenService.GetKtoNr(KtoFkt.DebitorenEnde);
			}
			else
			{
				if (!this.kredCheck.Checked)
				{
					MessageBox.Show("Keine Konten angegeben", "Keine Konten", MessageBoxButtons.OK, MessageBoxIcon.Hand);
					return;
				}
				start = await _kontenService.GetKtoNr(KtoFkt.KreditorenBeginn);
				und = await _kontenService.GetKtoNr(KtoFkt.KreditorenEnde);
			}
		}
		else
		{
			try
			{
				// Uses the text as typed, not the range that SaveData clamped.
				string s5 = this.konten.Text;
				// Any exception while splitting or converting the text shows the format message
				// and returns without printing.
				start = s5.SubstringSafe(0, s5.IndexOf('-')).ToInt64();
				und = s5.SubstringSafe(s5.IndexOf('-') + 1, null).ToInt64();
			}
			catch
			{
				MessageBox.Show("Bitte überprüfen Sie ob die Eingabe dem richtigen Format entspricht", "Ungültige Eingabe", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return;
			}
		}
		// Konstanten.MinDate is the default passed to the print service when no usable key date is
		// entered.
		stichtag = Konstanten.MinDate;
		// Text of two characters or fewer counts as no date and falls back to Konstanten.MinDate.
		if (this.m_stichtag.Text.Length > 2)
		{
			LocalDate? date = this.m_stichtag.Date;
			stichtag = (date.HasValue ? date.GetValueOrDefault() : Konstanten.MinDate);
		}
		// The combo index becomes two flags: 1 sets the first (vor), 2 sets the second (nach), and
		// 0 sets neither, so at most one of them is true.
		result = await _printOposService.Print(start, und, this._mGgk, param.NurFaellige,
			param.DatumSort, param.Alphabetisch, param.OffPosSaldo, param.OffNegSaldo, this.m_vornach.SelectedIndex == 1, this.m_vornach.SelectedIndex == 2, stichtag);
		if (!result.Success)
		{
			// MessageBox.Show takes the text first and the caption second, so the fixed text is
			// the body and result.Error appears in the title bar.
			MessageBox.Show("Fehler aufgetreten", result.Error, MessageBoxButtons.OK, MessageBoxIcon.Hand);
			return;
		}
		// Only a successful result reaches here; result.Value is the document built by the print
		// service.
		await result.Value.RenderTo(_pathService.GetPrintPath("rtf"));
	}

	/// <summary>
	/// When the dialog is shown modally, setting DialogResult closes it, which raises FormClosing
	/// and so runs SaveData.
	/// </summary>
	private void CancelButton_Click(object sender, EventArgs e) => this.DialogResult = DialogResult.Cancel;

	/// <summary>
	/// Positive and negative balance filters exclude each other. Clearing the other box runs its
	/// handler, which returns early because that box is now unchecked.
	/// </summary>
	private void OffSaldo_CheckedChanged(object sender, EventArgs e)
	{
		if (!this.offPosSaldo.Checked)
			return;
		this.offNegSaldo.Checked = false;
	}
	/// <summary>
	/// Mirror of OffSaldo_CheckedChanged for the negative-balance box; together they allow at most
	/// one of the two filters.
	/// </summary>
	private void OffNegSaldo_CheckedChanged(object sender, EventArgs e)
	{
		if (!this.offNegSaldo.Checked)
			return;
		this.offPosSaldo.Checked = false;
	}

	/// <summary>
	/// Disposes the designer container, which also holds m_stichtag because it was created with
	/// this.components.
	/// </summary>
	protected override void Dispose(bool disposing)
	{
		if (disposing && this.components != null)
			this.components.Dispose();
		base.Dispose(disposing);
	}

	/// <summary>
	/// Designer layout. The checkbox label texts set here are replaced at load, and the only event
	/// wiring for the dialog's behaviour is the handlers attached in this method.
	/// </summary>
	private void InitializeComponent()
	{
		this.components = new Container();
		this.groupBox1 = new GroupBox();
		this.label1 = new Label();
		this.konten = new TextBox();
		this.kredCheck = new CheckBox();
		this.debCheck = new CheckBox();
		this.radioButton2 = new RadioButton();
		this.alleKonten = new RadioButton();
		this.groupBox2 = new GroupBox();
		this.m_stichtag = new DatumTextBox(this.components);
		this.m_vornach = new ComboBox();
		this.groupBox3 = new GroupBox();
		this.offNegSaldo = new CheckBox();
		this.offPosSaldo = new CheckBox();
		this.faelligePos = new CheckBox();
		this.button1 = new Button();
		this.cancelButton = new Button();
		this.groupBox4 = new GroupBox();
		this.sortDate = new CheckBox();
		this.sortAlph = new CheckBox();
		this.ggkAusgeben = new CheckBox();
		this.groupBox1.SuspendLayout();
		this.groupBox2.SuspendLayout();
		this.groupBox3.SuspendLayout();
		this.groupBox4.SuspendLayout();
		this.SuspendLayout();
		this.groupBox1.Controls.Add(this.label1);
		this.groupBox1.Controls.Add(this.konten);
		this.groupBox1.Controls.Add(this.kredCheck);
		this.groupBox1.Controls.Add(this.debCheck);
		this.groupBox1.Controls.Add(this.radioButton2);
		this.groupBox1.Controls.Add(this.alleKonten);
		this.groupBox1.Location = new Point(13, 13);
		this.groupBox1.Name = "groupBox1";
		this.groupBox1.Size = new Size(210, 164);
		this.groupBox1.TabIndex = 0;
		this.groupBox1.TabStop = false;
		this.groupBox1.Text = "Kontenbereich";
		this.label1.AutoSize = true;
		this.label1.Location = new Point(6, 113);
		this.label1.Name = "label1";
		this.label1.Size = new Size(154, 39);
		this.label1.TabIndex = 5;
		this.label1.Text = "Kontenbereiche müssen durch \r\nBindestrich getrennt werden,\r\nwie z. B.: 10000-59999";
		this.konten.Location = new Point(79, 90);
		this.konten.Name = "konten";
		this.konten.Size = new Size(100, 20);
		this.konten.TabIndex = 4;
		this.kredCheck.AutoSize = true;
		this.kredCheck.Location = new Point(28, 67);
		this.kredCheck.Name = "kredCheck";
		this.kredCheck.Size = new Size(152, 17);
		this.kredCheck.TabIndex = 3;
		this.kredCheck.Text = "Kreditoren (70000 - 99999)";
		this.kredCheck.UseVisualStyleBackColor = true;
		this.debCheck.AutoSize = true;
		this.debCheck.Location = new Point(28, 44);
		this.debCheck.Name = "debCheck";
		this.debCheck.Size = new Size(150, 17);
		this.debCheck.TabIndex = 2;
		this.debCheck.Text = "Debitoren (10000 - 69999)";
		this.debCheck.UseVisualStyleBackColor = true;
		this.radioButton2.AutoSize = true;
		this.radioButton2.Location = new Point(7, 90);
		this.radioButton2.Name = "radioButton2";
		this.radioButton2.Size = new Size(65, 17);
		this.radioButton2.TabIndex = 1;
		this.radioButton2.TabStop = true;
		this.radioButton2.Text = "Konten: ";
		this.radioButton2.UseVisualStyleBackColor = true;
		this.radioButton2.CheckedChanged += new EventHandler(this.RadioButton2_CheckedChanged);
		this.alleKonten.AutoSize = true;
		this.alleKonten.Location = new Point(7, 20);
		this.alleKonten.Name = "alleKonten";
		this.alleKonten.Size = new Size(42, 17);
		this.alleKonten.TabIndex = 0;
		this.alleKonten.TabStop = true;
		this.alleKonten.Text = "Alle";
		this.alleKonten.UseVisualStyleBackColor = true;
		this.groupBox2.Controls.Add(this.m_stichtag);
		this.groupBox2.Controls.Add(this.m_vornach);
		this.groupBox2.Location = new Point(13, 184);
		this.groupBox2.Name = "groupBox2";
		this.groupBox2.Size = new Size(210, 50);
		this.groupBox2.TabIndex = 1;
		this.groupBox2.TabStop = false;
		this.groupBox2.Text = "Zeitraum";
		this.m_stichtag.Date = new LocalDate?();
		this.m_stichtag.DateStyle = DatumTextBox.DateType.Datum;
		this.m_stichtag.Location = new Point(66, 20);
		this.m_stichtag.MaxLength = 11;
		this.m_stichtag.Name = "m_stichtag";
		this.m_stichtag.ReadOnly = true;
		this.m_stichtag.RightToLeft = RightToLeft.Yes;
		this.m_stichtag.Size = new Size(100, 20);
		this.m_stichtag.TabIndex = 1;
		this.m_vornach.DropDownStyle = ComboBoxStyle.DropDownList;
		this.m_vornach.FormattingEnabled = true;
		this.m_vornach.Items.AddRange(new object[]
		{
			"alle",
			"vor",
			"nach"
		});
		this.m_vornach.Location = new Point(7, 20);
		this.m_vornach.Name = "m_vornach";
		this.m_vornach.Size = new Size(53, 21);
		this.m_vornach.TabIndex = 0;
		this.m_vornach.SelectedIndexChanged += new EventHandler(this.ComboBox1_SelectedIndexChanged);
		this.groupBox3.Controls.Add(this.offNegSaldo);
		this.groupBox3.Controls.Add(this.offPosSaldo);
		this.groupBox3.Controls.Add(this.faelligePos);
		this.groupBox3.Location = new Point(13, 241);
		this.groupBox3.Name = "groupBox3";
		this.groupBox3.Size = new Size(210, 89);
		this.groupBox3.TabIndex = 2;
		this.groupBox3.TabStop = false;
		this.groupBox3.Text = "Optionen";
		this.offNegSaldo.AutoSize = true;
		this.offNegSaldo.Location = new Point(6, 65);
		this.offNegSaldo.Name = "offNegSaldo";
		this.offNegSaldo.Size = new Size(191, 17);
		this.offNegSaldo.TabIndex = 5;
		this.offNegSaldo.Text = "Nur Konten mit offenem neg. Saldo";
		this.offNegSaldo.UseVisualStyleBackColor = true;
		this.offNegSaldo.CheckedChanged += new EventHandler(this.OffNegSaldo_CheckedChanged);
		this.offPosSaldo.AutoSize = true;
		this.offPosSaldo.Location = new Point(6, 42);
		this.offPosSaldo.Name = "offPosSaldo";
		this.offPosSaldo.Size = new Size(190, 17);
		this.offPosSaldo.TabIndex = 4;
		this.offPosSaldo.Text = "Nur Konten mit offenem pos. Saldo";
		this.offPosSaldo.UseVisualStyleBackColor = true;
		this.offPosSaldo.CheckedChanged += new EventHandler(this.OffSaldo_CheckedChanged);
		this.faelligePos.AutoSize = true;
		this.faelligePos.Location = new Point(6, 19);
		this.faelligePos.Name = "faelligePos";
		this.faelligePos.Size = new Size(109, 17);
		this.faelligePos.TabIndex = 1;
		this.faelligePos.Text = "Nur fällige Posten";
		this.faelligePos.UseVisualStyleBackColor = true;
		this.button1.Location = new Point(98, 455);
		this.button1.Name = "button1";
		this.button1.Size = new Size(75, 23);
		this.button1.TabIndex = 3;
		this.button1.Text = "Word";
		this.button1.UseVisualStyleBackColor = true;
		this.button1.Click += new EventHandler(this.Button1_Click);
		this.cancelButton.Location = new Point(191, 455);
		this.cancelButton.Name = "cancelButton";
		this.cancelButton.Size = new Size(75, 23);
		this.cancelButton.TabIndex = 4;
		this.cancelButton.Text = "Zurück";
		this.cancelButton.UseVisualStyleBackColor = true;
		this.cancelButton.Click += new EventHandler(this.CancelButton_Click);
		this.groupBox4.Controls.Add(this.sortDate);
		this.groupBox4.Controls.Add(this.sortAlph);
		this.groupBox4.Controls.Add(this.ggkAusgeben);
		this.groupBox4.Location = new Point(13, 336);
		this.groupBox4.Name = "groupBox4";
		this.groupBox4.Size = new Size(210, 100);
		this.groupBox4.TabIndex = 5;
		this.groupBox4.TabStop = false;
		this.groupBox4.Text = "Ausgabeoptionen";
		this.sortDate.AutoSize = true;
		this.sortDate.Location = new Point(6, 65);
		this.sortDate.Name = "sortDate";
		this.sortDate.Size = new Size(129, 17);
		this.sortDate.TabIndex = 10;
		this.sortDate.Text = "Sortieren nach Datum";
		this.sortDate.UseVisualStyleBackColor = true;
		this.sortAlph.AutoSize = true;
		this.sortAlph.Location = new Point(6, 42);
		this.sortAlph.Name = "sortAlph";
		this.sortAlph.Size = new Size(150, 17);
		this.sortAlph.TabIndex = 9;
		this.sortAlph.Text = "Konten alphabet. sortieren";
		this.sortAlph.UseVisualStyleBackColor = true;
		this.ggkAusgeben.AutoSize = true;
		this.ggkAusgeben.Location = new Point(6, 19);
		this.ggkAusgeben.Name = "ggkAusgeben";
		this.ggkAusgeben.Size = new Size(135, 17);
		this.ggkAusgeben.TabIndex = 8;
		this.ggkAusgeben.Text = "Gegenkonto ausgeben";
		this.ggkAusgeben.UseVisualStyleBackColor = true;
		this.AutoScaleDimensions = new SizeF(6f, 13f);
		this.AutoScaleMode = AutoScaleMode.Font;
		this.ClientSize = new Size(284, 504);
		this.Controls.Add(this.groupBox4);
		this.Controls.Add(this.cancelButton);
		this.Controls.Add(this.button1);
		this.Controls.Add(this.groupBox3);
		this.Controls.Add(this.groupBox2);
		this.Controls.Add(this.groupBox1);
		this.FormBorderStyle = FormBorderStyle.FixedSingle;
		this.MaximizeBox = false;
		this.MinimizeBox = false;
		this.Name = nameof(OposPrintDlg);
		this.ShowIcon = false;
		this.ShowInTaskbar = false;
		this.StartPosition = FormStartPosition.CenterParent;
		this.Text = "Offene Posten drucken";
		this.FormClosing += new FormClosingEventHandler(this.OposPrintDlg_FormClosing);
		this.Load += new EventHandler(this.OposPrintDlg_Load);
		this.groupBox1.ResumeLayout(false);
		this.groupBox1.PerformLayout();
		this.groupBox2.ResumeLayout(false);
		this.groupBox2.PerformLayout();
		this.groupBox3.ResumeLayout(false);
		this.groupBox3.PerformLayout();
		this.groupBox4.ResumeLayout(false);
		this.groupBox4.PerformLayout();
		this.ResumeLayout(false);
	}
}
