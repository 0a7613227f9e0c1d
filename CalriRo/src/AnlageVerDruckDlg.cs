/*
 * Prints the asset register to an RTF file using output options that persist in the parameter
 * service. The options are copied into fields when the form loads, passed to PrintAnlagenService
 * when Word is clicked, and written back to the parameters when the form closes. The stored
 * account number KtoVon doubles as a switch: 0 means no account restriction, any other value
 * limits output to that account.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Forms;
using ZalnoMex.Interfaces;
using Utilities.Extension;
using Utilities.Interfaces;
using ZalnoMex.Auswertung.Print;

namespace CalriRo
{
    public partial class AnlageVerDruckDlg : Form
    {
        private readonly IParamService _paramService;
        private bool _mGerafft;
        private bool _mAusgabeAfa;
        private bool _mAusgabeNr;
        private bool _mLeerzeilen;
        private bool _mKeineSeitenzahlen;
        private bool _mNurKonto;
        /// <summary>
        /// The restricting account number as text; it stays empty when no restriction is stored.
        /// </summary>
        private string _mKonto;

        private readonly PrintAnlagenService _printAnlagenService;
        private readonly IPathService _pathService;

        public AnlageVerDruckDlg(IParamService paramService, PrintAnlagenService printAnlagenService, IPathService pathService)
        {
            _paramService = paramService;
            _printAnlagenService = printAnlagenService;
            _pathService = pathService;
            InitializeComponent();
            _mKonto = "";
        }


        private async void AnlageVerDruckDlg_Load(object sender, EventArgs e)
        {
            var p = await _paramService.Get();
            _mGerafft = p.AusgabeGerafft;
            _mAusgabeAfa = p.AusgabeAfa;
            _mAusgabeNr = p.AusgabeNr;
            _mLeerzeilen = p.LeerzeilenEinfuegen;
            _mKeineSeitenzahlen = p.KeineSeitenzahlen;
            // Example: KtoVon 4711 sets the restriction and _mKonto "4711"; KtoVon 0 clears it and
            // leaves _mKonto empty.
            _mNurKonto = p.KtoVon != 0;
            if (_mNurKonto)
            {
                _mKonto = p.KtoVon.ToString();
            }
        }

        /// <summary>
        /// Reads the current parameters first, so fields this form does not manage keep their
        /// stored values, then writes back only the print options.
        /// </summary>
        private async Task DatenAusDlg()
        {
            var p = await _paramService.Get();
            
            p.AusgabeGerafft = _mGerafft;
            p.AusgabeAfa = _mAusgabeAfa;
            p.AusgabeNr = _mAusgabeNr;
            p.LeerzeilenEinfuegen = _mLeerzeilen;
            p.KeineSeitenzahlen = _mKeineSeitenzahlen;
            if (_mNurKonto)
            {
                p.KtoVon = _mKonto.ToInt32();
            }
            else
            {
                // Writing 0 keeps the stored state consistent with the check in the load handler.
                p.KtoVon = 0;
            }

            await _paramService.Set(p);
        }

        /// <summary>
        /// "Word": the register under the stored options as RTF, opened.
        /// </summary>
        private async void WordButton_Click(object sender, EventArgs e)
        {
            // The account filter is 0 when no restriction is set.
            var doc = await _printAnlagenService.Print(_mAusgabeAfa, _mAusgabeNr, _mLeerzeilen, _mKeineSeitenzahlen, _mNurKonto ? _mKonto.ToInt64() : 0);
            if (!doc.Success)
            {
                // On failure the form stays open so the user can try again.
                MessageBox.Show(doc.Error, "Anlagen drucken", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            await doc.Value.RenderTo(_pathService.GetPrintPath("rtf"));
            // Closing raises FormClosing, which saves the options.
            Close();
        }

        private async void AnlageVerDruckDlg_FormClosing(object sender, FormClosingEventArgs e)
        {
            await DatenAusDlg();
        }
    }
}
