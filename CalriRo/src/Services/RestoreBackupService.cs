/*
 * Handles a failed data load in Windows Forms. The user is asked whether to load a backup.
 * Answering No exits the application and returns Ok. Answering Yes opens BackupLoadDlg for this
 * manNr and wj. It sets WinTools.KeepRunning to true and returns Ok only when the dialog closes
 * with OK; otherwise it sets it to false and returns a failure.
 */
using ZalnoMex.Interfaces;
using System.Runtime.Versioning;
using System.Windows.Forms;
using Utilities;
using Utilities.Results;
using Application = System.Windows.Forms.Application;

namespace CalriRo.Services;

[SupportedOSPlatform("windows")]
public class RestoreBackupService : IRestoreBackupService
{
    private readonly BaseForms.Services.IFormOpener _formOpener;

    public RestoreBackupService(BaseForms.Services.IFormOpener formOpener)
    {
        _formOpener = formOpener;
    }

    public Result Restore(string manNr, int wj)
    {
        if (MessageBox.Show("Fehler beim Laden der Daten aufgetreten. Wollen Sie eine Backup-Datei laden?", "Laden Fehlgeschlagen", MessageBoxButtons.YesNo, MessageBoxIcon.Question)
                        == DialogResult.No)
        {
            Application.Exit();
            // Ok is returned even though Exit has been requested, so the caller gets no error on
            // this path.
            return Result.Ok();
        }

        if (_formOpener.ShowModalForm<BackupLoadDlg, (string, int)>((manNr, wj)) == DialogResult.OK)
        {
            WinTools.KeepRunning = true;
            return Result.Ok();
        }

        WinTools.KeepRunning = false;
        return Result.Fail("Kein Backup geladen");
    }
}
