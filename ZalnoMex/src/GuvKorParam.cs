/*
 * Plain data carrier of fourteen settable decimal properties with no logic or validation, so each
 * value is zero until assigned. Kstg8B, Invab7G and Sonst each have a counterpart with an Ab
 * suffix.
 */
namespace ZalnoMex;

public class GuvKorParam
{
    #pragma warning disable 109
    public new decimal  Gst{ get; set; }
    #pragma warning disable 109
    public new decimal Nabz{ get; set; }
    #pragma warning disable 109
    public new decimal Zinsschr{ get; set; }
    #pragma warning disable 109
    public new decimal Invab7G{ get; set; }
    #pragma warning disable 109
    public new decimal Kstg8B{ get; set; }
    #pragma warning disable 109
    public new decimal Guvwe{ get; set; }
    #pragma warning disable 109
    public new decimal Sonst{ get; set; }
    #pragma warning disable 109
    public new decimal Nstb{ get; set; }
    #pragma warning disable 109
    public new decimal DavInvzu{ get; set; }
    #pragma warning disable 109
    public new decimal Dba{ get; set; }
    #pragma warning disable 109
    public new decimal Teileink{ get; set; }
    #pragma warning disable 109
    public new decimal Kstg8BAb{ get; set; }
    #pragma warning disable 109
    public new decimal Invab7GAb{ get; set; }
    #pragma warning disable 109
    public new decimal SonstAb { get; set; }
}
#pragma warning restore 109
