using ZalnoMex.ValueObjects;
using NodaTime;
using Utilities;
using Utilities.Enums;

namespace ZalnoMex.BaseObjects;

/// <summary>
/// Arguments for a transaction
/// </summary>
public class BuArgs 
{
    /// <inheritdoc cref="BuArgs"/>
    public BuArgs(long konto, Gegenkonto ggKonto, BuchungsBetrag betrag, LocalDate date, int abr) : this(0, konto, ggKonto, betrag, date, abr)
    { 
    }

    /// <inheritdoc cref="BuArgs"/>
    public BuArgs(byte stellen, long konto, Gegenkonto ggKonto, BuchungsBetrag betrag, LocalDate date, int abr)
    {
        // Stellen is kept exactly as passed; the five-argument constructor chains here with 0 and
        // the parameterless one with 5, so callers that need decimals must say so.
        Stellen = stellen;
        Konto = konto;
        GgKonto = ggKonto;
        Betrag = betrag;
        Date = date;
        Abr = abr;
        // All optional fields start null so that "not set" stays distinct from zero or empty; code
        // reading these should treat null as absent, not as a default value.
        Beleg = null;
        Comment = null;
        Kst = null;
        // Flags is a nullable BuTypes, so no type or status is implied until a caller assigns one.
        Flags = null;
        Skonto = null;
        DtaTxt = null;
        DtaKto = null;
        DtaGgk = null;
        Nummer = null;
        UstId = null;
        Iban = null;
        RechDatum = null;
        Beleg2 = null;     
        Kz = null;
        Kreis = null;
        Kreis2 = null;
        Kstv = null;
        Anlage = null;
        AuszifferKto = null;
        AuszifferGgk = null;
        // Update starts null rather than an empty list, so collecting account changes requires
        // creating the list first.
        Update = null;
    }

    /// <inheritdoc cref="BuArgs"/>
    public BuArgs() : this(5, 0L, Gegenkonto.Empty, BuchungsBetrag.From(1m), Konstanten.MinDate, 0)
    {
    }

    /// <summary>
    /// number of decimals 
    /// </summary>
    public byte Stellen { get; set; }
    
    /// <summary>
    /// Account (Default)
    /// </summary>
    public long Konto { get; set; } 
    
    /// <summary>
    /// counter-account
    /// </summary>
    public Gegenkonto GgKonto { get; set; }
    
    /// <summary>
    /// transaction value
    /// </summary>
    public BuchungsBetrag Betrag { get; set; }
    
    /// <summary>
    /// date
    /// </summary>
    public LocalDate Date { get; set; }
    
    /// <summary>
    /// year of posting (range)
    /// </summary>
    public int Abr { get; set; }
    
    /// <summary>
    /// issue
    /// </summary>
    public string? Beleg { get; set; }
    
    /// <summary>
    /// comment
    /// </summary>
    public string? Comment { get; set; }
    
    /// <summary>
    /// cost center
    /// </summary>
    public int? Kst { get; init; }
    
    /// <summary>
    /// Type / status
    /// </summary>
    public BuTypes? Flags { get; set; }
    
    /// <summary>
    /// cash discount
    /// </summary>
    public decimal? Skonto { get; set; }

    /// <summary>
    /// cash discount account
    /// </summary>
    public long? SkontoKonto { get; set; }
    
    /// <summary>
    /// text for transfers
    /// </summary>
    public string? DtaTxt { get; set; }
    
    /// <summary>
    /// recipient account number for DTAUS
    /// </summary>
    public long? DtaKto { get; set; }
    
    /// <summary>
    /// recipient bank sort code for DTAUS
    /// </summary>
    public long? DtaGgk { get; set; }
    
    /// <summary>
    /// a number communicated with the transaction
    /// </summary>
    public int? Nummer { get; set; }
    
    /// <summary>
    /// Recipient's VAT number
    /// </summary>
    public string? UstId { get; init; }
    
    /// <summary>
    /// IBAN
    /// </summary>
    public string? Iban { get; set; }
    
    /// <summary>
    /// invoice date for depreciation
    /// </summary>
    public LocalDate? RechDatum { get; init; }
    
    /// <summary>
    /// second doc number
    /// </summary>
    public string? Beleg2 { get; init; }
    
    /// <summary>
    /// tax key 1
    /// </summary>
    public int? Kz { get; set; }
    
    /// <summary>
    /// Circle 1
    /// </summary>
    public int? Kreis { get; set; }
    
    /// <summary>
    /// Circle 2
    /// </summary>
    public int? Kreis2 { get; set; }
    
    /// <summary>
    /// cost unit
    /// </summary>
    public string? Kstv { get; set; }
    
    /// <summary>
    /// Editor id
    /// </summary>
    public long? Buk { get; set; }
    
    /// <summary>
    /// Due date
    /// </summary>
    public LocalDate? Faelligkeit { get; set; }
    
    /// <summary>
    /// Asset number for the asset administration
    /// </summary>
    public int? Anlage { get; set; }
    
    /// <summary>
    /// Serial number for the account (from FiBu year opening)
    /// </summary>
    public int? AuszifferKto { get; set; }
    
    /// <summary>
    /// Serial number for the countr account (from FiBu year opening)
    /// </summary>
    public int? AuszifferGgk { get; set; }
    
    /// <summary>
    /// Changes to Konto objects entailed can be collected here
    /// <remarks>Required when only a BuchungsArgumentsObject is excepted, e.g. by AddTransaction()</remarks>
    /// </summary>
    public List<UpdateKonto>? Update { get; set; }
    
    /// <summary>
    /// Extracts a BuArgs from a Bu
    /// </summary>
    /// <param name="bu"></param>
    /// <returns></returns>
    public static BuArgs FromBu(Bu bu)
    {
        // Every field of the posting is copied except SkontoKonto, Buk and Faelligkeit, which this
        // constructor leaves null and the initializer does not set. Update is assigned by
        // reference, so the new arguments and the posting share one list of account changes.
        return new BuArgs(bu.Stellen, bu.Konto, bu.GgKonto, bu.Betrag,
            bu.Date, bu.Abr)
        {
            Beleg = bu.Beleg,
            Comment = bu.Comment,
            Kst = bu.Kst,
            Flags = bu.BuTypes,
            Skonto = bu.Skonto,
            DtaTxt = bu.DtaTxt,
            DtaKto = bu.DtaKto,
            DtaGgk = bu.DtaGgk,
            Nummer = bu.Nummer,
            UstId = bu.UstId,
            Iban = bu.Iban,
            RechDatum = bu.RechDatum,
            Beleg2 = bu.Beleg2,
            Kz = bu.Kz,
            Kreis = bu.Kreis,
            Kreis2 = bu.Kreis2,
            Kstv = bu.Kstv,
            Anlage = bu.Anlage,
            AuszifferKto = bu.AuszifferKto,
            AuszifferGgk = bu.AuszifferGgk,
            Update = bu.Update,
        };
    }
}
