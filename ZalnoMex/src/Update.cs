/*
 * Computes how one booking (Bu) changes each account it touches. GetUpdateList creates one mutable
 * UpdateKonto per role in UpdateInd. It then fills them in fixed steps: account numbers, base
 * amount, discount, tax, personal-account mirrors, reversal swap, and a balance check. Each step
 * changes the same shared instances in place. CalcUpdate stores the used entries on the booking
 * and derives its tax totals, while CalcKtoUpdate returns one account's Soll/Haben change. Amounts
 * keep their sign: Soll entries are positive and Haben entries negative.
 */
using ZalnoMex.BaseObjects;
using MoreLinq;
using Utilities;
using Utilities.Enums;
using Utilities.Extension;
using Utilities.Results;

namespace ZalnoMex;

public static class Update
{
    /// <summary>
    /// One role per entry: account, counter-account, discount account, two tax accounts and two
    /// personal-account mirrors. A role whose Nr stays 0 is unused, and CalcUpdate does not store
    /// it.
    /// </summary>
    private enum UpdateInd
    {
        UKto,
        UGgk,
        USkk,
        UUst1,
        UUst2,
        UPers1,
        UPers2
    }

    /// <summary>
    /// Refills bu.Update and derives SteuerS/SteuerH from the entries on tax-return accounts that
    /// are not flagged as tax accounts themselves. The with-copy returned at the end shares the
    /// same Update list reference as the bu passed in.
    /// </summary>
    public static Result<Bu> CalcUpdate(Fst fst, Bu bu, Kto? kto, Kto? ggk)
    {
        var t1 = 0.0m;
        var t2 = 0.0m;
        // The list is cleared before any check, so an early failure leaves it empty. The tax-sign
        // failure further down happens after the loop has already refilled it.
        bu.Update.Clear();
        var ul = GetUpdateList(bu, fst.Ktr, bu.Stellen, fst.PersSplit);
        if (!ul.Success)
            return Result.Fail(ul.Error);
        var updateList = ul.Value;
        // Validierung
        if (updateList.Take(2).Any(x => x.Nr == 0))
        {
            return Result.Fail("Fehler bei Berechnung der Saldenänderungen (i<2).");
        }

        foreach (var update in updateList.Where(x => x.Nr > 0))
        {
            var nr = update.Nr;

            bu.Update.Add(update);

            // kto is checked before ggk. When neither Nummer matches, k is null and the
            // chart-of-accounts lookup decides.
            var k =
                nr == kto?.Nummer ? kto :
                nr == ggk?.Nummer ? ggk :
                (Kto?)null;
            var isSteuerKonto = k is { } ? k.HasFlag(KtoType.Kst) && k.HasFlag(KtoType.Pflicht) : Ktr.IsSteuerKonto(nr, fst.Stellen, fst.Ktr);

            if (!isSteuerKonto && Ust.IsUstvaKto(fst.Ktr, bu.Stellen, nr))
            {
                // Both totals are measured relative to the first entry's side. An entry whose
                // Saldo sign matches it feeds t1 from Soll and t2 from Haben, and an entry on the
                // opposite side swaps the two.
                if (updateList[0].Saldo > 0.0m == update.Saldo > 0.0m)
                {
                    t1 -= update.Soll;
                    t2 -= update.Haben;
                }
                else
                {
                    t1 -= update.Haben;
                    t2 -= update.Soll;
                }
            }
        }

        // ClinSoll on either account, or a carried-forward booking, yields no tax totals. The
        // entries stay stored.
        if (kto?.HasFlag(KtoType.ClinSoll) == true
            || ggk?.HasFlag(KtoType.ClinSoll) == true
            || bu.IsVortrag())
        {
            t1 = 0.0m;
            t2 = 0.0m;
        }

        // Nonzero totals must cancel: t1 = -19 with t2 = 19 passes, but t1 = -19 with t2 = 10
        // fails. A zero on either side always passes.
        if (t1 != 0.0m &&
            t2 != 0.0m &&
            t1 != -(t2))
        {
            return Result.Fail($"Steuerbeträge in Bu. ungültig (s:{t1.Geld0()} h:{t2.Geld0()}).");
        }

        bu = bu with
        {
            SteuerS = t1,
            SteuerH = t2
        };

        return Result.Ok(bu);
    }

    /// <summary>
    /// fst.Ktr is narrowed to byte for the private overload.
    /// </summary>
    public static Result<(decimal soll, decimal haben)> CalcKtoUpdate(Fst fst, long ktoNr, Bu b, bool canTakeFromBu = false)
        => CalcKtoUpdate(ktoNr, b, (byte)fst.Ktr, fst.Stellen, fst.PersSplit, canTakeFromBu);

    private static Result<List<UpdateKonto>> GetUpdateList(Bu bu, int ktr, byte stellen, byte persSplit)
    {
        // Each role gets its own fresh instance with default number and amounts. Later steps
        // mutate these objects directly.
        var updateList = Enum.GetValues(typeof(UpdateInd)).Cast<UpdateInd>().ToDictionary(e => e, _ => new UpdateKonto());
        var isStorno = bu.IsStorno();
        var ustk = bu.EffectiveStk;

        {
            var r = PreCheck(bu, persSplit, ktr, stellen);
            if (!r.Success)
            {
                return Result.Fail(r.Error);
            }
        }

        {
            var r = CalcKonten(updateList, bu, ktr, stellen, ustk);
            if (!r.Success)
            {
                return Result.Fail(r.Error);
            }
            var (tempUstSatz, tempUstkMethode) = r.Value;

            // C# evaluates these arguments left to right before Combine runs, so every step
            // executes in this order even after an earlier failure. Tax works on amounts already
            // shifted by the discount, the mirrors copy post-tax values, the reversal swap also
            // flips the mirrors, and Verify sees the final state. All seven entries are returned,
            // including unused ones.
            return
                Result.Combine(
                    CalcNormal(updateList, bu),
                    CalcSkonto(updateList, bu, ktr, stellen),
                    CalcUst(updateList, bu, tempUstkMethode, tempUstSatz),
                    CalcPers(updateList, ktr, stellen, persSplit),
                    CalcStorno(updateList, isStorno),
                    Verify(updateList))
                .Bind(() => updateList.Values.ToList());
        }
    }

    /// <summary>
    /// Reuses bu.Update only when asked to and when it holds at least two entries; otherwise it
    /// recomputes. Only the first entry with ktoNr counts, and a number found in no entry yields
    /// (0, 0).
    /// </summary>
    private static Result<(decimal soll, decimal haben)> CalcKtoUpdate(long ktoNr, Bu buchung, byte tempKtr, byte stellen, byte persSplit, bool canTakeFromBu = false)
    {
        List<UpdateKonto> updateList;
        if (canTakeFromBu && buchung.Update.Count >= 2)
        {
            updateList = buchung.Update;
        }
        else
        {
            var ul = GetUpdateList(buchung, tempKtr, stellen, persSplit);
            if (!ul.Success)
                return Result.Fail(ul.Error);
            updateList = ul.Value;
        }

        var index = updateList.FirstOrDefault(x => ktoNr == x.Nr);

        return Result.Ok((index?.Soll ?? 0.0m, index?.Haben ?? 0.0m));
    }

    private static Result PreCheck(Bu buchung, byte persSplit, int ktr, byte stellen)
    {
        // Without a discount amount none of the discount rules apply.
        if (buchung.Skonto == 0.0m)
        {
            return Result.Ok();
        }

        if (persSplit > 1)
        {
            return Result.Fail("Splitting von Forderungen/Verbindlichkeiten nur mit Modus 0/1.");
        }

        if (buchung.SkKonto == 0)
        {
            return Result.Fail("Es ist ein Skontobetrag angegeben, aber kein Skonto-Konto.");
        }

        {
            var gg = buchung.HasFlag(BuTypes.Gegenbuchung);
            var c = buchung.HasFlag(BuTypes.SkontoUstKonto);
            var c2 = buchung.HasFlag(BuTypes.SkontoUstGgk);

            // Without the Gegenbuchung flag, any explicit discount tax-key flag is rejected. The
            // three messages only say which flags were set: only SkontoUstGgk, both, or only
            // SkontoUstKonto.
            if (!gg)
            {
                if (c || c2)
                {
                    if (!c)
                    {
                        return Result.Fail("Es ist ein expliziter Steuerschlüssel angegeben worden, der sich auf das Skonto-Konto bezieht! Ein expliziter Steuerschlüssel kann aber nur mit dem Gegenkonto angegeben werden.");
                    }

                    if (c2)
                    {
                        return Result.Fail("Der explizite Steuerschlüssel bezieht sich sowohl auf das Konto, als auch auf das Skonto-Konto. Ein expliziter Steuerschlüssel kann aber nur mit dem Gegenkonto angegeben werden.");
                    }

                    return Result.Fail("Der explizite Steuerschlüssel bezieht sich auf das Konto. Ein expliziter Steuerschlüssel darf aber nur mit dem Gegenkonto angegeben werden.");
                }
            }
        }

        // All four rules are evaluated and combined. Betrag 100 with Skonto -2 fails the sign
        // rule, and Betrag 100 with Skonto 120 fails the size rule. Betrag 0 with Skonto -2 passes
        // the sign rule but fails the size rule.
        return Result.Combine(Result.FailIf(!buchung.HasFlag(BuTypes.SkontoUstGgk) && buchung.EffectiveStk != 0, "Bei der Skonto-Buchung ist ein Umsatzsteuerschlüssel angegeben, der sich nicht auf das Skonto-Konto bezieht."),
            Result.FailIf((buchung.Betrag.InForeign > 0.0m) != (buchung.Skonto > 0.0m), "Skonto muss gleiches Vorzeichen besitzen wie der Buchungsbetrag!"),
            Result.FailIf(buchung.Betrag.Abs().InForeign < buchung.Skonto.Abs(), "Skonto muss kleiner oder gleich Buchungsbetrag sein."),
            Result.FailIf(Ktr.IsErloesKonto(buchung.Konto, ktr, stellen)
                          || Ktr.IsAufwandKonto(buchung.Konto, ktr, stellen)
                          || Ktr.IsErloesKonto(buchung.GgKonto.WithoutExplicitStk, ktr, stellen)
                          || Ktr.IsAufwandKonto(buchung.GgKonto.WithoutExplicitStk, ktr, stellen),
                "Skonto zusammen mit Erlös- oder Aufwandskonten nicht zulässig. Bitte ggf. manuelle Skontobuchung durchführen."));
    }

    private static Result<(decimal tempUstSatz, Ust.SteuerMethode tempUstkMethode)> CalcKonten(IReadOnlyDictionary<UpdateInd, UpdateKonto> updateList, Bu buchung,
        int ktr, byte stellen, byte ustk)
    {
        updateList[UpdateInd.UKto].Nr = buchung.Konto;
        updateList[UpdateInd.UGgk].Nr = buchung.GgKonto.WithoutExplicitStk;
        updateList[UpdateInd.USkk].Nr = buchung.SkKonto;

        {
            // PreCheck returns early when Skonto is zero, so a discount account without an amount
            // is caught only here.
            if (buchung.SkKonto != 0 && buchung.Skonto == 0.0m)
            {
                return Result.Fail("Skonto-Konto ohne Skonto-Betrag angegeben !");
            }

            // With no tax key the rate is 0 and the method None. CalcUst receives the same
            // EffectiveStk and also stops at 0, so None never reaches CalcProzent along this path.
            if (ustk == 0)
            {
                return Result.Ok((0.0m, Ust.SteuerMethode.None));
            }

            // The last argument is true under the same flag pair for which CalcUst taxes account
            // and counter-account separately.
            var r = Ust.Get(ktr, stellen, buchung.Date, ustk, buchung.HasFlag(BuTypes.SkontoUstKonto) && buchung.HasFlag(BuTypes.GgkIsUstk));
            if (!r.Success)
            {
                return Result.Fail(r.Error);
            }
            var (tempUstSatz, ukez1, ukez2, tempUstkMethode, uerror) = r.Value;

            // Either number may be 0. CalcUst switches to two-account handling when UUst2.Nr is
            // nonzero.
            updateList[UpdateInd.UUst1].Nr = ukez1;
            updateList[UpdateInd.UUst2].Nr = ukez2;

            return Result.Ok((tempUstSatz, tempUstkMethode));
        }
    }


    /// <summary>
    /// Betrag 100 gives UKto.Soll = 100 and UGgk.Haben = -100. Betrag -100 gives UKto.Haben = -100
    /// and UGgk.Soll = 100. A zero Betrag takes the else branch and writes zeros.
    /// </summary>
    private static Result CalcNormal(IReadOnlyDictionary<UpdateInd, UpdateKonto> updateList, Bu buchung)
    {
        if (buchung.Betrag.InForeign > 0.0m)
        {
            updateList[UpdateInd.UKto].Soll = buchung.Betrag.InForeign;
            updateList[UpdateInd.UGgk].Haben = buchung.Betrag.InForeign;
            updateList[UpdateInd.UGgk].Haben *= -1.0m;
        }
        else
        {
            updateList[UpdateInd.UKto].Haben = buchung.Betrag.InForeign;
            updateList[UpdateInd.UGgk].Soll = buchung.Betrag.InForeign;
            updateList[UpdateInd.UGgk].Soll *= -1.0m;
        }

        return Result.Ok();
    }

    private static Result CalcSkonto(IReadOnlyDictionary<UpdateInd, UpdateKonto> updateList, Bu buchung, int ktr, byte stellen)
    {
        if (updateList[UpdateInd.USkk].Nr == 0)
        {
            return Result.Ok();
        }

        // A true first item of the discount reference selects the counter-account (value 1),
        // otherwise the account (value 0).
        var index = (UpdateInd)(Ktr.GetSkontoBezug(ktr, stellen, updateList[UpdateInd.UGgk].Nr, updateList[UpdateInd.UKto].Nr).Value.Item1 ? 1 : 0);
        var s = buchung.Skonto.Abs();
        // Betrag 100, Skonto 2, reference on the account: UKto.Soll is 100, so s = -2. USkk.Haben
        // becomes -2 and UKto.Soll becomes 102, which still sums to zero with UGgk.Haben = -100.
        if (updateList[index].Soll != 0.0m)
        {
            s *= -1.0m;
        }

        if (s > 0.0m)
        {
            updateList[UpdateInd.USkk].Soll = s;
            updateList[index].Haben -= updateList[UpdateInd.USkk].Soll;
        }
        else
        {
            updateList[UpdateInd.USkk].Haben = s;
            updateList[index].Soll -= updateList[UpdateInd.USkk].Haben;
        }

        return Result.Ok();
    }

    private static Result CalcUst(IReadOnlyDictionary<UpdateInd, UpdateKonto> updateList, Bu buchung, Ust.SteuerMethode methode, decimal ustSatz)
    {
        if (buchung.EffectiveStk == 0)
        {
            return Result.Ok();
        }

        // With both flags, tax is taken from the account into UUst1 and from the counter-account
        // into UUst2, independently.
        if (buchung.HasFlag(BuTypes.SkontoUstKonto) && buchung.HasFlag(BuTypes.GgkIsUstk))
        {
            return
                CalcUstForKonto(updateList, UpdateInd.UUst1, UpdateInd.UKto, methode, ustSatz)
                    .Bind(() => CalcUstForKonto(updateList, UpdateInd.UUst2, UpdateInd.UGgk, methode, ustSatz));
        }

        // Tax starts from the discount account when there is one, otherwise from the account or
        // counter-account, whichever IsKontoUstk selects.
        var i = updateList[UpdateInd.USkk].Nr != 0 ? UpdateInd.USkk : (UpdateInd)(buchung.IsKontoUstk() ? 0 : 1);
        do
        {
            {
                // With two tax accounts the base amount is not reduced. The tax goes to UUst1, or
                // onto the base itself when UUst1 has no number, and UUst2 receives the opposite
                // amount.
                if (updateList[UpdateInd.UUst2].Nr != 0)
                {
                    var r = CalcProzent(updateList[i].Soll, methode, ustSatz);
                    if (!r.Success)
                    {
                        return Result.Fail(r.Error);
                    }
                    var s1 = r.Value;

                    if (updateList[UpdateInd.UUst1].Nr != 0)
                    {
                        updateList[UpdateInd.UUst1].Soll += s1;
                    }
                    else
                    {
                        updateList[i].Soll += s1;
                    }

                    updateList[UpdateInd.UUst2].Haben -= s1;

                    r = CalcProzent(updateList[i].Haben, methode, ustSatz);
                    if (!r.Success)
                    {
                        return Result.Fail(r.Error);
                    }
                    var s2 = r.Value;

                    if (updateList[UpdateInd.UUst1].Nr != 0)
                    {
                        updateList[UpdateInd.UUst1].Haben += s2;
                    }
                    else
                    {
                        updateList[i].Haben += s2;
                    }

                    updateList[UpdateInd.UUst2].Soll -= s2;
                }
                else
                {
                    {
                        // With one tax account the tax portion moves from the base entry to UUst1,
                        // so the entry sum stays unchanged.
                        var r = CalcProzent(updateList[i].Soll, methode, ustSatz);
                        if (!r.Success)
                        {
                            return Result.Fail(r.Error);
                        }
                        var s = r.Value;

                        updateList[UpdateInd.UUst1].Soll += s;
                        updateList[i].Soll -= s;
                    }

                    {
                        var r = CalcProzent(updateList[i].Haben, methode, ustSatz);
                        if (!r.Success)
                        {
                            return Result.Fail(r.Error);
                        }
                        var s = r.Value;

                        updateList[UpdateInd.UUst1].Haben += s;
                        updateList[i].Haben -= s;
                    }
                }
            }

            // At most two passes run: the discount account first, then the tax-keyed account or
            // counter-account, with the account preferred. Any other start ends after one pass.
            if (i != UpdateInd.USkk)
            {
                return Result.Ok();
            }

            if (!buchung.IsKontoUstk() && !buchung.IsGgkUstk())
            {
                return Result.Ok();
            }

            i = buchung.IsKontoUstk() ? UpdateInd.UKto : UpdateInd.UGgk;
        } while (true);
    }

    /// <summary>
    /// Moves the tax portion of abzug's Soll and Haben into konto's. Each side is computed
    /// separately, so the entry sum is preserved.
    /// </summary>
    private static Result CalcUstForKonto(IReadOnlyDictionary<UpdateInd, UpdateKonto> updateList, UpdateInd konto, UpdateInd abzug, Ust.SteuerMethode methode, decimal ustSatz)
    {
        {
            var r = CalcProzent(updateList[abzug].Soll, methode, ustSatz);
            if (!r.Success)
            {
                return Result.Fail(r.Error);
            }
            var s = r.Value;

            updateList[konto].Soll += s;
            updateList[abzug].Soll -= s;
        }

        {
            var r = CalcProzent(updateList[abzug].Haben, methode, ustSatz);
            if (!r.Success)
            {
                return Result.Fail(r.Error);
            }
            var s = r.Value;

            updateList[konto].Haben += s;
            updateList[abzug].Haben -= s;
        }

        return Result.Ok();
    }

    /// <summary>
    /// The rate works as a fraction. Netto: i = 119 and satz = 0.19 give 119 / 1.19 = 100, so the
    /// tax is 19. Brutto: i = 100 gives 100 * 0.81 = 81, so the tax is 19. Netto rounds midpoints
    /// to even (0.125 becomes 0.12), while Brutto rounds away from zero (0.13). Any other method,
    /// including None, fails.
    /// </summary>
    private static Result<decimal> CalcProzent(decimal i, Ust.SteuerMethode tempMethod, decimal satz)
    {
        if (i == 0.0m)
        {
            return Result.Ok(0.0m);
        }

        var s = Math.Abs(i);
        var prz = satz;
        var prz2 = 0.0m;
        switch (tempMethod)
        {
            case Ust.SteuerMethode.Netto:
                prz += 1.0m;
                prz2 = s / prz;
                s = Math.Round(s - prz2, 2);
                break;
            case Ust.SteuerMethode.Brutto:
                prz = 1.0m - prz;
                prz2 = s * prz;
                s = Math.Round(s - prz2, 2, MidpointRounding.AwayFromZero);
                break;
            default:
                return Result.Fail($"Unbekannte Berechnungsmethode ({tempMethod})");
        }

        // The result takes the sign of i, so a negative Haben amount yields negative tax.
        s *= Math.Sign(i);

        return Result.Ok(s);
    }

    private static Result CalcStorno(Dictionary<UpdateInd, UpdateKonto> updateList, bool isStorno)
    {
        if (!isStorno)
        {
            return Result.Ok();
        }

        // A reversal swaps Soll and Haben in every entry, mirrors and unused roles included.
        foreach (var update in updateList.Values)
        {
            var soll = update.Haben;
            var haben = update.Soll;
            update.Soll = soll;
            update.Haben = haben;
        }

        return Result.Ok();
    }

    private static Result<long> PersKonto(long kontoNr, int ktr, byte stellen, byte persSplit)
    {
        return Ust.PersKonto(ktr, stellen, persSplit, kontoNr);
    }

    /// <summary>
    /// When Ust.PersKonto maps an account to a nonzero personal account, the mirror copies that
    /// side's final pre-reversal amounts. Both lookups run, and their results are combined.
    /// </summary>
    private static Result CalcPers(IReadOnlyDictionary<UpdateInd, UpdateKonto> updateList, int ktr, byte stellen, byte persSplit)
    {
        return Result.Combine(
            PersKonto(updateList[UpdateInd.UKto].Nr, ktr, stellen, persSplit)
                .Bind(pk =>
                {
                    if (pk != 0)
                    {
                        updateList[UpdateInd.UPers1].Nr = pk;
                        updateList[UpdateInd.UPers1].Soll = updateList[UpdateInd.UKto].Soll;
                        updateList[UpdateInd.UPers1].Haben = updateList[UpdateInd.UKto].Haben;
                    }

                    return Result.Ok();
                }),
            PersKonto(updateList[UpdateInd.UGgk].Nr, ktr, stellen, persSplit)
                .Bind(pk =>
                {
                    if (pk != 0)
                    {
                        updateList[UpdateInd.UPers2].Nr = pk;
                        updateList[UpdateInd.UPers2].Soll = updateList[UpdateInd.UGgk].Soll;
                        updateList[UpdateInd.UPers2].Haben = updateList[UpdateInd.UGgk].Haben;
                    }

                    return Result.Ok();
                }));
    }

    private static Result Verify(IReadOnlyDictionary<UpdateInd, UpdateKonto> updateList)
    {
        // Only the first five roles are summed, because the mirrors duplicate amounts already
        // counted on the account and counter-account.
        if (updateList[UpdateInd.UKto].Saldo + updateList[UpdateInd.UGgk].Saldo + updateList[UpdateInd.USkk].Saldo + updateList[UpdateInd.UUst1].Saldo + updateList[UpdateInd.UUst2].Saldo != 0.0m)
        {
            return Result.Fail("Konsistenzprüfung ergab Fehler: Summe der Kontoänderungen ist nicht 0.");
        }

        return Result.Ok();
    }
}
