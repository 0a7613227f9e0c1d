using BaseForms;
using ZalnoMex.Services;

namespace CalriRo
{
    /// <summary>
    /// Program name and version. AdrView makes it with new, so the version comes from a
    /// VersionService of its own (it needs nothing injected).
    /// </summary>
    public partial class AboutDlg : MyForm
    {
        public AboutDlg()
        {
            InitializeComponent();
            nameLabel.Text = typeof(AboutDlg).Assembly.GetName().Name;
            versionLabel.Text = new VersionService().GetVersionText();
        }
    }
}
