namespace Utilities.Enums;

/// <summary>
/// Functional roles of accounts; ZalnoMex.Ktr.GetKtoNr gives the number of each per chart.
/// </summary>
public enum KtoFkt
{
    /// <summary>Carry-forward account whose booking sets the reconciliation total.</summary>
    Abstimm,
    /// <summary>Sample fixed-asset account offered when no asset account exists.</summary>
    AfaErtrag,
    /// <summary>First and last debtor collective account.</summary>
    DVWaren,
    DVSchecks,
    /// <summary>First and last creditor collective account.</summary>
    DShWaren,
    DShSchecks,
    DebitorenBeginn,
    DebitorenEnde,
    KreditorenBeginn,
    KreditorenEnde,
    /// <summary>Highest account number.</summary>
    Max,
    /// <summary>Debtor collective account (Forderungen aus Lieferungen und Leistungen).</summary>
    PersVorRech,
    /// <summary>Creditor collective account (Verbindlichkeiten aus Lieferungen und Leistungen).</summary>
    PersRuecklR
}
