using BaseForms.Services;
using Utilities.Results;
namespace BaseForms;

/// <summary>
/// Asks whether an account that does not exist yet is to be created, and under which name. Init
/// data: suggested name, capitals mode of the client (above 0: names in capitals) and account
/// number; returns the entered name.
/// </summary>
public class SetKtoTextDlg : MyForm, IFormInitWithReturnValue<(string text, int capitalsMode, long ktoNr), string>
{
    private Label frageLabel = null!;
    private TextBox ktoText = null!;
    private Button okButton = null!;
    private Button cancelButton = null!;

    public SetKtoTextDlg()
    {
        InitializeComponent();
    }

    /// <summary>
    /// The callback IKontenService.GetOrCreateKonto and IBuchungValidationService take: (suggested
    /// name, capitals mode, account number) to the name to create the account with, or a failure
    /// when the user cancels.
    /// </summary>
    public static Func<string, int, long, Task<Result<string>>> AddKtoFunc(IFormOpener formOpener)
    {
        return (text, capitalsMode, ktoNr) =>
        {
            Result<string> Frage()
            {
                var res = formOpener.ShowModalFormWithReturnValue<SetKtoTextDlg, (string, int, long), string>((text, capitalsMode, ktoNr));
                return res.DialogResult == DialogResult.OK
                    ? Result.Ok(res.Data)
                    : Result<string>.Fail($"Das Konto {ktoNr} wurde nicht angelegt.");
            }

            // The services call this after ConfigureAwait(false), so it may come on a worker
            // thread; the dialog is shown on the thread of the open forms.
            var owner = Application.OpenForms.Count > 0 ? Application.OpenForms[0] : null;
            return Task.FromResult(owner is { InvokeRequired: true } ? (Result<string>)owner.Invoke(new Func<Result<string>>(Frage)) : Frage());
        };
    }

    public CustomDialogResult<string> InitAndShowForm((string text, int capitalsMode, long ktoNr) arg)
    {
        frageLabel.Text = $"Das Konto {arg.ktoNr} existiert nicht. Soll es mit diesem Namen angelegt werden?";
        var grossbuchstaben = arg.capitalsMode > 0;
        if (grossbuchstaben)
        {
            ktoText.CharacterCasing = CharacterCasing.Upper;
        }

        ktoText.Text = arg.text;
        var dialogResult = ShowDialog();
        return new(dialogResult, grossbuchstaben ? ktoText.Text.ToUpper() : ktoText.Text);
    }

    private void InitializeComponent()
    {
        frageLabel = new Label();
        ktoText = new TextBox();
        okButton = new Button();
        cancelButton = new Button();
        SuspendLayout();
        // 
        // frageLabel
        // 
        frageLabel.Location = new Point(12, 12);
        frageLabel.Name = "frageLabel";
        frageLabel.Size = new Size(360, 32);
        frageLabel.TabIndex = 0;
        // 
        // ktoText
        // 
        ktoText.Location = new Point(12, 50);
        ktoText.Name = "ktoText";
        ktoText.Size = new Size(360, 20);
        ktoText.TabIndex = 1;
        // 
        // okButton
        // 
        okButton.DialogResult = DialogResult.OK;
        okButton.Location = new Point(216, 84);
        okButton.Name = "okButton";
        okButton.Size = new Size(75, 23);
        okButton.TabIndex = 2;
        okButton.Text = "Anlegen";
        okButton.UseVisualStyleBackColor = true;
        // 
        // cancelButton
        // 
        cancelButton.DialogResult = DialogResult.Cancel;
        cancelButton.Location = new Point(297, 84);
        cancelButton.Name = "cancelButton";
        cancelButton.Size = new Size(75, 23);
        cancelButton.TabIndex = 3;
        cancelButton.Text = "Abbrechen";
        cancelButton.UseVisualStyleBackColor = true;
        // 
        // SetKtoTextDlg
        // 
        AcceptButton = okButton;
        CancelButton = cancelButton;
        ClientSize = new Size(384, 119);
        Controls.Add(cancelButton);
        Controls.Add(okButton);
        Controls.Add(ktoText);
        Controls.Add(frageLabel);
        FormBorderStyle = FormBorderStyle.FixedDialog;
        MaximizeBox = false;
        MinimizeBox = false;
        Name = "SetKtoTextDlg";
        ShowInTaskbar = false;
        StartPosition = FormStartPosition.CenterParent;
        Text = "Konto anlegen";
        ResumeLayout(false);
        PerformLayout();
    }
}
