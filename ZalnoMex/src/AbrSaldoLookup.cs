using System.Collections.Generic;
using System.Linq;
using ZalnoMex.BaseObjects;
using ZalnoMex.Objects;
using Utilities.Enums;
using Utilities.Extension;

namespace ZalnoMex
{
      /// <summary>
      /// Enthält die Salden von Konten zu den Abrechnungen
      /// </summary>
      public class AbrSaldoLookup
      {
            /// <summary>
            /// Outer key is the account number, inner key the accounting period number; both stay
            /// sorted, so the period scan in GetAbrJvz runs in ascending order.
            /// </summary>
            private readonly SortedDictionary<long, SortedDictionary<int, AbrDataStruct>> _abrSalden;

            /// <summary>
            /// Neue Instanz
            /// </summary>
            /// <param name="fst"></param>
            /// <param name="konten"></param>
            /// <param name="buchungen"></param>
            public AbrSaldoLookup(Fst fst, IReadOnlyList<Kto> konten, IEnumerable<Bu> buchungen)
            {
                  SortedDictionary<long, SortedDictionary<int, AbrDataStruct>> abrSalden = new();

                  bool calcJvm = fst.UseEbSammel;

                  // Each account starts with an empty entry for every period 1 to GetLastAbrNr.
                  void AddKonto(long nr)
                  {
                        abrSalden.Add(nr, new SortedDictionary<int, AbrDataStruct>());
                        for (int i = 1; i <= fst.GetLastAbrNr(); i++)
                        {
                              abrSalden[nr].Add(i, new AbrDataStruct());
                        }
                  }

                  foreach (Kto k in konten)
                  {
                        AddKonto(k.Nummer);
                  }
                  SortedDictionary<long, Kto> konten2 = new(konten.ToDictionary(x => x.Nummer));

                  foreach (Bu b in buchungen)
                  {
                        // Update[0] and Update[1] are taken as the debit and credit accounts; a
                        // posting with fewer than two updates throws here, an account missing from
                        // the list counts as an empty one.
                        Kto ktoS = konten2.GetValueOrDefault(b.Update[0].Nr) ?? new Kto(new KtoArgs(b.Update[0].Nr, ""));
                        Kto ktoH = konten2.GetValueOrDefault(b.Update[1].Nr) ?? new Kto(new KtoArgs(b.Update[1].Nr, ""));

                        // A posting counts as fixed-asset if either side is a fixed-asset account,
                        // and then every update of that posting is kept out of the opening-balance
                        // totals.
                        bool isAv = ktoS.HasFlag(KtoType.Anlegenvermögen) || ktoH.HasFlag(KtoType.Anlegenvermögen);

                        for (int i = 0; i < b.Update.Count; i++)
                        {
                              UpdateKonto u = b.Update[i];
                              if (!abrSalden.ContainsKey(u.Nr))
                              {
                                    AddKonto(u.Nr);
                              }

                              // Ebs
                              if (!isAv)
                              {
                                    // The constructor is given (Haben, Soll), credit first; the
                                    // rows are pre-filled only for periods 1 to GetLastAbrNr, so a
                                    // posting with any other Abr throws.
                                    abrSalden[u.Nr][b.Abr] += new AbrDataStruct(u.Haben, u.Soll);
                              }

                              decimal ebsAvevSoll = decimal.Zero;
                              decimal ebsAvevHaben = decimal.Zero;
                              decimal ebsSammelAvevSoll = decimal.Zero;
                              decimal ebsSammelAvevHaben = decimal.Zero;
                              decimal saldoAvzSoll = decimal.Zero;
                              decimal saldoAvzHaben = decimal.Zero;

                              // Salden
                              if (i >= 2)
                              {
                                    ebsAvevSoll += u.Soll;
                                    ebsAvevHaben += u.Haben;

                                    // The collective-entry share is split out only when the fiscal
                                    // year sets UseEbSammel and the posting is fixed-asset.
                                    if (calcJvm && isAv)
                                    {
                                          ebsSammelAvevSoll += u.Soll;
                                          ebsSammelAvevHaben += u.Haben;
                                    }
                              }

                              if (isAv)
                              {
                                    saldoAvzSoll += u.Soll;
                                    saldoAvzHaben += u.Haben;
                              }

                              // The locals start at zero for each update, so this adds only this
                              // update's share; the opening-balance fields stay zero because they
                              // were handled above.
                              abrSalden[u.Nr][b.Abr] += new AbrDataStruct(decimal.Zero, decimal.Zero, saldoAvzHaben, saldoAvzSoll, ebsSammelAvevHaben, ebsSammelAvevSoll, ebsAvevHaben, ebsAvevSoll);
                        }
                  }
                  _abrSalden = abrSalden;
            }

            /// <summary>
            /// Neue Instanz
            /// </summary>
            public AbrSaldoLookup()
            {
                  _abrSalden = new SortedDictionary<long, SortedDictionary<int, AbrDataStruct>>();
            }

            /// <summary>
            /// Gibt die Salden eines Kontos eines bestimmten Abrechnungszeitraum
            /// </summary>
            /// <param name="k"></param>
            /// <param name="abr"></param>
            /// <returns></returns>
            public AbrDataStruct GetAbrSaldoStruct(Kto k, int abr)
            {
                  // An unknown account or period yields an empty struct instead of throwing.
                  if (!_abrSalden.ContainsKey(k.Nummer) || !_abrSalden[k.Nummer].ContainsKey(abr))
                  {
                        return new AbrDataStruct();
                  }
                  return _abrSalden[k.Nummer][abr];
            }

            /// <summary>
            /// Gibt den Saldo eines Konto in einen bestimmten Abrechnungszeitraum
            /// </summary>
            /// <param name="k"></param>
            /// <param name="abr"></param>
            /// <returns></returns>
            public decimal GetSaldo(Kto k, int abr)
            {
                  AbrDataStruct s = GetAbrSaldoStruct(k, abr);
                  // Debit and credit are added directly, so the credit side presumably carries the
                  // opposite sign; for example EbS 100 and EbH -40 give 60.
                  return s.EbS + s.EbH + s.AvzS + s.AvzH;
            }

            /// <summary>
            /// Gibt die Salden von Konto in einem sehtimmten zeitraum aus
            /// </summary>
            /// <param name="k"></param>
            /// <param name="abrVon"></param>
            /// <param name="abrBis"></param>
            /// <param name="getEb"></param>
            /// <returns></returns>
            public decimal GetAbrSaldo(Kto k, int abrVon, int abrBis = 0, bool getEb = false)
            {
                  if (!_abrSalden.ContainsKey(k.Nummer))
                  {
                        return decimal.Zero;
                  }

                  // An abrBis below abrVon, including the default 0, means an open range to the
                  // last period; for example abrVon 3, abrBis 0 covers periods 3 to the end.
                  SaldoStruct s = _abrSalden[k.Nummer].Where(x => x.Key >= abrVon && (abrBis < abrVon || x.Key <= abrBis)).Select(x => x.Value).ToList().Select(x => new SaldoStruct(k.Nummer, k.Text, x.EbS, x.EbH, x.AvzS, x.AvzH)).Aggregate(new SaldoStruct(), (a, b) => a + b);
                  // getEb chooses between the opening-balance sum and the JvzS/JvzH sum of the
                  // aggregated SaldoStruct.
                  return getEb ? s.EbS + s.EbH : s.JvzS + s.JvzH;
            }

            /// <summary>
            /// Gibt die Salden von Konto in einem sehtimmten zeitraum aus
            /// </summary>
            /// <param name="k"></param>
            /// <param name="abr"></param>
            /// <returns></returns>
            public (decimal akvsS, decimal akpH) GetAbrJvz(Kto k, int abr)
            {
                  if (!_abrSalden.ContainsKey(k.Nummer))
                  {
                        return (decimal.Zero, decimal.Zero);
                  }

                  // Take(abr) relies on the sorted keys and on periods being numbered from 1
                  // without gaps, so it gives the cumulative total for periods 1 to abr.
                  AbrDataStruct s = _abrSalden[k.Nummer].Take(abr).Aggregate(new AbrDataStruct(), (x, y) => x + y.Value);
                  return (s.AvzS, s.AvzH);
            }
      }
}
