using Utilities.Results;
namespace BaseForms;

/// <summary>
/// Modal "working" dialog: runs the work when it is shown and closes when the work is done.
/// Result holds the result of the work, or the pending error if the dialog was closed (Esc) before
/// the work was done.
/// </summary>
public class WorkingDlgBase<TResult, TError> : MyForm
{
    private readonly Func<Task<ResultBase<TResult, TError>>> _work;

    private Label messageLabel = null!;
    private ProgressBar progressBar = null!;

    public WorkingDlgBase(string message, Func<Task<ResultBase<TResult, TError>>> work, TError pending)
    {
        InitializeComponent();
        messageLabel.Text = message;
        _work = work;
        Result = Utilities.Results.Result.Fail(pending);
    }

    public ResultBase<TResult, TError> Result { get; private set; }

    protected override async void OnShown(EventArgs e)
    {
        base.OnShown(e);
        try
        {
            Result = await _work();
        }
        finally
        {
            // Setting DialogResult closes the modal dialog, unless it was closed already.
            if (Visible)
            {
                DialogResult = DialogResult.OK;
            }
        }
    }

    private void InitializeComponent()
    {
        messageLabel = new Label();
        progressBar = new ProgressBar();
        SuspendLayout();
        // 
        // messageLabel
        // 
        messageLabel.Location = new Point(12, 12);
        messageLabel.Name = "messageLabel";
        messageLabel.Size = new Size(360, 40);
        messageLabel.TabIndex = 0;
        // 
        // progressBar
        // 
        progressBar.Location = new Point(12, 60);
        progressBar.MarqueeAnimationSpeed = 30;
        progressBar.Name = "progressBar";
        progressBar.Size = new Size(360, 20);
        progressBar.Style = ProgressBarStyle.Marquee;
        progressBar.TabIndex = 1;
        // 
        // WorkingDlgBase
        // 
        ClientSize = new Size(384, 95);
        Controls.Add(progressBar);
        Controls.Add(messageLabel);
        FormBorderStyle = FormBorderStyle.FixedDialog;
        MaximizeBox = false;
        MinimizeBox = false;
        Name = "WorkingDlgBase";
        ShowInTaskbar = false;
        StartPosition = FormStartPosition.CenterParent;
        Text = "Bitte warten";
        ResumeLayout(false);
    }
}
