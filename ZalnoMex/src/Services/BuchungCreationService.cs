/*
 * Turns the input for a new booking into a checked Bu record, or into a failure message paired
 * with the input field to focus. CreateBuch loads the mandant master data (Fst), refuses read-only
 * mandants and passes on to CalculateAndValidateBuchung. That method cleans the comment, builds
 * the Bu and resolves Konto and Gegenkonto. It then lets the misc service recompute accounts and
 * discount, aligns the discount sign, calculates the update lines and finally runs
 * ValidateBuchung. Along the way, missing accounts and cost centres can be added through the
 * injected services, so creating a booking also writes data.
 */
using ZalnoMex.BaseObjects;
using ZalnoMex.Interfaces;
using ZalnoMex.Objects;
using ZalnoMex.ValueObjects;
using NodaTime;
using Utilities;
using Utilities.Enums;
using Utilities.Extension;
using Utilities.Results;
using static Utilities.Results.Result;

namespace ZalnoMex.Services;

public class BuchungCreationService : IBuchungCreationService
{
    private readonly IKontenService _kontenService;
    private readonly IMiscService _miscService;
    private readonly IKostenstellenService _kostenstellenService;
    private readonly IStammdatenService _stammdatenService;

    public BuchungCreationService(IKontenService kontenService, IMiscService miscService,
        IKostenstellenService kostenstellenService, IStammdatenService stammdatenService)
    {
        _kontenService = kontenService;
        _miscService = miscService;
        _kostenstellenService = kostenstellenService;
        _stammdatenService = stammdatenService;
    }


    /// <summary> Method called by BL to add a new buch. Calculates the update and validates the booking </summary>
    public async Task<ResultWithFocus<Bu>> CreateBuch(BuArgs args)
    {
        Fst fst = await _stammdatenService.GetFst();

        if (fst.ReadOnly)
        {
            return Fail(("Mandant ist nur zum Lesen geöffnet. Löschen von Buchungen nicht möglich.", default(InputFields)));
        }

        // args.Stellen is overwritten with the mandant's value before the Bu is built from args,
        // so any value the caller set there is ignored.
        args.Stellen = fst.Stellen;

        return await CalculateAndValidateBuchung(fst, args);
    }

    private async Task<ResultWithFocus<Bu>> CalculateAndValidateBuchung(Fst fst, BuArgs args)
    {
        // The comment is cleaned before TryGetBu, so the record and every later length and
        // character check see the cleaned text.
        args.Comment = FixComment(args.Comment);

        ResultWithFocus<Bu> buResult = Bu.TryGetBu(args);
        if (!buResult.Success)
            return Fail(buResult.Error!);

        Bu bu = buResult.Value!;

        // Lookup failures are mapped to the field the user must correct: Konto here, Gegenkonto
        // below.
        Kto? kto = await _kontenService.GetKto(bu.Konto);
        if (kto is null)
            return Fail(("Konto nicht vorhanden", InputFields.Konto));

        // The counter account number may carry an explicit tax key; the lookup uses the number
        // without it, and the key is examined separately below.
        Kto? ggk = await _kontenService.GetKto(bu.GgKonto.WithoutExplicitStk);
        if (ggk is null)
            return Fail(("Gegenkonto nicht vorhanden", InputFields.Gegenkonto));

        // A non-zero extracted key means an explicit tax key was entered. It is rejected when the
        // counter account has its own tax key (Ustk) or is flagged automatic, and both messages
        // point at the Gegenkonto field.
        if (Ktr.ExtrStk(bu.GetBuk()) != 0)
        {
            if (ggk.Ustk != 0)
            {
                return Fail(($"Mit explizitem Steuerschlüssel ({Ktr.ExtrStk(bu.GetBuk())}) kann nicht auf " +
                             $"automatischen Konten (wie z.B. {ggk.Nummer} mit Steuerschlüssel {ggk.Ustk}) gebucht werden.",
                    InputFields.Gegenkonto));
            }

            if (ggk.HasFlag(KtoType.Autom))
            {
                return Fail(($"Mit dem Gegenkonto wurde der Steuerschlüssel {Ktr.ExtrStk(bu.GetBuk())} angegeben, " +
                             $"aber auf dem Gegenkonto {ggk.Nummer} ist kein Steuerschlüssel erlaubt.",
                    InputFields.Gegenkonto));
            }
        }

        // TestAndCalcKonten returns a possibly changed record, so bu is replaced with its value
        // rather than kept.
        Result<Bu> kontenResult = _miscService.TestAndCalcKonten(bu, kto, ggk);
        if (!kontenResult.Success)
        {
            return Fail((kontenResult.Error!, InputFields.Konto));
        }

        bu = kontenResult.Value!;

        // Only a non-zero discount goes through the discount calculation. Otherwise amount,
        // discount account and the Skonto flag are all cleared, which keeps Verify's rule that
        // discount amount and discount account are either both zero or both set.
        if (bu.Skonto != decimal.Zero)
        {
            Result<Bu> result = await _miscService.TestAndCalcSkontoNeu(bu);
            if (!result.Success)
            {
                return Fail((result.Error!, InputFields.Skonto));
            }

            bu = result.Value!;
        }
        else
        {
            bu = bu with
            {
                Skonto = decimal.Zero,
                SkKonto = 0
            };
            bu = bu.SetFlag(BuTypes.Skonto, false);
        }

        // Aligns the discount's sign with the amount's. With Betrag -100 and Skonto 3, Skonto > 0
        // is true while IsPositive is false, so the discount is negated to -3; a zero discount is
        // left alone.
        if (bu.Skonto != decimal.Zero && bu.Skonto > decimal.Zero != bu.Betrag.IsPositive)
            bu = bu with { Skonto = bu.Skonto.Negate(true) };

        // Update lines are computed from the final record and both accounts; a failure here is
        // reported on the Skonto field, as are the validation failures further down.
        Result<Bu> updateResult = Update.CalcUpdate(fst, bu, kto, ggk);
        if (!updateResult.Success)
        {
            return Fail((updateResult.Error!, InputFields.Skonto));
        }

        bu = updateResult.Value!;

        // The first two update entries are skipped. Any later entry whose account number is not
        // found is added with an empty name, and this happens before validation runs.
        foreach (UpdateKonto updateKonto in bu.Update.Skip(2))
        {
            Kto? newKto = await _kontenService.GetKto(updateKonto.Nr);
            if (newKto is null)
            {
                await _kontenService.AddKonto(new(updateKonto.Nr, ""), false);
            }
        }

        Result validateBuchung = await ValidateBuchung(bu, kto, ggk);
        if (!validateBuchung.Success)
            return Fail((validateBuchung.Error!, InputFields.Skonto));

        return Ok(bu);
    }

    /// <summary>
    /// Master data are read again here rather than taken from the caller. Order matters:
    /// AddBuchValiditaetspruefung2 can add a cost centre, and the order decides which checks come
    /// before it.
    /// </summary>
    private async Task<Result> ValidateBuchung(Bu bu, Kto kto, Kto ggk)
    {
        Fst fst = await _stammdatenService.GetFst();
        return await Verify(bu)
            .BindAsync(() => ValidateUpdate(bu, fst, kto, ggk))
            .Bind(() => ValidateDate(bu, fst))
            .BindAsync(() => AddBuchValiditaetspruefung1(bu, kto))
            .Bind(() => AddBuchKostenstellenpruefung(bu, kto, ggk))
            .BindAsync(() => AddBuchValiditaetspruefung2(bu, fst))
            .Bind(() => AddBuchKzPruefung(bu, kto, ggk));
    }

    private async Task<Result> ValidateUpdate(Bu bu, Fst fst, Kto kto, Kto ggk)
    {
        // Despite its name, hasSkonto holds the discount account number. A value of 0 means there
        // is no discount account, and then no lookup is made.
        long hasSkonto = bu.SkKonto;
        Kto? skontoKto = hasSkonto == 0 ? null : await _kontenService.GetKto(hasSkonto);

        // A blocked discount account is rejected only when the mandant enables account blocking,
        // whereas a blocked Konto or Gegenkonto further down is rejected regardless of that
        // setting.
        if (fst.KontenSperren && skontoKto is not null
                              && skontoKto.HasFlag(KtoType.Gesperrt))
        {
            return Fail($"Das Konto {skontoKto.Nummer} ist ein Sperrkonto. D.h. es kann nicht direkt bebucht werden. " +
                        $"Bitte anderes Konto wählen.");
        }

        // An effective tax key on an automatic counter account is allowed only if the key comes
        // from the account itself (IsKontoUstk) or the booking carries the IstUst flag.
        if (bu.EffectiveStk != 0
            && ggk.HasFlag(KtoType.Autom)
            && !bu.IsKontoUstk()
            && !bu.HasFlag(BuTypes.IstUst))
        {
            return Fail($"Mit dem Gegenkonto wurde der Steuerschlüssel {bu.EffectiveStk} angegeben, aber auf " +
                        $"dem Gegenkonto {ggk.Nummer} ist keine Umsatzsteuerbuchung erlaubt."
            );
        }
        
        // The discount account's tax key must equal the booking's effective key; a key of 0 on
        // both sides also counts as equal.
        if (skontoKto is not null && skontoKto.Ustk != bu.EffectiveStk)
        {
            return Fail("USt.-Schlüssel des Skonto-Kontos ist nicht in die Buchung übertragen worden.");
        }

        if (bu.EffectiveStk != 0)
        {
            if (kto.HasFlag(KtoType.Eb) || ggk.HasFlag(KtoType.Eb))
            {
                return Fail($"EB-Buchung darf keinen Umsatzsteuerschlüssel enthalten ({bu.EffectiveStk}). " +
                            $"Hinweis: USt mit Berichtigungsschlüssel 40 inaktivieren.");
            }
        }

        // Every update line on an account numbered below 10_000 times StellenMult adds Soll plus
        // Haben, and the total must be exactly zero. With StellenMult 1, line numbers 1200 and
        // 8400 count but 10000 does not. Entries of 100 and -100 pass, while 100 and -99.50 leave
        // 0.50 and are rejected.
        decimal block = bu.Update.Where(up => up.Nr < 10_000 * fst.StellenMult).Sum(y => y.Soll + y.Haben);
        if (block != decimal.Zero)
        {
            return Fail($"Summe aller Sachkontenänderungen durch Buchung ist nicht 0,00 " +
                        $"(sondern {block.Geld0()}). Buchung nicht zulässig.");
        }

        if (kto.HasFlag(KtoType.Gesperrt))
        {
            return Fail($"Das Konto {kto.Nummer} ist ein Sperrkonto. D.h. es kann nicht direkt bebucht werden. " +
                        $"Bitte anderes Konto wählen.");
        }

        if (ggk.HasFlag(KtoType.Gesperrt))
        {
            return Fail($"Das Konto {ggk.Nummer} ist ein Sperrkonto. D.h. es kann nicht direkt bebucht werden. " +
                        $"Bitte anderes Konto wählen.");
        }

        return Ok();
    }

    private Result ValidateDate(Bu bu, Fst fst)
    {
        // Both bounds are inclusive: a date equal to WjAnfang or WjEnde passes.
        if (bu.Date < fst.WjAnfang || bu.Date > fst.WjEnde)
        {
            return Fail(
                $"Das eingegebene Datum liegt nicht im WJ-Zeitraum " +
                $"von {fst.WjAnfang.ToLongDateString()} bis {fst.WjEnde.ToLongDateString()}.\n" +
                $" (Vgl. Mandantenstammdaten)");
        }

        // The date must also not lie after the end of the current billing period. Its start is
        // already covered by the fiscal-year check above.
        Abr abr = fst.GetAktAbr();
        if (bu.Date > abr.Bis)
        {
            return Fail(
                $"Buchungsdatum ({bu.Date.ToLongDateString()}) muss im Abrechnungszeitraum {abr.Nr} liegen." +
                $"\n({fst.WjAnfang.ToLongDateString()} bis {abr.Bis.ToLongDateString()})" +
                $"\n\n Datum Abrechnungsende ändern über Menü <Abrechnung> <Zeitraum setzen>.");
        }

        return Ok();
    }

    private async Task<Result> AddBuchValiditaetspruefung1(Bu bu, Kto kto)
    {
        Fst fst = await _stammdatenService.GetFst();

        if (fst.ReadOnly)
        {
            return Fail("Mandant ist nur zum Lesen geöffnet. Buchungen erfassen nicht möglich.");
        }

        byte lastAbr = fst.GetLastAbrNr();

        // With period locking on, a booking in a period at or below the last fixed one is refused.
        // Example: last period 5, fixed up to 3, booking in period 2 gives "Nur Abr. 4..5 sind
        // freigegeben". With last period 4, the message names only 4; with last period 3, every
        // period is fixed.
        if (fst.AbrSperren && (bu.Abr <= fst.GetAbrFest()))
        {
            if (lastAbr == fst.GetAbrFest())
            {
                return Fail("Alle Abrechnungen sind bereits festgeschrieben. \n" +
                            " Hinweis: Legen Sie eine neue Abrechnung an.");
            }

            return lastAbr - fst.GetAbrFest() == 1
                ? Fail(
                    $"Abrechnung {bu.Abr} ist bereits festgeschrieben. Nur Abr. {lastAbr} ist freigegeben.")
                : Fail(
                    $"Abrechnung {bu.Abr} ist bereits festgeschrieben. Nur Abr. {fst.GetAbrFest() + 1}" +
                    $"..{lastAbr} sind freigegeben.");
        }

        // All conditions and messages are evaluated before Combine receives them. The period
        // number must lie between 1 and the last period. The comment limit here (under 255
        // characters) is stricter than the 10,000 in Verify, so a 300-character comment passes
        // Verify but fails here. For cash or bank accounts, dates before the account's
        // Festschreiben date are refused.
        return Result.Combine(
            FailIf(bu.Abr < 1, "In Buchung ist eine kleinere Abrechnungsnummer als 1 eingetragen."),
            FailIf(bu.Abr > lastAbr,
                $"In Buchung ist Abrechnungsnummer {bu.Abr} eingetragen. Letzte Abrechnung ist jedoch {lastAbr}."),
            FailIf(bu.Comment.ContainsString("°^|µ²³\\{}[]@\b\t\n\r"),
                "Buchungstext enthält unzulässige Sonderzeichen."),
            FailIf(bu.Comment.Length >= 255, "Buchungstext ist zu lang."),
            FailIf(bu.Anlage >= 1_000_000,
                $"Anlagenr. {bu.Anlage} nicht erlaubt. Max. 6-stellige Anlagenummern zulässig."),
            FailIf(bu.Nummer >= 1_000_000,
                $"Buchungsnr. {bu.Nummer} nicht erlaubt. Max. 6-stellige Buchungsnummern zulässig."),
            FailIf(!fst.WdkBu && bu.Kst == 1, "Kostenstelle 1 nicht erlaubt."),
            FailIf(bu.GgKonto.IsPers() && bu.GgKonto.ExplicitStk != 0,
                $"Expliziter Umsatzsteuer-Schlüssel ({bu.GgKonto.ExplicitStk}) kann " +
                $"nicht in Verbindung " +
                $" mit Personenkonten angegeben werden. Buchung nicht möglich. \n " +
                $"Evtl. Abhilfe: Buchung mit <F2> aus der " +
                $"Buchungsliste in die Erfassungszeile übernehmen und dort bearbeiten. Dann werden " +
                $"Konto und Gegenkonto entsprechend vertauscht."),
            FailIf(kto.IsKasseOrBank() && bu.Date < kto.Festschreiben,
                "Betrag des Bankkontos kann nicht mehr geändert werden.")
        );
    }

    private Result AddBuchKostenstellenpruefung(Bu bu, Kto kto, Kto ggk)
    {
        // The cost centres stored on Konto and Gegenkonto; 0 means the account has none.
        long buKstAuto = kto.Kst;
        long ggkKstAuto = ggk.Kst;

        // Nur eine der beiden Kostenstellen ist gesetzt
        if ((buKstAuto != 0) != (ggkKstAuto != 0))
        {
            // Exactly one account has a cost centre here, so a booking without an explicit one
            // passes and an explicit one must match it. Because the other value is 0, the sum
            // equals the set one: with Konto 0 and Gegenkonto 12, Kst 0 or 12 passes and 15 fails.
            if (bu.Kst == 0)
            {
                return Ok();
            }

            if (bu.Kst != buKstAuto + ggkKstAuto)
            {
                return Fail($"Explizite Kostenstelle {bu.Kst} weicht " +
                            $"\n von der beim Konto {(buKstAuto != 0 ? bu.Konto : (object)bu.GgKonto)} hinterlegten " +
                            $"\n Zuordnung zu KSt {buKstAuto}{ggkKstAuto} ab.");
            }
        }
        else
        {
            // In this branch either both accounts or neither has a cost centre, so buKstAuto != 0
            // means both do. With neither set, any explicit cost centre passes.
            if (bu.Kst != 0 && buKstAuto != 0)
            {
                return Fail($"Kostenstellenzuordnung der Buchung nicht eindeutig, da sowohl explizite KSt " +
                            $"als auch implizite KSt (über Konto/Ggk) angegeben.");
            }

            // Both accounts set with different values, e.g. 12 and 15, is rejected; equal values
            // without an explicit one pass.
            if (buKstAuto != 0 && ggkKstAuto != 0 && ggkKstAuto != buKstAuto)
            {
                return Fail(
                    $"Konto ({bu.Konto}) und Gegenkonto ({bu.GgKonto}) der Buchung sind " +
                    $"unterschiedlichen Kostenstellen zugeordnet ({buKstAuto}/{ggkKstAuto}). " +
                    $"Buchung kann daher nicht eindeutig  einer Kostenstelle zugeordnet werden. " +
                    $"Explizite Angabe einer Kostenstelle notwendig.");
            }
        }

        return Ok();
    }

    private async Task<Result> AddBuchValiditaetspruefung2(Bu bu, Fst fst)
    {
        // A discount is refused when both sides are debtors or both are creditors. Konto is
        // classified through Ktr with the mandant digit count, Gegenkonto through its own methods.
        if (bu.Skonto != decimal.Zero
            && (Ktr.IsDeb(bu.Konto, fst.Stellen) && bu.GgKonto.IsDeb()
                || Ktr.IsKred(bu.Konto, fst.Stellen) && bu.GgKonto.IsKred()))
        {
            return Fail(
                $"Wenn mit Skonto gebucht wird, darf nicht gleichzeitig auf zwei {(Ktr.IsDeb(bu.Konto, fst.Stellen) ? "Debitor" : "Kreditor")}enkonten " +
                $"({bu.Konto} und {bu.GgKonto}) \n gebucht werden.");
        }

        // A discount is also refused when one side is a debtor and the other a creditor; the
        // message takes each number from whichever side matched.
        if (bu.Skonto != decimal.Zero
            && (Ktr.IsDeb(bu.Konto, fst.Stellen) && bu.GgKonto.IsKred()
                || Ktr.IsKred(bu.Konto, fst.Stellen) && bu.GgKonto.IsDeb()))
        {
            return Fail($"Wenn mit Skonto gebucht wird, darf nicht gleichzeitig auf einem Debitorenkonto (" +
                        $"{(Ktr.IsDeb(bu.Konto, fst.Stellen) ? bu.Konto : bu.GgKonto)}) " +
                        $"und einem Kreditorenkonto ({(Ktr.IsKred(bu.Konto, fst.Stellen) ? bu.Konto : bu.GgKonto)}) " +
                        $"gebucht werden.");
        }

        // The allowed range runs from the fiscal-year start to the end of the booking's own period
        // bu.Abr, unlike ValidateDate, which uses the current period. A period number GetAbrBis
        // cannot resolve fails with its error.
        Result<LocalDate> abrBisResult = fst.GetAbrBis(bu.Abr);
        if (!abrBisResult.Success)
        {
            return Fail(abrBisResult.Error!);
        }

        LocalDate abrBis = abrBisResult.Value!;
        LocalDate abrVon = fst.WjAnfang;

        if (abrVon > abrBis)
        {
            return Fail($"Für Abrechnungszeitraum {bu.Abr} ist abr.von>abr.bis");
        }

        if (bu.Date < abrVon || bu.Date > abrBis)
        {
            string abrVonStr = abrVon.ToLongDateString();
            string abrBisStr = abrBis.ToLongDateString();
            string buDateStr = bu.Date.ToLongDateString();
            return
                Fail($"Das Buchungsdatum liegt außerhalb des Abrechnungszeitraums. (Zeitraum: {abrVonStr} bis {abrBisStr}, Buchungsdatum: {buDateStr})");
        }

        // Evtl. neue KST anlegen
        if (fst.WdkBu)
        {
            // When WdkBu is set, the remaining cost-centre steps are skipped, so neither the
            // five-digit limit nor the automatic creation applies.
            return Ok();
        }

        // Explicit cost centres are limited to five digits here, tighter than the six-digit check
        // in Verify.
        if (bu.Kst >= 100_000)
        {
            return Fail("Max. 5-stellige Kostenstellen zulässig.");
        }

        // Cost centre 0 means none, and an existing one needs no action.
        if (bu.Kst == 0 || await _kostenstellenService.GetKst(bu.Kst) is not null)
        {
            return Ok();
        }

        // An unknown cost centre is added with an empty name and an empty list, and the result of
        // that addition becomes this check's result.
        Kst neuesKostenstelle = new(bu.Kst, "", new List<KstV>());
        return await _kostenstellenService.KstAdd(neuesKostenstelle);
    }

    private Result AddBuchKzPruefung(Bu bu, Kto kto, Kto ggk)
    {
        // No explicit tax code (Kz 0), or tax key 94, needs no further check. Otherwise at least
        // one of the two accounts must carry the Ust94 flag.
        if (bu.Kz == 0 || bu.EffectiveStk == 94)
        {
            return Ok();
        }

        if (!kto.HasFlag(KtoType.Ust94) && !ggk.HasFlag(KtoType.Ust94))
        {
            return Fail(
                "Buchung hat explizite USt-Kennziffer (hinterlegt mit <F8>), aber nicht Steuerschluessel 94!");
        }

        return Ok();
    }

    private Result Verify(Bu bu)
    {
        // Range and consistency checks on the record alone, with no service calls. Account and
        // discount-account limits scale with the digit-count multiplier: with multiplier 1, Konto
        // must be at most 999999; with 10, at most 9999999.
        return Combine(
            FailIf(bu.Comment.Length > 10_000, "Kommentar hat mehr als 10.000 Buchstaben !"),
            FailIf(bu.AuszifferKto < 0 || bu.AuszifferKto >= 10_000 ||
                   bu.AuszifferGgk < 0 || bu.AuszifferGgk >= 10_000,
                "Ausziffernummer hat mehr als vier Stellen."),
            FailIf(bu.Kst >= 1_000_000, "Kostenstelle hat mehr als sechs Stellen !"),
            FailIf(bu.Nummer >= 1_000_000, "Buchungsnummer hat mehr als sechs Stellen !"),
            FailIf(bu.Abr >= 100, "Abrechnungsnr. hat mehr als zwei Stellen !"),
            FailIf(bu.Kreis2 >= 4, "Buchungskreis größer als 3 unzulässig."),
            FailIf((bu.Konto) >= 1_000_000 * Help.GetStellenMult((int)bu.Stellen),
                "Konto hat mehr zu viele Stellen !"),
            FailIf(bu.Konto == 0, "Konto ist 0 !"),
            VerifyFlags(bu),
            FailIf(bu.Skonto != decimal.Zero && !(bu.Betrag.InForeign > decimal.Zero == bu.Skonto > decimal.Zero),
                "Skonto muss gleiches Vorzeichen besitzen wie der Buchungsbetrag !"),
            FailIf(bu.EffectiveStk >= 100, "Steuerschlüssel hat mehr als zwei Stellen !"),
            FailIf(bu.Anlage >= 1_000_000, "Anlagenummer hat mehr als sechs Stellen !"),
            FailIf(!((bu.Skonto == decimal.Zero) == (bu.SkKonto == 0)),
                $"Buchung mit Skontokonto ({bu.SkKonto}) hat keinen Skontobetrag " +
                $"({bu.Skonto.Geld0()}) o. umgekehrt."),
            FailIf(bu.SkKonto >= 1_000_000 * Help.GetStellenMult((int)bu.Stellen),
                "Skontokonto hat mehr als sechs Stellen !"),
            FailIf(bu.Kz < 0 || bu.Kz >= 100, "USt-Kennziffer der Buchung (hinterlegt mit <F8>) " +
                                              "hat mehr als zwei Stellen!"));
    }

    private Result VerifyFlags(Bu bu)
    {
        // Without IstUst, either PersUst or Skonto makes the flags invalid; with IstUst, PersUst
        // and Skonto together are invalid. So IstUst alone and IstUst with PersUst pass, while
        // Skonto without IstUst fails.
        bool invalidCombination = !bu.HasFlag(BuTypes.IstUst)
                                  && (bu.HasFlag(BuTypes.PersUst) || bu.HasFlag(BuTypes.Skonto))
                                  || bu.HasFlag(BuTypes.IstUst)
                                  && bu.HasFlag(BuTypes.PersUst)
                                  && bu.HasFlag(BuTypes.Skonto);

        // Each FailIf names one forbidden flag pairing. The last one requires the Sepa flag
        // whenever a DTA account, DTA counter account or DTA text is filled.
        return Combine(
            FailIf(bu.HasFlag(BuTypes.Abweich) && bu.HasFlag(BuTypes.IstUst),
                $"Flags (Wert {bu.BuTypes}) ungültig. (Inaktivierung und impliziter Steuerschlüssel)"),
            FailIf((bu.HasFlag(BuTypes.PersUst) || bu.HasFlag(BuTypes.KzAustausch))
                   && bu.HasFlag(BuTypes.Abweich),
                $"Flags (Wert {bu.BuTypes}) ungültig. (Konto mit Umsatzsteuer und Inaktivierung)"),
            FailIf(bu.HasFlag(BuTypes.PersUst) && !bu.HasFlag(BuTypes.IstUst),
                $"Flags (Wert {bu.BuTypes}) ungültig. (Konto mit Umsatzsteuer und kein impliziter Steuerschlüssel)"),
            FailIf(bu.HasFlag(BuTypes.Stornobu) && bu.HasFlag(BuTypes.Abweich),
                $"Flags (Wert {bu.BuTypes}) ungültig. (Storno- und Inaktivierungsschlüssel)"),
            FailIf(!bu.HasFlag(BuTypes.IstUst)
                   && !bu.HasFlag(BuTypes.PersUst)
                   && bu.HasFlag(BuTypes.Skonto), $"Flags (Wert {bu.BuTypes}) ungültig. (Weder impliziter noch Konto-Steuerschlüssel, aber Skonto-USTK)==1)"),
            FailIf(bu.HasFlag(BuTypes.IstUst) &&
                   (bu.HasFlag(BuTypes.PersUst) || bu.HasFlag(BuTypes.KzAustausch)) && bu.HasFlag(BuTypes.Skonto),
                $"Flags (Wert {bu.BuTypes}) ungültig. (Sowohl impliziter Konto-Steuerschlüssel " +
                "als auch Skonto-Steuerschlüssel)"),
            FailIf(invalidCombination, $"Flags (Wert {bu.BuTypes}) ungültig !"),
            FailIf(!bu.HasFlag(BuTypes.Sepa) && (bu.DtaKto != 0 || bu.DtaGgk != 0
                                                                   || !string.IsNullOrEmpty(bu.DtaTxt)),
                "DTA-Flag nicht gesetzt, aber DTA-Konto/-Ggk oder -Text eingetragen."));
    }

    /// <summary> replace ´ and ` by ' and replace \ by / </summary>
    private string FixComment(string? comment)
    {
        // Null becomes an empty string. Replacing and trimming happen only when ContainsString
        // reports a match, so a comment without those characters keeps its surrounding whitespace.
        comment ??= "";
        if (comment.ContainsString("´`\\"))
        {
            //Hochkomma ist Trennzeichen
            comment = comment.Replace("´", "'");
            comment = comment.Replace("`", "'");
            comment = comment.Replace("\\", "/");
            comment = comment.Trim();
        }

        return comment;
    }
}
