/*
 * Holds one fixed asset's master data and yearly amounts as a record and computes its
 * depreciation. Jahresuebernahme rolls the record into a new year by folding additions, disposals
 * and prior depreciation into BuchVj and Gafa. GetAfa then derives the year's depreciation for a
 * fiscal-year window from Art, Satz, Nd, Datum and those amounts. Verify checks field ranges, and
 * operator + sums the amount fields of two records into a copy of the first. None of these methods
 * modifies the instance it is called on: Jahresuebernahme and + return new records.
 */
using System;
using NodaTime;
using Utilities;
using Utilities.Results;

namespace ZalnoMex.BaseObjects;

/// <summary>
/// Anlageobjekt
/// </summary>
public record Anlage {

    /// <summary>
    /// Sets all defaults through the parameterless constructor first, then overrides only Nr.
    /// </summary>
    public Anlage(int nr) : this() {
        Nr = nr;

    }

    /// <summary>
    /// Datum starts at Konstanten.MinDate, which Verify rejects, so a real date must be set before
    /// the record passes validation. Each instance gets a fresh Guid as Id, and AfaIdx starts at
    /// -1.
    /// </summary>
    public Anlage() {
        Nr = 0;
        Art = 0;
        Monatsregel = true;
        Nd = 0;
        AfaIdx = -1;
        Id = Guid.NewGuid();
        Text = "";
        ArtKuerzel = "";
        Comment = "";
        Notiz = "";
        Datum = Konstanten.MinDate;
    }

    /// <summary>
    /// Nummer
    /// </summary>
    public int Nr { get; init; }

    /// <summary>
    /// Text
    /// </summary>
    public string Text { get; set; }

    /// <summary>
    /// Anlagedatum
    /// </summary>
    public LocalDate Datum { get; set; }

    /// <summary>
    /// Nummer der AfA-Methode
    /// </summary>
    public byte Art { get; init; }

    /// <summary>
    /// AfA-Art in Kurzform
    /// </summary>
    public string ArtKuerzel { get; init; }

    /// <summary>
    /// Kommentar-Text
    /// </summary>
    public string Comment { get; init; }

    /// <summary>
    /// AfA nach Monatsmethode?
    /// </summary>
    public bool Monatsregel { get; init; }

    /// <summary>
    /// Fibunummer
    /// </summary>
    public long Eb { get; init; }

    /// <summary>
    /// Nutzungsdauer in Jahren
    /// </summary>
    public int Nd { get; set; }

    /// <summary>
    /// Index im Parneter-Array
    /// </summary>
    public int AfaIdx { get; init; }

    /// <summary>
    /// Anlagennotiz
    /// </summary>
    public string Notiz { get; init; }

    /// <summary>
    /// Buchwert am Jahresanfang
    /// </summary>
    public decimal BuchVj { get; set; }

    /// <summary>
    /// AfA des Jahres
    /// </summary>
    public decimal Afa { get; set; }

    /// <summary>
    /// Buchwert am Jahresende
    /// </summary>
    public decimal BwEnde { get; set; }

    /// <summary>
    /// Bisherige AfA
    /// </summary>
    public decimal Gafa { get; init; }

    /// <summary>
    /// Sonder-AfA
    /// </summary>
    public decimal Safa { get; init; }

    /// <summary>
    /// Zugang im Jahr
    /// </summary>
    public decimal Zugang { get; set; }

    /// <summary>
    /// Abgang im Jahr
    /// </summary>
    public decimal Abgang { get; set; }

    /// <summary>
    /// AfA-Satz in Prozent
    /// </summary>
    public decimal Satz { get; init; }

    /// <summary>
    /// Anshaffungs-/Herstellkosten
    /// </summary>
    public decimal Ahk { get; set; }

    /// <summary>
    /// Anschaffungs-/Herstellkosten
    /// </summary>
    public decimal Kosten { get; init; }

    /// <summary>
    /// Sonder-AfA laufend
    /// </summary>
    public decimal SafaLfd { get; init; }

    /// <summary>
    /// GetHashCode depends on this value alone, and the copies made by + and Jahresuebernahme keep
    /// the same Id.
    /// </summary>
    public Guid Id { get; init; }

    /// <summary>
    /// Werte kumulieren
    /// </summary>
    /// <param name="a">erste Anlage</param>
    /// <param name="b">zweite Anlage</param>
    public static Anlage operator +(Anlage a, Anlage b) {
        // new Anlage(a) copies every property of a, including Id, Nr, Text and Datum, so only the
        // listed amounts and Satz combine values from b; everything else comes from a.
        return new Anlage(a) {
            BuchVj = a.BuchVj + b.BuchVj,
            Afa = a.Afa + b.Afa,
            BwEnde = a.BwEnde + b.BwEnde,
            Gafa = a.Gafa + b.Gafa,
            Safa = a.Safa + b.Safa,
            Zugang = a.Zugang + b.Zugang,
            Abgang = a.Abgang + b.Abgang,
            Satz = a.Satz + b.Satz,
            Ahk = a.Ahk + b.Ahk,
            Kosten = a.Kosten + b.Kosten,
            SafaLfd = a.SafaLfd + b.SafaLfd
        };
    }

    /// <summary>
    /// Only Id feeds the hash, so two records with equal amounts but different Ids hash
    /// differently.
    /// </summary>
    public override int GetHashCode() {
        return Id.GetHashCode();
    }

    /// <summary>
    /// Datenplausibilitt prüfen
    /// </summary>
    public Result Verify() {
        // Result.Combine gathers all eight checks, so one call reports every violated rule; each
        // FailIf fails when its condition is true. Nr must lie in 0..1000000 and Nd in 0..99, Ahk
        // in 0..100_000_000_000, Zugang and Abgang are bounded in magnitude, and Text may have at
        // most 24 characters.
        return Result.Combine(
            Result.FailIf(Nr is not (>= 0 and <= 1000000), "Anlagenummer max. sechstellig möglich."),
            Result.FailIf(Ahk < 0, "AK/HK muss positiv sein."),
            Result.FailIf(Ahk > 100_000_000_000, "AK/HK größer eine Mrd. nicht möglich."),
            Result.FailIf(Datum == Konstanten.MinDate, "Anlagedatum muss nach 01.01.1970 liegen."),
            Result.FailIf(Math.Abs(Zugang) > 100_000_000_000, "Zugang größer eine Mrd. nicht möglich."),
            Result.FailIf(Math.Abs(Abgang) > 100_000_000_000, "Abgang größer eine Mrd. nicht möglich."),
            Result.FailIf(Text.Length > 24, "Textlänge größer als 24 Buchstaben."),
            Result.FailIf(Nd is not (>= 0 and <= 99), "Als Nutzungsdauer nur 0..99 Jahre zulässig."));
    }

    /// <summary>
    /// Jahresübernahme mit AfA
    /// </summary>
    /// <param name="altAfa">AfA aus den Vorjahren</param>
    /// <param name="ktoSaldo">Kontosaldo</param>
    /// <param name="isGwg">Geringwertiges Wirtschaftsgut (GWG)?</param>
    public Anlage Jahresuebernahme(decimal altAfa, decimal ktoSaldo, bool isGwg) {
        // All changes go into copies, so this is never modified.
        Anlage a = this;
        // A GWG with no depreciation, addition or disposal this year takes its opening book value
        // directly from the account balance instead of rolling it forward.
        if (isGwg && a.Afa == 0 && a.Zugang == 0 && a.Abgang == 0) {
            a = new Anlage(a) {
                BuchVj = ktoSaldo,
                Gafa = 0,
                Safa = 0,
                Zugang = 0,
                Abgang = 0
            };
        } else {
            // Rolls the values forward: BuchVj 1000, Zugang 200, Abgang 0 and altAfa 300 give
            // BuchVj 900, with Gafa raised by 300. The year's movements and Safa are cleared,
            // while Afa carries over unchanged in both branches.
            a = new Anlage(a) {
                BuchVj = a.BuchVj + a.Zugang - a.Abgang - altAfa,
                Gafa = a.Gafa + altAfa,
                Zugang = 0,
                Abgang = 0,
                Safa = 0
            };
        }

        return a;
    }

    /// <summary>
    /// AfA-Betrag für den Zeitraum
    /// </summary>
    /// <param name="wjAnfang">Anfangsdatum Wirtschaftsjahr</param>
    /// <param name="wjEnde">Endedatum Wirtschaftsjahr</param>
    /// <returns>AfA-Betrag</returns>
    public decimal GetAfa(LocalDate wjAnfang, LocalDate wjEnde) {
        // rag and b are set only on the Art 1 path; while they stay 0, the rag > b override after
        // the switch does not fire.
        decimal afa = default;
        decimal a;
        decimal b = default;
        decimal rag = default;

        switch (Art) {
            case 0 or 1: {
                LocalDate afangDat = wjAnfang;
                LocalDate endeDat = wjEnde;

                // Months from Datum to the fiscal year end, as counted by
                // DatumFkt.GetMonateZwischen; jahre is this count in whole years.
                long mongeh = DatumFkt.GetMonateZwischen(Datum, endeDat);
                long jahre = mongeh / 12;
                // moqqvj drops the current year, and the block below rounds its leftover months up
                // to a half or full year. For example, mongeh 40 gives moqqvj 28, moqj 2 and monqj
                // 4, so moqj becomes 30 months already used.
                long moqqvj = mongeh - 12;
                long moqj = moqqvj / 12;

                long monqj = moqqvj % 12;
                if (monqj != 0) {
                    if (monqj <= 6) {
                        moqj = moqj * 12 + 6;
                    } else {
                        moqj = moqj * 12 + 12;
                    }
                } else {
                    moqj = moqj * 12;
                }

                // Remaining life in months, floored at 12; Nd 5 with moqj 30 gives 30.
                long monnd = Nd * 12 - moqj;
                if (monnd < 12) {
                    monnd = 12;
                }

                // For Art 1, compares the rate-based amount b with straight-line depreciation over
                // the remaining months, rag. With BuchVj 12000, Zugang 0, Satz 2000 and monnd 30,
                // b is 2400 and rag is 4800, so rag wins. The remainders modulo 100 of BuchVj and
                // Zugang are then added, and break leaves the result to the rag > b check after
                // the switch.
                if (Art == 1 && BuchVj > 100 && Datum <= endeDat && Nd >= 1) {
                    b = (BuchVj + Zugang) * Satz / 10000;
                    rag = (BuchVj + Zugang) * 12 / monnd;
                    if (rag > b) {
                        rag = rag + BuchVj % 100;
                        rag = rag + Zugang % 100;
                        break;
                    }
                }

                // Art 0 uses Ahk as the base, unless Safa exists and at least five years have
                // passed, in which case it uses the current book value. Art 1 uses the book value
                // except in the acquisition year, where it uses Ahk.
                decimal biswert;
                if (Art == 0) {
                    if (Safa > 0 && jahre >= 5) {
                        biswert = BuchVj + Zugang;
                    } else {
                        biswert = Ahk;
                    }
                } else {
                    biswert = BuchVj + Zugang;
                    if (Datum >= afangDat && Datum <= endeDat) {
                        biswert = Ahk;
                    }
                }

                // The asset was acquired inside this fiscal year, so only part of the yearly
                // amount applies.
                if (Datum >= afangDat && Datum <= endeDat) {
                    if (!Monatsregel) {
                        // Months become running indices (year*12 + month) so gaps can cross year
                        // boundaries. Fewer than 6 months to the year end halves the rate; July to
                        // December gives 5, so the half rate applies.
                        int x = Datum.Month + (Datum.Year * 12);
                        int y = wjEnde.Month + (wjEnde.Year * 12);
                        if (x <= y) {
                            int mon = y - x < 6
                                ? 2
                                : 1;
                            a = biswert * Satz / mon / 10000;
                        } else {
                            a = 0;
                        }
                    } else {
                        // Counts months inclusively: March with a December year end gives y = 1 -
                        // 3 + 12 = 10 twelfths of the yearly amount.
                        int x = Datum.Month + (Datum.Year * 12);
                        int y = 1 - x + wjEnde.Month + (wjEnde.Year * 12);
                        a = biswert * Satz / 12 * y / 10000;
                    }
                } else {
                    // In later years, Art 0 with Safa after five years spreads the base evenly
                    // over monnd; otherwise Satz is applied to the base.
                    if (Safa > 0 && jahre >= 5 && Art == 0) {
                        a = biswert * 12 / monnd;
                    } else {
                        a = biswert * Satz / 10000;
                    }

                    // A fiscal year shorter than 12 months scales a, rag and b proportionally, so
                    // 6 months halves each of them.
                    long mon = DatumFkt.GetMonateZwischen(afangDat, endeDat);
                    if (mon < 12) {
                        a = a * mon / 12;
                        rag = rag * mon / 12;
                        b = b * mon / 12;
                    }
                }

                decimal an = a;
                // bn is the value left after a. If it is not a multiple of 100, its remainder is
                // added to the charge so the leftover lands on a multiple of 100; bn 1234.5 adds
                // 34.5 and leaves 1200.
                decimal bn = BuchVj + Zugang - Abgang - a;
                if (bn % 100 != 0) {
                    bn = BuchVj + Zugang - Abgang - an;
                    afa = an + bn % 100;
                } else {
                    afa = an;
                }

                break;
            }
            // Art 2 and 3 reuse the Afa already stored on the record; any other unknown Art yields
            // 0 before Safa is added.
            case 2 or 3: {
                afa = Afa;
                break;
            }
            default: {
                afa = 0;
                break;
            }
        }

        // Safa is added for every Art; when the Art 1 comparison chose rag, rag replaces the
        // computed amount.
        afa += Safa;
        if (rag > b) {
            afa = rag + Safa;
        }

        // Caps the charge at the available value. For Art other than 2 and 3 without a disposal,
        // afa + a - 100 leaves exactly 100, or the charge is 0 when BuchVj is below 100. Otherwise
        // the charge is cut so exactly 0 remains.
        a = BuchVj + Zugang - Abgang - afa;
        if (a <= 0) {
            if (Art != 2 && Art != 3 && Abgang == 0) {
                if (BuchVj < 100) {
                    afa = 0;
                } else {
                    afa = afa + a - 100;
                }
            } else {
                afa = afa + a;
            }
        }

        return afa;
    }
}
