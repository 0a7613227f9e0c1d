namespace Utilities.Enums;

/// <summary>
/// Flags of an account (stored in the client file as KtoDto field 5). The chart of accounts
/// (ZalnoMex.KtrTab) sets them through its flag letters (ZalnoMex.Objects.KtrEntry) and the
/// positions; the rest are set on the account itself. Names that several places use for the same
/// thing are aliases of one value.
/// </summary>
[Flags]
public enum KtoType : long
{
    None = 0,
    /// <summary>Seed value of the chart flag letters; carries no bit.</summary>
    Erfolg = None,

    // Chart letter A: fixed-asset account (balance position 12xxx).
    Anlage = 1L << 0,
    Anlagekonto = Anlage,
    Anlegenvermögen = Anlage,

    // Chart letter B: bank account.
    Bank = 1L << 1,
    BANK = Bank,

    // Chart letter E: opening-balance account (takes only the opening basis).
    NurBasis = 1L << 2,
    EB = NurBasis,
    Eb = NurBasis,
    Eroeffnung = NurBasis,

    // Chart letter K.
    RStorno = 1L << 3,

    // Chart letter M: taxable account without an automatic tax key of its own.
    Mwstpfl = 1L << 4,
    UstPflichtig = Mwstpfl,

    // Chart letter N.
    FromJah = 1L << 5,

    // Chart letter R: reserved number, text "RESERVIERT".
    Reserve = 1L << 6,
    Reserved = Reserve,

    // Chart letter S: cash-discount account.
    Skonto = 1L << 7,

    // VAT account (takes no tax key of its own).
    Ust = 1L << 8,
    SteuerKonto = Ust,
    // Part of the VAT payable (pooled into one balance position).
    Zahllast = 1L << 9,
    // Chart letter U: VAT account that sums into the VAT payable.
    UstSum = Ust | Zahllast,

    // Chart letter V.
    Wirt = 1L << 10,

    // Profit-and-loss account (set from the GuV position).
    Guv = 1L << 11,
    GuV = Guv,
    PostenGuv = Guv,
    GuVFl = Guv,

    // Balance-sheet account (set from the balance position).
    Bil = 1L << 12,
    Bilanz = Bil,
    BilanzFl = Bil,

    // Account with a BWA line.
    BWA = 1L << 13,

    // General-ledger account (not a debtor or creditor).
    SachKonto = 1L << 14,

    // Cash account (balance position Kassenbestand).
    Kasse = 1L << 15,
    KASSE = Kasse,

    // Cash or bank account.
    FinanzKonto = 1L << 16,
    KsBank = FinanzKonto,

    // Expense account.
    Auf = 1L << 17,
    Expense = Auf,

    AFA = 1L << 18,
    AutoStk = 1L << 19,
    Autom = 1L << 20,
    BhDebReCredNurOrgKost = 1L << 21,
    Box = 1L << 22,
    ClinSoll = 1L << 23,
    Customer = 1L << 24,
    DebKreis = 1L << 25,
    Dicht = 1L << 26,
    Durchlauf = 1L << 27,
    Ertragsteuer = 1L << 28,
    Gesperrt = 1L << 29,
    HabenKonto = 1L << 30,
    Inaktiv = 1L << 31,
    Keinraff = 1L << 32,
    KompensationsKonto = 1L << 33,
    Kst = 1L << 34,
    Mst = 1L << 35,
    NurKasse = 1L << 36,
    Pflicht = 1L << 37,
    Soli = 1L << 38,
    Temp = 1L << 39,
    Ust94 = 1L << 40,
    Vorsteuer = 1L << 41,
    Zsumme = 1L << 42,
    // Account sheet: shows the booking's own account as the counterpart of a debit (Bu.ToKtoObj);
    // not the chart letter B, whose bank accounts show their counter-account like any other.
    Bankkonto = 1L << 43
}
