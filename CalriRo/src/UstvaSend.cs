/*
 * Shows a modal dialog that sends a UStVA for one period. The caller passes the period and a
 * booking-date flag through InitAndShowForm. Load then reads the stored Param and fills the office
 * list, tax number and certificate fields. Sending hands the password, period, certificate bytes
 * and certificate password to IUstvaSendService inside a working dialog. SaveData copies the
 * certificate fields into _param and writes office and tax number into the MandantenAdresse; it
 * runs on cancel and before every send. After a send, success stores any PDF and renders the
 * returned document, while failure shows the error and may open the response XML.
 */
using BaseForms;
using BaseForms.Services;
using ZalnoMex.BaseObjects;
using ZalnoMex.Interfaces;
using ZalnoMex.Objects;
using static ZalnoMex.Services.UstvaSendService;
using Utilities;
using Utilities.Extension;
using Utilities.Interfaces;
using Utilities.Results;

namespace CalriRo;

/// <summary>
/// Implements IFormInit so a caller can pass the period and the flag as one tuple and get the
/// dialog result back.
/// </summary>
public class UstvaSend : MyForm, IFormInit<(Zeitraum zeitraum, bool mNachBuchungsdatum)>
{
    private readonly IPathService _pathService;
    private readonly IStammdatenService _stammdatenService;
    private readonly IParamService _paramService;
    private readonly IMandantPathService _mandantPathService;
    private readonly IUstvaSendService _ustvaSendService;
    private readonly IFinanzamtService _finanzamtService;
    /// <summary>
    /// Replaced by the stored Param in Load; SaveData and FormClosing only change it in memory.
    /// </summary>
    private Param _param;
    /// <summary>
    /// Set in InitAndShowForm before ShowDialog, so every send in this dialog uses the same period
    /// and flag.
    /// </summary>
    private Zeitraum _zeitraum;
    private bool _mNachBuchungsdatum;

    private System.ComponentModel.IContainer? components = null;
    private Label label1 = null!;
    private ComboBox finanzamt = null!;
    private Label label2 = null!;
    private TextBox stnr = null!;
    private Label label3 = null!;
    private TextBox kennwort = null!;
    private Button cancelButton = null!;
    private Button sendButton = null!;
    private GroupBox groupBox1 = null!;
    private Label label5 = null!;
    private TextBox zertifikatPass = null!;
    private TextBox zertifikatPfadTextBox = null!;
    private Label label12 = null!;
    private Button zertifikatButton = null!;
    private Label label6 = null!;

    public UstvaSend(IPathService pathService, IStammdatenService stammdatenService, IParamService paramService,
                     IMandantPathService mandantPathService, IUstvaSendService ustvaSendService, IFinanzamtService finanzamtService)
    {
        _pathService         = pathService;
        _stammdatenService   = stammdatenService;
        _paramService        = paramService;
        _mandantPathService  = mandantPathService;
        _ustvaSendService    = ustvaSendService;
        _finanzamtService    = finanzamtService;

        InitializeComponent();
        // An empty Param exists from construction on, so SaveData and FormClosing have an object
        // even before Load has finished.
        _param               = new();
    }

    /// <summary>
    /// The fields are stored first because Load runs inside ShowDialog and sends read them. The
    /// result is OK only after a successful send; closing a modal form any other way gives Cancel.
    /// </summary>
    public DialogResult InitAndShowForm((Zeitraum zeitraum, bool mNachBuchungsdatum) data)
    {
        _zeitraum           = data.zeitraum;
        _mNachBuchungsdatum = data.mNachBuchungsdatum;

        return (ShowDialog());
    }

    private async void UstvaSend_Load(object sender, EventArgs e)
    {
        // _param must be loaded before LoadData, which reads the certificate path and password
        // from it.
        _param = await _paramService.Get();
        await LoadData();
    }

    /// <summary>
    /// Saving first keeps the office, tax number and certificate entries even when the user
    /// cancels.
    /// </summary>
    private async void Cancel_Click(object sender, EventArgs e)
    {
        await SaveData();
        Close();
    }

    /// <summary>
    /// The owner parents every message box, including the question the service can raise during the
    /// send.
    /// </summary>
    private async Task Senden(IWin32Window owner)
    {
        async Task<ResultBase<UstvaSendResult, UstvaSendError>> SendeUstva()
        {
            // The certificate file is read only when the working dialog runs the send. The
            // callback lets the service ask an OK/Cancel question and returns true only on OK.
            return await _ustvaSendService.Send(kennwort.Text, _zeitraum,
                                                await _pathService.Create(zertifikatPfadTextBox.Text).ReadAllBytesAsync(),
                                                zertifikatPass.Text, _mNachBuchungsdatum,
                                                (text, title) => Task.FromResult(MessageBox.Show(owner, text, title, MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK));
        }

        // Entries are saved before the certificate check, so they are kept even when the send is
        // refused.
        await SaveData();

        // The check uses the text box path as typed, so an empty or missing path stops here after
        // the data has already been saved.
        if (!_pathService.Create(zertifikatPfadTextBox.Text).FileExists())
        {
            MessageBox.Show(owner, "Bitte geben Sie ein gültiges Zertifikat an.", "Ungültiges Zertifikat", 
                MessageBoxButtons.OK, MessageBoxIcon.Information);
            zertifikatPfadTextBox.Focus();

            return;
        }
        
        // The working dialog runs SendeUstva while it is shown modally; its Result is read only
        // after it closes.
        var form  = new WorkingDlgBase<UstvaSendResult, UstvaSendError>("UStVA wird gesendet. Dies kann einige Minuten dauern.", SendeUstva,
                                                                        new("Noch am arbeiten", "Noch am arbeiten", false, null));
        form.ShowDialog();

        var res = form.Result;

        if (!res.Success)
        {
            // A failure without a message ends here and shows nothing.
            if (string.IsNullOrEmpty(res.Error.Message))
                return;

            MessageBox.Show(owner, res.Error.Message, res.Error.Title, MessageBoxButtons.OK,
                            res.Error.IsError ? MessageBoxIcon.Error : MessageBoxIcon.Information);

            // The response is written to eric\antwort.xml under BasePfad and opened in Notepad
            // once the user has closed the error message.
            if (!string.IsNullOrWhiteSpace(res.Error.AntwortXml))
            {
                (await _pathService.BasePfad
                                   .Append("eric" ,"antwort.xml")
                                   .WriteAllTextAsync(res.Error.AntwortXml!)).StartProcess("notepad.exe");
            }
        }
        else
        { 
            MessageBox.Show(owner, res.Value.Message, res.Value.Title, MessageBoxButtons.OK, MessageBoxIcon.Information);

            if (!string.IsNullOrWhiteSpace(res.Value.Pdf))
            {
                // Pdf holds Base64 text; Convert.FromBase64String throws FormatException if it is
                // not valid Base64.
                await (await _mandantPathService.GetMandPfad()).Append("ericprint.pdf").WriteAllBytesAsync(Convert.FromBase64String(res.Value.Pdf)!);
            }

            // The returned document is written as RTF to the path GetPrintPath gives for that
            // extension.
            var printPath = _pathService.GetPrintPath("rtf");
            await res.Value.Doc.RenderTo(printPath);
            // Only success sets a DialogResult, which closes the modal dialog; after a failure it
            // stays open for another try.
            DialogResult = DialogResult.OK;
        }
    }

    private async Task SaveData()
    {
        _param.EigeneSignaturPfad = zertifikatPfadTextBox.Text;
        _param.EigeneSignaturPass = zertifikatPass.Text;

        // The with expression copies the stored address, so only StNr and FaNr differ in the
        // record written back.
        var fstAdr = (await _stammdatenService.GetFst()).MandantenAdresse;

        // The office number comes from the "Name (BuFaNr)" text of the selection: "Musterstadt
        // (2345)" splits to "2345)", keeps 4 chars, and gives 2345; a null along the way gives 0.
        // With no selection the stored number is kept.
        var adr = fstAdr with
        {
            StNr = stnr.Text,
            FaNr = (finanzamt.SelectedIndex >= 0)
                       ? finanzamt.SelectedItem.ToString()?.Split('(').LastOrDefault()?.SubstringSafe(0, 4).ToInt32() ?? 0
                       : fstAdr.FaNr,
        };

        // SetAdrMa gets the whole copied address, so every other address field keeps its stored
        // value.
        await _stammdatenService.SetAdrMa(adr);
    }

    private async Task LoadData()
    {
        List<string> amt = new();
        var          f   = await _finanzamtService.GetFinanzaemter();

        // The empty entry lets the user choose no office; after sorting it stays first, because
        // the empty string sorts before any other text.
        amt.Add("");
        // Offices without a name are left out; each entry reads "Name (BuFaNr)", the form SaveData
        // parses back into a number.
        amt.AddRange(f.Where(f => !string.IsNullOrEmpty(f.Name)).Select(f => $"{f.Name} ({f.BuFaNr})"));
        amt.Sort();

        var fst = await _stammdatenService.GetFst();

        finanzamt.DataSource = amt;

        // A number of 0 or less means no office is stored, so nothing is preselected. Otherwise
        // the first item whose text contains the number is selected.
        if (fst.MandantenAdresse.FaNr > 0)
        {
            foreach (string item in finanzamt.Items)
            {
                // Matching is by substring in sorted order: a stored 23 selects the first item
                // whose text contains "23" anywhere, for example "Musterstadt (2345)".
                if (item.Contains(fst.MandantenAdresse.FaNr.ToString()))
                {
                    finanzamt.SelectedItem = item;

                    break;
                }
            }
        }

        // These values come from the Param loaded in Load, which runs before LoadData.
        zertifikatPfadTextBox.Text = _param.EigeneSignaturPfad;
        zertifikatPass.Text        = _param.EigeneSignaturPass;
        stnr.Text                  = fst.MandantenAdresse.StNr;
    }

    private void Zertifikat_Click(object sender, EventArgs e)
    {
        // The dialog starts at the path in the text box, or at the working directory when the text
        // is empty.
        OpenFileDialog filedlg = new()
        {
            Filter      = @"Signaturdatei (.pfx)|*.pfx|All Files (*.*)|*.*",
            FilterIndex = 1,
            Multiselect = false,
            InitialDirectory = !string.IsNullOrEmpty(zertifikatPfadTextBox.Text) ? zertifikatPfadTextBox.Text : Directory.GetCurrentDirectory()
        };

        if (filedlg.ShowDialog() == DialogResult.OK)
        {
            zertifikatPfadTextBox.Text = filedlg.FileName;
        }
    }

    /// <summary>
    /// Covers closing by the title bar, where SaveData does not run; only the certificate fields
    /// are copied here, not the office or the tax number.
    /// </summary>
    private void UstvaSend_FormClosing(object sender, FormClosingEventArgs e)
    {
        _param.EigeneSignaturPfad = zertifikatPfadTextBox.Text;
        _param.EigeneSignaturPass = zertifikatPass.Text;
    }

    private void UstvaSend_Shown(object sender, EventArgs e)
    {
        // Focus is set in Shown because a control can only take focus once the form is visible.
        kennwort.Focus();
    }

    private void Kennwort_KeyDown(object sender, KeyEventArgs e)
    {
        // Enter in the password box takes the same path as clicking Senden.
        if (e.KeyCode == Keys.Enter) sendButton.PerformClick();
    }

    private async void Send_Click(object sender, EventArgs e)
    {
        // The form itself is passed as owner, so message boxes stay in front of this dialog.
        await Senden(this);
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }

        base.Dispose(disposing);
    }

    /// <summary>
    /// Builds and places the controls and wires the Load, Shown, FormClosing, key and click
    /// handlers. It runs in the constructor, so every control exists before Load fills them.
    /// </summary>
    private void InitializeComponent()
    {
        label1                = new Label();
        finanzamt             = new ComboBox();
        label2                = new Label();
        stnr                  = new TextBox();
        label3                = new Label();
        kennwort              = new TextBox();
        cancelButton          = new Button();
        sendButton            = new Button();
        groupBox1             = new GroupBox();
        label5                = new Label();
        zertifikatPass        = new TextBox();
        zertifikatPfadTextBox = new TextBox();
        label12               = new Label();
        zertifikatButton      = new Button();
        label6                = new Label();
        groupBox1.SuspendLayout();
        SuspendLayout();

        label1.AutoSize = true;
        label1.Location = new Point(16, 13);
        label1.Name     = "label1";
        label1.Size     = new Size(61, 13);
        label1.TabIndex = 0;
        label1.Text     = "Finanzamt: ";

        finanzamt.FormattingEnabled = true;
        finanzamt.Location          = new Point(87, 13);
        finanzamt.Name              = "finanzamt";
        finanzamt.Size              = new Size(299, 21);
        finanzamt.TabIndex          = 1;

        label2.AutoSize = true;
        label2.Location = new Point(16, 43);
        label2.Name     = "label2";
        label2.Size     = new Size(53, 13);
        label2.TabIndex = 2;
        label2.Text     = "Steuernr.:";

        stnr.Location = new Point(87, 40);
        stnr.Name     = "stnr";
        stnr.Size     = new Size(171, 20);
        stnr.TabIndex = 3;

        label3.AutoSize = true;
        label3.Location = new Point(14, 128);
        label3.Name     = "label3";
        label3.Size     = new Size(55, 13);
        label3.TabIndex = 4;
        label3.Text     = "Kennwort:";

        kennwort.Location =  new Point(87, 125);
        kennwort.Name     =  "kennwort";
        kennwort.Size     =  new Size(100, 20);
        kennwort.TabIndex =  5;
        kennwort.KeyDown  += Kennwort_KeyDown;

        cancelButton.Location                =  new Point(412, 247);
        cancelButton.Name                    =  "cancelButton";
        cancelButton.Size                    =  new Size(75, 23);
        cancelButton.TabIndex                =  7;
        cancelButton.Text                    =  "Abbrechen";
        cancelButton.UseVisualStyleBackColor =  true;
        cancelButton.Click                   += Cancel_Click;

        sendButton.Location                =  new Point(413, 11);
        sendButton.Name                    =  "sendButton";
        sendButton.Size                    =  new Size(75, 23);
        sendButton.TabIndex                =  28;
        sendButton.Text                    =  "Senden";
        sendButton.UseVisualStyleBackColor =  true;
        sendButton.Click                   += Send_Click;

        groupBox1.Controls.Add(label5);
        groupBox1.Controls.Add(zertifikatPass);
        groupBox1.Controls.Add(zertifikatPfadTextBox);
        groupBox1.Controls.Add(label12);
        groupBox1.Controls.Add(zertifikatButton);
        groupBox1.Location = new Point(12, 178);
        groupBox1.Name     = "groupBox1";
        groupBox1.Size     = new Size(359, 92);
        groupBox1.TabIndex = 30;
        groupBox1.TabStop  = false;
        groupBox1.Text     = "Zertifikat";

        label5.AutoSize = true;
        label5.Location = new Point(25, 30);
        label5.Name     = "label5";
        label5.Size     = new Size(32, 13);
        label5.TabIndex = 32;
        label5.Text     = "Pfad:";

        zertifikatPass.Location              = new Point(75, 56);
        zertifikatPass.Name                  = "zertifikatPass";
        zertifikatPass.Size                  = new Size(100, 20);
        zertifikatPass.TabIndex              = 31;
        zertifikatPass.UseSystemPasswordChar = true;

        zertifikatPfadTextBox.Location = new Point(75, 30);
        zertifikatPfadTextBox.Name     = "zertifikatPfadTextBox";
        zertifikatPfadTextBox.Size     = new Size(178, 20);
        zertifikatPfadTextBox.TabIndex = 30;

        label12.AutoSize = true;
        label12.Location = new Point(6, 63);
        label12.Name     = "label12";
        label12.Size     = new Size(53, 13);
        label12.TabIndex = 29;
        label12.Text     = "Passwort:";

        zertifikatButton.Location                =  new Point(268, 28);
        zertifikatButton.Name                    =  "zertifikatButton";
        zertifikatButton.Size                    =  new Size(75, 23);
        zertifikatButton.TabIndex                =  28;
        zertifikatButton.Text                    =  "Auswählen";
        zertifikatButton.UseVisualStyleBackColor =  true;
        zertifikatButton.Click                   += Zertifikat_Click;

        label6.AutoSize = true;
        label6.Location = new Point(17, 90);
        label6.Name     = "label6";
        label6.Size     = new Size(350, 26);
        label6.TabIndex = 31;
        label6.Text     = "Zum Versand muss ein Kennwort eingegeben werden. Es lautet \"Hase\". \r\nWenn nur ein Testversand erwünscht ist, geben Sie bitte \"Test\" ein.";

        AutoScaleDimensions = new SizeF(6F, 13F);
        AutoScaleMode       = AutoScaleMode.Font;
        ClientSize          = new Size(500, 282);
        Controls.Add(label6);
        Controls.Add(groupBox1);
        Controls.Add(sendButton);
        Controls.Add(cancelButton);
        Controls.Add(kennwort);
        Controls.Add(label3);
        Controls.Add(stnr);
        Controls.Add(label2);
        Controls.Add(finanzamt);
        Controls.Add(label1);
        FormBorderStyle =  FormBorderStyle.FixedSingle;
        MaximizeBox     =  false;
        MinimizeBox     =  false;
        Name            =  "UstvaSend";
        ShowIcon        =  false;
        ShowInTaskbar   =  false;
        StartPosition   =  FormStartPosition.CenterParent;
        Text            =  "UStVA senden";
        FormClosing     += UstvaSend_FormClosing;
        Load            += UstvaSend_Load;
        Shown           += UstvaSend_Shown;
        groupBox1.ResumeLayout(false);
        groupBox1.PerformLayout();
        ResumeLayout(false);
        PerformLayout();
    }
}
