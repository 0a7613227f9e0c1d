/*
 * Holds one client's settings for one fiscal year as an immutable record, plus the list of
 * accounting periods (Abr) numbered from 1. The constructor fills in defaults and seeds a single
 * period that ends on the last day of the fiscal year's first month. Period lookups go through
 * GetAbr, which returns a Result. GetAbrVon and GetAbrBis chain on that lookup, and a period's
 * start is derived from the previous period's end. GetAktAbr and GetAktAbrVon unwrap the lookup
 * for AktAbrNr; on failure they log an error and return a fallback value instead of failing.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using NodaTime;
using Serilog;
using Utilities;
using Utilities.Enums;
using Utilities.Results;

namespace ZalnoMex.BaseObjects;

public sealed record Fst
{
    public const int MaxNAbr = 99;

    /// <summary>
    /// Delegates with ktr 0, stellen 0, fiscal year 0 and an empty name, so all defaults come from
    /// the main constructor.
    /// </summary>
    public Fst()
        : this(0, 0, 0, "") { }

    public Fst(int ktr, byte stellen, int wj, string name)
    {
        Ktr = ktr;
        Stellen = stellen;
        Wj = wj;
        ShowAllAbr = true;
        Waehrung = "EUR";
        Bilanz5 = true;
        Flags = 0;
        AktAbrNr = 0;
        // The fiscal year is always taken as the calendar year wj, from January 1 to December 31.
        WjAnfang = new LocalDate(wj, 1, 1);
        WjEnde = new LocalDate(wj, 12, 31);
        // The same name fills both MaNr and Name; SelectedNr later reads MaNr back.
        MandantenAdresse = new Adresse { MaNr = name, Name = name };
        FirmenAdresse = new Adresse();
        BeraterAdresse = new Adresse();
        MahnTage = new Mahntage();
        Faelligkeit = 14;
        MahnZinssatz = decimal.Zero;
        ZinsAbMahnstufe = 0;
        Kst = new List<Kst>();
        BwaData = ValueList<BwaData>.Empty;
        BankBuchungSperrenDat = Konstanten.MinDate;
        Skontogrenze = 500;
        Aveuer = new AvEuerP();
        GuvUnterpostenOw = new Dictionary<int, string>();
        RegEmulator = new Dictionary<long, byte[]>();
        SavedAbrBu = new Dictionary<byte, IReadOnlyList<Bu>>();
        SelectedWaehrungen = new Dictionary<string, string> { { "EUR", "Euro" } };
        Wechselkurse = new Dictionary<string, IReadOnlyDictionary<string, decimal>>();
        Gesellschafter = new Gesellschafter();
        // The seeded period 1 ends on the last day of WjAnfang's month; for wj 2023 that is
        // January 2023 with 31 days, so Bis is 2023-01-31.
        var a =
            new Abr(
                1,
                new LocalDate(
                    WjAnfang.Year,
                    WjAnfang.Month,
                    CalendarSystem.Iso.GetDaysInMonth(WjAnfang.Year, WjAnfang.Month)
                )
            );
        AbrAr = new List<Abr> { a };
        // Set after AbrAr exists so the current period points at the seeded entry, replacing the 0
        // assigned above.
        AktAbrNr = 1;
        Id = Guid.Empty;
    }

    /// <summary>
    /// Scale factor derived from Stellen; GetGwg multiplies its base amount by it.
    /// </summary>
    public int StellenMult => Help.GetStellenMult(Stellen);

    public string SelectedNr => MandantenAdresse.MaNr;

    public bool ShowAllAbr { get; init; }
    public byte Stellen { get; init; }
    public int Ktr { get; init; }
    public bool AbrSperren { get; init; }
    public bool WdkBu { get; init; }
    public string Waehrung { get; init; }
    public byte AktAbrNr { get; init; }
    public IReadOnlyList<Abr> AbrAr { get; init; }
    public int Wj { get; init; }
    public bool KontenSperren { get; init; }
    public byte PersSplit { get; init; }
    public byte Flags { get; init; }
    public bool Estg43 { get; init; }
    public int Skontogrenze { get; init; }
    public byte CapitalsMode { get; init; }
    public bool InkrBeleg { get; init; }
    public bool IsKst { get; init; }
    public bool Bilanz5 { get; init; }
    public bool ReadOnly { get; init; }
    public bool UseEbSammel { get; init; }
    public bool SammlerAufloesen { get; init; }
    public byte UstvaZeitraum { get; init; }
    // switched by StammdatenService.SetFstFlag; not stored in the client file
    public bool VkrBeleg { get; init; }
    public bool Umlagesaetze { get; init; }
    public bool KontoAkt { get; init; }
    public bool BewirtungUeber70 { get; init; }
    public bool ShowKst { get; init; }
    public bool ShowTransferFields { get; init; }
    public Adresse MandantenAdresse { get; init; }
    public Adresse BeraterAdresse { get; init; }
    public Adresse FirmenAdresse { get; init; }
    public bool UstIst { get; init; }
    public byte KtoDruck { get; init; }
    public bool UseAdrDb { get; init; }
    public int Faelligkeit { get; init; }
    public byte ZinsAbMahnstufe { get; init; }
    public IReadOnlyList<Kst> Kst { get; init; }
    public ValueList<BwaData> BwaData { get; init; }
    public IReadOnlyDictionary<int, string> GuvUnterpostenOw { get; init; }
    public LocalDate WjAnfang { get; init; }
    public LocalDate WjEnde { get; init; }
    public LocalDate BankBuchungSperrenDat { get; init; }
    public IReadOnlyDictionary<long, byte[]> RegEmulator { get; init; }
    public IReadOnlyDictionary<byte, IReadOnlyList<Bu>> SavedAbrBu { get; init; }
    public IReadOnlyDictionary<string, string> SelectedWaehrungen { get; init; }
    public AvEuerP Aveuer { get; init; }
    public decimal Verwaltungsgebuehr { get; init; }
    public decimal MahnZinssatz { get; init; }
    public Gesellschafter Gesellschafter { get; init; }
    public Mahntage MahnTage { get; init; }
    public IReadOnlyDictionary<string, IReadOnlyDictionary<string, decimal>> Wechselkurse { get; init; }
    public Guid Id { get; init; }
    public Guid OwnerId { get; init; }
    public Guid MandantId { get; init; }

    [SuppressMessage("ReSharper", "RedundantAssignment")]
    public bool Equals(Fst other)
    {
        if (other is null)
        {
            return false;
        }

        var ret = true;
        // SequenceEqual is order-sensitive, so the same entries in a different order compare
        // unequal.
        ret &= BwaData.SequenceEqual(other.BwaData);
        ret &= AbrAr.SequenceEqual(other.AbrAr);
        ret &= AktAbrNr == other.AktAbrNr;
        ret &= AbrSperren == other.AbrSperren;
        ret &= Aveuer.Equals(other.Aveuer);
        ret &= BankBuchungSperrenDat == other.BankBuchungSperrenDat;
        ret &= BeraterAdresse.Equals(other.BeraterAdresse);
        ret &= Bilanz5 == other.Bilanz5;
        ret &= CapitalsMode == other.CapitalsMode;
        ret &= Estg43 == other.Estg43;
        ret &= FirmenAdresse.Equals(other.FirmenAdresse);
        ret &= Faelligkeit == other.Faelligkeit;
        ret &= Flags == other.Flags;
        // Equal counts plus no key/value pair of this dictionary missing from the other's pairs
        // means both hold the same pairs regardless of order; the same check is repeated for the
        // other dictionaries below.
        ret &= GuvUnterpostenOw.Count == other.GuvUnterpostenOw.Count && !GuvUnterpostenOw.Except(other.GuvUnterpostenOw).Any();
        ret &= InkrBeleg == other.InkrBeleg;
        ret &= IsKst == other.IsKst;
        ret &= KontenSperren == other.KontenSperren;
        ret &= Kst.SequenceEqual(other.Kst);
        ret &= KtoDruck == other.KtoDruck;
        ret &= Ktr == other.Ktr;
        ret &= MandantenAdresse.Equals(other.MandantenAdresse);
        ret &= MahnTage == other.MahnTage;
        ret &= MahnZinssatz == other.MahnZinssatz;
        ret &= PersSplit == other.PersSplit;
        ret &= ReadOnly == other.ReadOnly;
        ret &= SammlerAufloesen == other.SammlerAufloesen;
        ret &= ShowAllAbr == other.ShowAllAbr;
        ret &= Skontogrenze == other.Skontogrenze;
        ret &= Stellen == other.Stellen;
        ret &= UseAdrDb == other.UseAdrDb;
        ret &= UseEbSammel == other.UseEbSammel;
        ret &= UstIst == other.UstIst;
        ret &= UstvaZeitraum == other.UstvaZeitraum;
        ret &= Verwaltungsgebuehr == other.Verwaltungsgebuehr;
        ret &= Waehrung == other.Waehrung;
        ret &= WdkBu == other.WdkBu;
        ret &= Wj == other.Wj;
        ret &= WjAnfang == other.WjAnfang;
        ret &= WjEnde == other.WjEnde;
        ret &= ZinsAbMahnstufe == other.ZinsAbMahnstufe;
        ret &= SelectedWaehrungen.Count == other.SelectedWaehrungen.Count && !SelectedWaehrungen.Except(other.SelectedWaehrungen).Any();
        ret &= Wechselkurse.Count == other.Wechselkurse.Count && !Wechselkurse.Except(other.Wechselkurse).Any();
        ret &= RegEmulator.Count == other.RegEmulator.Count && !RegEmulator.Except(other.RegEmulator).Any();
        ret &= SavedAbrBu.Count == other.SavedAbrBu.Count && !SavedAbrBu.Except(other.SavedAbrBu).Any();
        // Gesellschafter is compared as an enumerated sequence, element by element in order.
        ret &= Gesellschafter.SequenceEqual(other.Gesellschafter);
        return ret;
    }

    public override int GetHashCode()
    {
        var hash = new HashCode();
        hash.Add(ShowAllAbr);
        hash.Add(Stellen);
        hash.Add(Ktr);
        hash.Add(AbrSperren);
        hash.Add(WdkBu);
        hash.Add(Waehrung);
        hash.Add(AktAbrNr);
        hash.Add(AbrAr);
        hash.Add(Wj);
        hash.Add(KontenSperren);
        hash.Add(PersSplit);
        hash.Add(Flags);
        hash.Add(Estg43);
        hash.Add(Skontogrenze);
        hash.Add(CapitalsMode);
        hash.Add(InkrBeleg);
        hash.Add(IsKst);
        hash.Add(Bilanz5);
        hash.Add(ReadOnly);
        hash.Add(UseEbSammel);
        hash.Add(SammlerAufloesen);
        hash.Add(UstvaZeitraum);
        hash.Add(MandantenAdresse);
        hash.Add(BeraterAdresse);
        hash.Add(FirmenAdresse);
        hash.Add(UstIst);
        hash.Add(KtoDruck);
        hash.Add(UseAdrDb);
        hash.Add(Faelligkeit);
        hash.Add(ZinsAbMahnstufe);
        hash.Add(Kst);
        hash.Add(BwaData);
        hash.Add(GuvUnterpostenOw);
        hash.Add(WjAnfang);
        hash.Add(WjEnde);
        hash.Add(BankBuchungSperrenDat);
        hash.Add(RegEmulator);
        hash.Add(SavedAbrBu);
        hash.Add(SelectedWaehrungen);
        hash.Add(Aveuer);
        hash.Add(Verwaltungsgebuehr);
        hash.Add(MahnZinssatz);
        hash.Add(Gesellschafter);
        hash.Add(MahnTage);
        hash.Add(Wechselkurse);
        return hash.ToHashCode();
    }

    public byte GetLastAbrNr()
    {
        // Returns the highest Nr in AbrAr rather than the last entry, or 0 when the list is empty;
        // for periods 1, 3, 2 it returns 3.
        return (byte?)(AbrAr.Count > 0 ? AbrAr.Max(x => x.Nr) : 0) ?? 0;
    }

    public int GetAbrFest()
    {
        // Picks the last period in list order whose Festseit differs from Konstanten.MinDate and
        // returns its Nr, or 0 when there is none.
        return AbrAr.LastOrDefault(x => x.Festseit != Konstanten.MinDate)?.Nr ?? 0;
    }

    public bool GetFlag(Settings welches)
    {
        // Bit test against Flags; with Flags 5 (binary 101), a setting valued 4 yields true and
        // one valued 2 yields false.
        return (Flags & (int)welches) != 0;
    }

    public string GetWjI()
    {
        // Builds the label from the year of WjAnfang, e.g. "I-2024"; GetWjD below does the same
        // with "D-".
        return $"I-{WjAnfang.Year}";
    }

    public string GetWjD()
    {
        return $"D-{WjAnfang.Year}";
    }

    public Result<LocalDate> GetAbrBis(int abrNr)
    {
        // A failed lookup passes through unchanged; otherwise the period's Bis is returned.
        return GetAbr(abrNr).Bind(x => x.Bis);
    }

    public Result<LocalDate> GetAbrVon(int abrNr)
    {
        // Period 1 always starts at WjAnfang, whatever its own Bis is.
        if (abrNr == 1)
        {
            return Result.Ok(WjAnfang);
        }

        // Every later period starts the day after the previous period's end, e.g. a previous Bis
        // of 2024-02-29 gives 2024-03-01. If the previous number is missing from AbrAr, the call
        // fails even when abrNr exists.
        return GetAbr(abrNr - 1).Bind(x => x.Bis.PlusDays(1));
    }

    public Result<Abr> GetAbr(int nr)
    {
        // Numbers below 1 are rejected before searching, so 0 and negatives always fail.
        if (nr < 1)
        {
            return Result.Fail<string>(
                "Abrechnungsnummer 0 gibt es nicht und darf es nicht geben !"
            );
        }

        // Matches by Nr, not list position; with duplicate numbers the first one in the list wins.
        var abr = AbrAr.FirstOrDefault(x => x.Nr == nr);
        if (abr is null)
        {
            return Result.Fail<string>(
                $"Konnte Abrechnungsstruktur fuer die Abrechnungs-\n nummer {nr} nicht finden."
            );
        }

        return Result.Ok(abr);
    }

    public string GetStNr()
    {
        // Returns the tax number when set, otherwise "n.v." for both null and empty.
        return !string.IsNullOrEmpty(MandantenAdresse.StNr)
            ? MandantenAdresse.StNr
            : "n.v.";
    }

    public (int z, int von) GetAbrFromMonth(int monat, int jahr)
    {
        // Matches on the month and year of a period's Bis. Both tuple values are the same period
        // number, and both are 0 when no period ends in that month.
        var x = AbrAr.FirstOrDefault(x => x.Bis.Year == jahr && x.Bis.Month == monat);
        var y = x?.Nr ?? 0;
        return (y, y);
    }

    public int GetGwg()
    {
        // The base amount is 480 for Ktr 3 and 670 for every other value, scaled by StellenMult.
        return (Ktr == 3 ? 480 : 670) * StellenMult;
    }

    public Abr GetAktAbr()
    {
        // AktAbrNr is a byte and is widened to int for the lookup.
        var x = GetAbr(AktAbrNr);
        if (x.Success)
        {
            return x.Value;
        }

        Log.Error("Schwerwiegender Fehler. Aktuelle Abrechnung nicht vorhanden");
        // The fallback carries number 0, which GetAbr itself would reject, so callers get a value
        // instead of an error result.
        return new Abr(0);
    }

    public LocalDate GetAktAbrBis()
    {
        return GetAktAbr().Bis;
    }

    public LocalDate GetAktAbrVon()
    {
        // Start date comes from GetAbrVon, so for periods after 1 it depends on the previous
        // period's Bis.
        var x = GetAbrVon(AktAbrNr);
        if (x.Success)
        {
            return x.Value;
        }

        Log.Error("Schwerwiegender Fehler. Aktuelle Abrechnung nicht vorhanden");
        // On failure the start falls back to Konstanten.MinDate after logging.
        return Konstanten.MinDate;
    }
}
