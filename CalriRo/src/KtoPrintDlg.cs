/*
 * Lets the user pick an account number range, either from three checkboxes for fixed ranges or as
 * typed "von-bis" text, and exports the accounts in that range. The three format buttons all go
 * through Print. Print reads the range from GetVonBis, gets both CSV lines and a document from the
 * print service, and writes one of them to a path from the path service. The checkbox handlers
 * keep the ticked ranges next to each other, and the radio handler leaves enabled only the input
 * that GetVonBis will read. InitAndShowForm chooses the mode before the modal dialog is shown.
 */
#nullable enable

using BaseForms;
using BaseForms.Services;
using ZalnoMex.Auswertung.Print;
using MigraDocCore.DocumentObjectModel;
using Serilog;
using Utilities.Extension;
using Utilities.Interfaces;

namespace CalriRo;

/// <summary>
/// Dialog that exports accounts in one number range as PDF, Word or CSV. It is opened through
/// InitAndShowForm with an account number, where 0 means no preset account.
/// </summary>
public class KtoPrintDlg : MyForm, IFormInit<long>
{
    private readonly IPathService _pathService;
    private readonly PrintKontenService _printKontenService;
    private readonly ILogger _logger;

    private System.ComponentModel.IContainer? components = null;
    private Button pdfButton = null!;
    private Button cancel = null!;
    private Button wordButton = null!;
    private GroupBox groupBox1 = null!;
    private Label label1 = null!;
    private RadioButton radioButton2 = null!;
    private CheckBox checkBox3 = null!;
    private CheckBox checkBox2 = null!;
    private CheckBox checkBox1 = null!;
    private RadioButton radioButton1 = null!;
    private TextBox textBox1 = null!;
    private ProgressBar progressBar1 = null!;
    private Label progressLabel = null!;
    private Label label2 = null!;
    private Button csvButton = null!;

    public KtoPrintDlg(IPathService pathService, PrintKontenService printKontenService, ILogger logger)
    {
        // InitializeComponent must run first: the controls are null until it creates them, and the
        // line setting checkBox1 below depends on that.
        InitializeComponent();
        _pathService = pathService;
        _printKontenService = printKontenService;
        _logger = logger;
        // General ledger is preselected so that the "all" mode already gives a range before the
        // user ticks anything.
        checkBox1.Checked = true;
    }

    /// <summary>
    /// A nonzero account switches to the typed range and prefills it as a one-account range, e.g.
    /// 1200 becomes "1200-1200". Zero selects the checkbox ranges instead.
    /// </summary>
    public DialogResult InitAndShowForm(long kto)
    {
        if (kto != 0)
        {
            // The enabled states are also set here directly because RadioButton1_CheckedChanged is
            // attached only to radioButton1 and runs only when that button's state actually
            // changes.
            radioButton2.Checked = true;
            checkBox1.Enabled = false;
            checkBox2.Enabled = false;
            checkBox3.Enabled = false;
            textBox1.Enabled = true;
            textBox1.Text = kto + "-" + kto;
        }
        else
        {
            radioButton1.Checked = true;
            textBox1.Enabled = false;
            checkBox1.Enabled = true;
            checkBox2.Enabled = true;
            checkBox3.Enabled = true;
        }

        return ShowDialog();
    }

    /// <summary>
    /// The PDF button. Print catches only InvalidOperationException, so any other exception escapes
    /// this async void handler.
    /// </summary>
    private async void Button1_Click(object sender, EventArgs e) => await Print("pdf");

    /// <summary>
    /// The Word button exports with the extension "rtf", which the path service turns into the
    /// target path.
    /// </summary>
    private async void Button4_Click(object sender, EventArgs e) => await Print("rtf");

    private async Task Print(string ext)
    {
        try
        {
            // This call sits inside the try block, so the finally block still runs if reading the
            // range throws.
            var (kto_von, kto_bis) = GetVonBis();

            // Buttons stay disabled while the export is awaited so that a second click cannot
            // start another one. The finally block re-enables them on every path.
            wordButton.Enabled = false;
            pdfButton.Enabled = false;
            csvButton.Enabled = false;
            
            // The service is called the same way for every format. ext only affects the path and
            // the branch below.
            var result = await _printKontenService.Print(kto_von, kto_bis);

            // The path is fetched before the success check, so it is also requested when the
            // service reports an error.
            var path = _pathService.GetPrintPath(ext);
            if (!result.Success)
            {
                MessageBox.Show(result.Error, "Fehler bei der Ausgabe", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else
            {
                // The service returns both the CSV lines and the document. The extension only
                // decides which one is written.
                var (csvLines, document) = result.Value;
                if (ext == "csv")
                {
                    await path.WriteAllLinesAsync(csvLines, null);
                    // Only the CSV branch opens the written file afterwards. The pdf and rtf
                    // branches only render.
                    path.StartProcess(null);
                }
                else
                {
                    // Here ext is "pdf" or "rtf", and the document is rendered to the path built
                    // from it.
                    await document.RenderTo(path);
                }
            }

            // Setting DialogResult closes the modal dialog, also after the error message shown
            // above.
            DialogResult = DialogResult.OK;
        }
        catch (InvalidOperationException invalidEx)
        {
            // The case is recognised by its message text, and only this case closes the dialog
            // with a notice. Every InvalidOperationException is logged.
            if (invalidEx.ToString().Contains("no page"))
            {
                MessageBox.Show("Es stehen keine Daten (Buchungen/Konten) für die Auswertung zur Verfügung.",
                    "Fehler");
                // Closing a modal dialog with Close ends ShowDialog with Cancel, unlike the OK
                // result on the normal path.
                Close();
            }

            // Any other InvalidOperationException leaves the dialog open without a message to the
            // user.
            _logger.Error(invalidEx, "");
        }
        finally
        {
            wordButton.Enabled = true;
            pdfButton.Enabled = true;
            csvButton.Enabled = true;
        }
    }

    private void Button3_Click(object sender, EventArgs e) => Close();

    private void CheckBox2_CheckedChanged(object sender, EventArgs e)
    {
        // The boxes stand for adjoining ranges 1-9999, 10000-69999 and 70000-99999, but only one
        // von/bis pair is sent. Ticking debtors fills the gap between the ledger and creditor
        // ranges, and unticking debtors drops creditors.
        if (!((CheckBox)sender).Checked && checkBox1.Checked && checkBox3.Checked) checkBox3.Checked = false;
    }

    private void CheckBox3_CheckedChanged(object sender, EventArgs e)
    {
        // Ticking creditors while ledger is ticked also ticks debtors. Ledger plus creditors
        // therefore ends with all three boxes ticked and gives 1-99999 in GetVonBis.
        if (((CheckBox)sender).Checked && checkBox1.Checked) checkBox2.Checked = true;
    }

    private void CheckBox1_CheckedChanged(object sender, EventArgs e)
    {
        // This mirrors CheckBox3_CheckedChanged from the ledger side, so the order of ticking does
        // not matter.
        if (((CheckBox)sender).Checked && checkBox3.Checked) checkBox2.Checked = true;
    }

    /// <summary>
    /// Ledger plus debtors gives 1-69999, and debtors alone gives 10000-69999. With nothing ticked
    /// the result is 0-0.
    /// </summary>
    private (long kto_von, long kto_bis) GetVonBis()
    {
        long von = 0, bis = 0;
        if (radioButton1.Checked)
        {
            // von comes from the lowest ticked box and bis from the highest. Because the handlers
            // keep the ticked boxes adjoining, this pair covers exactly the ticked ranges, e.g.
            // debtors plus creditors gives 10000-99999.
            if (checkBox1.Checked)
                von = 1;
            else if (checkBox2.Checked)
                von = 10_000;
            else if (checkBox3.Checked) von = 70_000;

            if (checkBox3.Checked)
                bis = 99_999;
            else if (checkBox2.Checked)
                bis = 69_999;
            else if (checkBox1.Checked) bis = 9_999;
        }
        else
        {
            var kontoBereich = textBox1.Text;
            // "10000-69999" splits at the first dash into 10000 and 69999. Text without a dash,
            // such as "1200", gives 1200-1200.
            if (kontoBereich.Contains('-'))
            {
                // Only the first dash splits the text, so "1-2-3" gives von from "1" and passes
                // "2-3" to ToInt64 for bis.
                von = kontoBereich.SubstringSafe(0, kontoBereich.IndexOf('-')).ToInt64();
                bis = kontoBereich.SubstringSafe(kontoBereich.IndexOf('-') + 1).ToInt64();
            }
            else
            {
                von = kontoBereich.ToInt64();
                bis = kontoBereich.ToInt64();
            }
        }

        return new ValueTuple<long, long>(von, bis);
    }

    /// <summary>
    /// Only the chosen input stays enabled, so that GetVonBis reads either the checkboxes or the
    /// text box.
    /// </summary>
    private void RadioButton1_CheckedChanged(object sender, EventArgs e)
    {
        if (radioButton1.Checked)
        {
            textBox1.Enabled = false;
            checkBox1.Enabled = true;
            checkBox2.Enabled = true;
            checkBox3.Enabled = true;
        }
        else
        {
            textBox1.Enabled = true;
            checkBox1.Enabled = false;
            checkBox2.Enabled = false;
            checkBox3.Enabled = false;
        }
    }

    /// <summary>
    /// The CSV button. It takes the same path through Print, but the CSV branch there writes the
    /// lines and opens the file.
    /// </summary>
    private async void CsvButton_Click(object sender, EventArgs e) => await Print("csv");

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null) components.Dispose();
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        pdfButton = new Button();
        cancel = new Button();
        wordButton = new Button();
        groupBox1 = new GroupBox();
        textBox1 = new TextBox();
        label1 = new Label();
        radioButton2 = new RadioButton();
        checkBox3 = new CheckBox();
        checkBox2 = new CheckBox();
        checkBox1 = new CheckBox();
        radioButton1 = new RadioButton();
        progressBar1 = new ProgressBar();
        progressLabel = new Label();
        label2 = new Label();
        csvButton = new Button();
        groupBox1.SuspendLayout();
        SuspendLayout();

        pdfButton.Location = new Point(228, 17);
        pdfButton.Name = "pdfButton";
        pdfButton.Size = new Size(75, 23);
        pdfButton.TabIndex = 0;
        pdfButton.Text = "PDF";
        pdfButton.UseVisualStyleBackColor = true;
        pdfButton.Click += Button1_Click;

        cancel.Location = new Point(228, 225);
        cancel.Name = "cancel";
        cancel.Size = new Size(75, 23);
        cancel.TabIndex = 2;
        cancel.Text = "Abbrechen";
        cancel.UseVisualStyleBackColor = true;
        cancel.Click += Button3_Click;

        wordButton.Location = new Point(228, 46);
        wordButton.Name = "wordButton";
        wordButton.Size = new Size(75, 23);
        wordButton.TabIndex = 1;
        wordButton.Text = "Word";
        wordButton.UseVisualStyleBackColor = true;
        wordButton.Click += Button4_Click;

        groupBox1.Controls.Add(textBox1);
        groupBox1.Controls.Add(label1);
        groupBox1.Controls.Add(radioButton2);
        groupBox1.Controls.Add(checkBox3);
        groupBox1.Controls.Add(checkBox2);
        groupBox1.Controls.Add(checkBox1);
        groupBox1.Controls.Add(radioButton1);
        groupBox1.Location = new Point(12, 12);
        groupBox1.Name = "groupBox1";
        groupBox1.Size = new Size(200, 190);
        groupBox1.TabIndex = 4;
        groupBox1.TabStop = false;
        groupBox1.Text = "Kontenbereich";

        textBox1.Location = new Point(76, 113);
        textBox1.Name = "textBox1";
        textBox1.Size = new Size(100, 20);
        textBox1.TabIndex = 15;

        label1.AutoSize = true;
        label1.Location = new Point(24, 137);
        label1.Name = "label1";
        label1.Size = new Size(122, 39);
        label1.TabIndex = 5;
        label1.Text = "Kontenbereich ist durch \r\nBindestrich zu trennen.\r\nZ.B.: 10000-69999";

        radioButton2.AutoSize = true;
        radioButton2.Location = new Point(7, 113);
        radioButton2.Name = "radioButton2";
        radioButton2.Size = new Size(62, 17);
        radioButton2.TabIndex = 14;
        radioButton2.TabStop = true;
        radioButton2.Text = "Konten:";
        radioButton2.UseVisualStyleBackColor = true;

        checkBox3.AutoSize = true;
        checkBox3.Location = new Point(24, 90);
        checkBox3.Name = "checkBox3";
        checkBox3.Size = new Size(146, 17);
        checkBox3.TabIndex = 13;
        checkBox3.Text = "Kreditoren (70000-99999)";
        checkBox3.UseVisualStyleBackColor = true;
        checkBox3.CheckedChanged += CheckBox3_CheckedChanged;

        checkBox2.AutoSize = true;
        checkBox2.Location = new Point(24, 67);
        checkBox2.Name = "checkBox2";
        checkBox2.Size = new Size(144, 17);
        checkBox2.TabIndex = 12;
        checkBox2.Text = "Debitoren (10000-69999)";
        checkBox2.UseVisualStyleBackColor = true;
        checkBox2.CheckedChanged += CheckBox2_CheckedChanged;

        checkBox1.AutoSize = true;
        checkBox1.Location = new Point(24, 44);
        checkBox1.Name = "checkBox1";
        checkBox1.Size = new Size(126, 17);
        checkBox1.TabIndex = 11;
        checkBox1.Text = "Sachkonten (1-9999)";
        checkBox1.UseVisualStyleBackColor = true;
        checkBox1.CheckedChanged += CheckBox1_CheckedChanged;

        radioButton1.AutoSize = true;
        radioButton1.Location = new Point(7, 20);
        radioButton1.Name = "radioButton1";
        radioButton1.Size = new Size(42, 17);
        radioButton1.TabIndex = 10;
        radioButton1.TabStop = true;
        radioButton1.Text = "Alle";
        radioButton1.UseVisualStyleBackColor = true;
        radioButton1.CheckedChanged += RadioButton1_CheckedChanged;

        progressBar1.Location = new Point(12, 225);
        progressBar1.Name = "progressBar1";
        progressBar1.Size = new Size(200, 23);
        progressBar1.TabIndex = 5;

        progressLabel.AutoSize = true;
        progressLabel.Location = new Point(74, 207);
        progressLabel.Name = "progressLabel";
        progressLabel.Size = new Size(24, 13);
        progressLabel.TabIndex = 6;
        progressLabel.Text = "0/0";

        label2.AutoSize = true;
        label2.Location = new Point(12, 207);
        label2.Name = "label2";
        label2.Size = new Size(56, 13);
        label2.TabIndex = 7;
        label2.Text = "Fortschritt:";

        csvButton.Location = new Point(228, 75);
        csvButton.Name = "csvButton";
        csvButton.Size = new Size(75, 23);
        csvButton.TabIndex = 8;
        csvButton.Text = "CSV";
        csvButton.UseVisualStyleBackColor = true;
        csvButton.Click += CsvButton_Click;

        AutoScaleDimensions = new SizeF(6f, 13f);
        AutoScaleMode = AutoScaleMode.Font;
        ClientSize = new Size(318, 256);
        Controls.Add(csvButton);
        Controls.Add(label2);
        Controls.Add(progressLabel);
        Controls.Add(progressBar1);
        Controls.Add(groupBox1);
        Controls.Add(wordButton);
        Controls.Add(cancel);
        Controls.Add(pdfButton);
        FormBorderStyle = FormBorderStyle.FixedSingle;
        MaximizeBox = false;
        MinimizeBox = false;
        Name = "KtoPrintDlg";
        ShowIcon = false;
        ShowInTaskbar = false;
        StartPosition = FormStartPosition.CenterParent;
        Text = "Konten drucken";
        groupBox1.ResumeLayout(false);
        groupBox1.PerformLayout();
        ResumeLayout(false);
        PerformLayout();
    }
}
