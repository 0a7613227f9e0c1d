/*
 * Builds balance-sheet data from account lookups in _kontenService, postings from _buchungService
 * and balances in _salden. GetNw formats one text line, and GetVStMitKey sorts the input tax on
 * postings into three totals by the tax key on the counter account.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using ZalnoMex.BaseObjects;
using ZalnoMex.Interfaces;
using Utilities.Extension;

namespace ZalnoMex.Auswertung.Builder
{
    public partial class BilanzBuilder
    {
        /// <summary>
        /// Joins item number, account and the Geld0-formatted amount with spaces, ending in a
        /// newline.
        /// </summary>
        private string GetNw(int postenNr, long kto, decimal f)
        {
            return postenNr + " " + kto + " " + f.Geld0() + "\n";
        }

        /// <summary>
        /// The totals are regel for key 9, erm for key 8 and undefined for any other key.
        /// </summary>
        private async Task<(decimal regel, decimal erm, decimal undefined)> GetVStMitKey(long vonKonto, long bisKonto)
        {
            decimal regel = 0, erm = 0, undefined = 0;

            // Falls Vorsteuerbasiskonto selber einen Saldo enthält, braucht man wahrscheinlich keine Schlüsselbuchungen,
            // da die Vorsteuer schon den betreffenden Konten zugeordnet sein dürfte.
            var vst = await _kontenService.GetKto(vonKonto).ConfigureAwait(false);
            // If vonKonto exists and has a balance, all three totals are returned as zero.
            if (vst != null && _salden.GetSaldo(vst) != 0)
            {
                return (regel, erm, undefined);
            }

            var buchungen = await _buchungService.GetBuchungen().ConfigureAwait(false);

            foreach (var b in buchungen)
            {
                // The counter account carries the key; the range check uses the account number
                // without it.
                var stk = b.GgKonto.ExplicitStk;
                if (b.GgKonto.WithoutExplicitStk >= vonKonto && b.GgKonto.WithoutExplicitStk <= bisKonto)
                {
                    var k = await _kontenService.GetKto(b.GgKonto.WithoutExplicitStk).ConfigureAwait(false);
                    var gKto = await _kontenService.GetKto(b.Konto).ConfigureAwait(false);
                    // Skips postings where either account cannot be found or carries key 8 or 9,
                    // and keeps only counter accounts whose Guv divided by 100 equals 5.
                    if (k != null && gKto != null
                                  && k.Ustk != 9
                                  && k.Ustk != 8
                                  && gKto.Ustk != 9
                                  && gKto.Ustk != 8
                                  && k.Guv / 100 == 5)
                    {
                        // Only update entries for the counter account's own number are added.
                        foreach (var f in b.Update.Where(t => t.Nr == k.Nummer).Select(t => t.Saldo))
                        {
                            switch (stk)
                            {
                                case 8:
                                    erm += f;
                                    break;
                                case 9:
                                    regel += f;
                                    break;
                                default:
                                    undefined += f;
                                    break;
                            }
                        }
                    }
                }
            }

            // A posting with no matching entries adds nothing.
            return (regel, erm, undefined);
        }
    }
}
