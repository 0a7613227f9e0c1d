using BaseForms;
using BaseForms.Services;

namespace CalriRo
{
    /// <summary>
    /// One-line prompt: caption and preset in, the entered text out.
    /// </summary>
    public partial class TextSelDlg : MyForm, IFormInitWithReturnValue<(string, string), string>
    {
        public TextSelDlg()
        {
            InitializeComponent();
        }

        public CustomDialogResult<string> InitAndShowForm((string, string) arg)
        {
            (Text, eingabeTextBox.Text) = arg;
            var res = ShowDialog();
            return new CustomDialogResult<string>(res, eingabeTextBox.Text.Trim());
        }
    }
}
