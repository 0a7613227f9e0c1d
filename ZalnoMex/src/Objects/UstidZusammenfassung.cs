/*
 * Groups Bu entries under one Ustid, with a total and a service flag.
 */
using ZalnoMex.BaseObjects;

namespace ZalnoMex.Objects;

public class UstidZusammenfassung
{
    public UstidZusammenfassung()
    {
        Ustid = "";
        IsService = false;
        Summe = 0.00M;
        Buchungen = new();
    }

    /// <summary>
    /// Get-only, so callers fill the constructor's list in place; Summe is not computed from it
    /// here.
    /// </summary>
    public List<Bu> Buchungen { get; }
    public bool IsService { get; set; }
    public decimal Summe { get; set; }
    public string Ustid { get; set; }
}
