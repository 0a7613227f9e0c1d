using ZalnoMex.Auswertung.Builder;

namespace ZalnoMex.BaseObjects;

/// <summary>
/// Parameters of a client that the dialogs and prints remember between runs (print ranges, options,
/// last UStVA transfer). Saved in the client file as SavedataDto member 5; the protobuf member
/// numbers are the file format and must not be renumbered.
/// </summary>
[ProtoContract]
public sealed class Param
{
    // OPOS list (OposPrintDlg); KtoVon also narrows the asset list to one account (AnlageVerDruckDlg)
    [ProtoMember(1)] public long KtoVon { get; set; }
    [ProtoMember(2)] public long KtoBis { get; set; }
    [ProtoMember(3)] public bool NurFaellige { get; set; }
    [ProtoMember(4)] public bool DatumSort { get; set; }
    [ProtoMember(5)] public bool Alphabetisch { get; set; }
    [ProtoMember(6)] public bool OffPosSaldo { get; set; }
    [ProtoMember(7)] public bool OffNegSaldo { get; set; }
    [ProtoMember(8)] public bool ShowGgk { get; set; }
    [ProtoMember(9)] public bool VorStichtag { get; set; }

    /// <summary>
    /// DateTime.MinValue: no key date.
    /// </summary>
    [ProtoMember(10)] public DateTime Stichtag { get; set; }

    // periods the account sheets print (AbrechnungsService.NewAbr)
    [ProtoMember(11)] public int AbrVon { get; set; }
    [ProtoMember(12)] public int AbrBis { get; set; }

    /// <summary>
    /// Folder of the last client export; null: not chosen yet.
    /// </summary>
    [ProtoMember(13)] public string ManSavePath { get; set; }

    // UStVA sending
    [ProtoMember(14)] public string EigeneSignaturPfad { get; set; } = "";
    [ProtoMember(15)] public string EigeneSignaturPass { get; set; } = "";
    [ProtoMember(16)] public DateTime UstvaSendezeit { get; set; }
    [ProtoMember(17)] public string UstvaTransfer { get; set; } = "";
    [ProtoMember(18)] public string ScheckKto { get; set; } = "";
    [ProtoMember(19)] public bool UstvaBerichtigt { get; set; }
    [ProtoMember(20)] public bool UstvaBelege { get; set; }
    [ProtoMember(21)] public bool UstvaKz26 { get; set; }
    [ProtoMember(22)] public bool UstvaKz29 { get; set; }

    // annual accounts
    [ProtoMember(23)] public BilParam BilParam { get; set; } = new();
    [ProtoMember(24)] public bool Vgz { get; set; }
    [ProtoMember(25)] public bool KeineSeitenzahlen { get; set; }
    [ProtoMember(26)] public bool PageNrs { get; set; }
    [ProtoMember(27)] public int PageNr1 { get; set; }
    [ProtoMember(28)] public string Unternehmensart { get; set; } = "";
    [ProtoMember(29)] public string Rechtsform { get; set; } = "";
    [ProtoMember(30)] public bool GuvNach41 { get; set; }
    [ProtoMember(31)] public int KtoRahmen { get; set; }

    // asset list (AnlageVerDruckDlg)
    [ProtoMember(32)] public bool AusgabeGerafft { get; set; }
    [ProtoMember(33)] public bool AusgabeAfa { get; set; }
    [ProtoMember(34)] public bool AusgabeNr { get; set; }
    [ProtoMember(35)] public bool LeerzeilenEinfuegen { get; set; }

    /// <summary>
    /// PayPal import: text of a transaction kind -> (account, counter account).
    /// </summary>
    [ProtoMember(36)] public Dictionary<string, Tuple<long, long>> PaypalZuordnung { get; set; } = new();

    /// <summary>
    /// Copy whose PayPal table can be changed without changing this one.
    /// </summary>
    public Param Clone()
    {
        var p = (Param)MemberwiseClone();
        p.PaypalZuordnung = new Dictionary<string, Tuple<long, long>>(PaypalZuordnung);
        return p;
    }

    private object Werte() =>
        (KtoVon, KtoBis, NurFaellige, DatumSort, Alphabetisch, OffPosSaldo, OffNegSaldo, ShowGgk, VorStichtag, Stichtag,
         AbrVon, AbrBis, ManSavePath, EigeneSignaturPfad, EigeneSignaturPass, UstvaSendezeit, UstvaTransfer, ScheckKto,
         UstvaBerichtigt, UstvaBelege, UstvaKz26, UstvaKz29, BilParam, Vgz, KeineSeitenzahlen, PageNrs, PageNr1,
         Unternehmensart, Rechtsform, GuvNach41, KtoRahmen, AusgabeGerafft, AusgabeAfa, AusgabeNr, LeerzeilenEinfuegen);

    public override bool Equals(object obj) =>
        obj is Param other && Werte().Equals(other.Werte())
                           && PaypalZuordnung.Count == other.PaypalZuordnung.Count
                           && PaypalZuordnung.All(x => other.PaypalZuordnung.TryGetValue(x.Key, out var v) && Equals(v, x.Value));

    public override int GetHashCode() => Werte().GetHashCode();
}
