/*
 * Offers two radio choices for printing the chart of accounts. On Load it reads the stored choice
 * from the parameter service, and on FormClosing it writes the choice back. OK asks the print
 * service for a document, renders it to "KtoPlan.pdf" under the path from GetMandPfad and then
 * closes the form.
 */
#nullable enable

using Utilities.Extension;
using ZalnoMex.Auswertung.Print;
using ZalnoMex.Interfaces;
using Serilog;
using BaseForms;
using Utilities.Interfaces;

namespace CalriRo;

/// <summary>
/// Prints the chart of accounts, either text only or with functions, and keeps that choice in the
/// stored parameters.
/// </summary>
public class KtoRahmenPrintDlg : MyForm
{
    private readonly PrintKontenDataService _printKontenrahmenService;
    private readonly IParamService _paramService;
    private readonly IMandantPathService _mandantPathService;

    private System.ComponentModel.IContainer? components = null;
    private RadioButton radioButton8 = null!;
    private RadioButton radioButton9 = null!;
    private Button button2 = null!;
    private Button button1 = null!;

    public KtoRahmenPrintDlg(
        PrintKontenDataService printKontenrahmenService,
        IParamService paramService,
        IMandantPathService mandantPathService)
    {
        InitializeComponent();
        _printKontenrahmenService = printKontenrahmenService;
        _paramService = paramService;
        _mandantPathService = mandantPathService;
    }

    private async void KtoRahmenPrintDlg_Load(object? sender, EventArgs e)
    {
        // The radio buttons are set only after the parameters have been read, so until then
        // neither is checked.
        await LoadData();
    }

    private async void Button1_Click(object? sender, EventArgs e)
    {
        // When neither radio button is checked, for instance after a stored value other than 0 or
        // 1, radioButton9.Checked is false and the text-only variant is printed.
        var result = await _printKontenrahmenService.Print(radioButton9.Checked, radioButton9.Checked, false);

        if (!result.Success)
        {
            MessageBox.Show(result.Error, "Fehler", MessageBoxButtons.OK, MessageBoxIcon.Error);
            // Returning here skips Close, so after a service failure the dialog stays open and the
            // user can try again.
            return;
        }

        try
        {
            var kontoPlan = result.Value;
            var path = await _mandantPathService.GetMandPfad();
            await kontoPlan.RenderTo(path.Append("KtoPlan.pdf"));
        }
        catch (Exception exc)
        {
            MessageBox.Show(exc.Message, "Fehler", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        // The dialog closes after a successful render and after a render error, but not when the
        // service reports failure.
        Close();
    }

    private async Task Save()
    {
        var p = await _paramService.Get();
        // The choice is stored as 0 for text only and 1 for with functions, and LoadData reads it
        // back the same way. Any other stored value leaves both radio buttons unchecked.
        p.KtoRahmen = radioButton8.Checked ? 0 : 1;
        // The whole parameter object is read and written back, and KtoRahmen is the only value
        // changed here.
        await _paramService.Set(p);
    }

    private async Task LoadData()
    {
        var p = await _paramService.Get();
        switch (p.KtoRahmen)
        {
            case 0:
                radioButton8.Checked = true;
                break;
            case 1:
                radioButton9.Checked = true;
                break;
        }
    }

    /// <summary>
    /// When the form is shown modally, setting DialogResult closes it, which raises FormClosing and
    /// so stores the choice.
    /// </summary>
    private void Button2_Click(object? sender, EventArgs e) => DialogResult = DialogResult.Cancel;

    /// <summary>
    /// This runs on every close, including cancel, so the current choice is stored even without
    /// printing.
    /// </summary>
    private async void KtoRahmenPrintDlg_FormClosing(object? sender, FormClosingEventArgs e)
    {
        // FormClosing does not wait for this async void handler, so closing continues while Save
        // is still writing the parameters.
        await Save();
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null) components.Dispose();
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        radioButton8 = new RadioButton();
        radioButton9 = new RadioButton();
        button2 = new Button();
        button1 = new Button();
        SuspendLayout();

        radioButton8.AutoSize = true;
        radioButton8.Location = new Point(24, 31);
        radioButton8.Name = "radioButton8";
        radioButton8.Size = new Size(96, 17);
        radioButton8.TabIndex = 9;
        radioButton8.TabStop = true;
        radioButton8.Text = "Nur Kontentext";
        radioButton8.UseVisualStyleBackColor = true;

        radioButton9.AutoSize = true;
        radioButton9.Location = new Point(24, 54);
        radioButton9.Name = "radioButton9";
        radioButton9.Size = new Size(95, 17);
        radioButton9.TabIndex = 10;
        radioButton9.TabStop = true;
        radioButton9.Text = "Mit Funktionen";
        radioButton9.UseVisualStyleBackColor = true;

        button2.Location = new Point(105, 101);
        button2.Name = "button2";
        button2.Size = new Size(75, 23);
        button2.TabIndex = 18;
        button2.Text = "Abbrechen";
        button2.UseVisualStyleBackColor = true;
        button2.Click += Button2_Click;

        button1.Location = new Point(24, 101);
        button1.Name = "button1";
        button1.Size = new Size(75, 23);
        button1.TabIndex = 17;
        button1.Text = "OK";
        button1.UseVisualStyleBackColor = true;
        button1.Click += Button1_Click;

        AutoScaleDimensions = new SizeF(6f, 13f);
        AutoScaleMode = AutoScaleMode.Font;
        ClientSize = new Size(196, 144);
        Controls.Add(button2);
        Controls.Add(button1);
        Controls.Add(radioButton8);
        Controls.Add(radioButton9);
        FormBorderStyle = FormBorderStyle.FixedSingle;
        MaximizeBox = false;
        MinimizeBox = false;
        Name = "KtoRahmenPrintDlg";
        ShowIcon = false;
        ShowInTaskbar = false;
        StartPosition = FormStartPosition.CenterParent;
        Text = "Kotenrahmen drucken";
        FormClosing += KtoRahmenPrintDlg_FormClosing;
        Load += KtoRahmenPrintDlg_Load;
        ResumeLayout(false);
        PerformLayout();
    }
}
