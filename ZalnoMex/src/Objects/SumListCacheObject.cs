/*
 * Carries one account number alongside four text values, each kept as a string, not a number.
 */
namespace ZalnoMex.Objects;

public class SumListCacheObject
{
    /// <summary>
    /// Every string starts empty rather than null.
    /// </summary>
    public SumListCacheObject()
    {
        Konto = 0;
        Text = "";
        Eb = "";
        Jvz = "";
        Saldo = "";        
    }
    public long Konto { get; set; }
    public string Text { get; set; }
    public string Eb { get; set; }
    public string Jvz { get; set; }
    public string Saldo { get; set; }
}
