/*
 * Defines data shapes that Newtonsoft.Json maps to and from JSON. One is a server reply whose
 * camelCase keys are bound through JsonProperty, and the other is an init-only snapshot of mode,
 * scroll position, selected cell and a selected account number.
 */
using Newtonsoft.Json;
namespace Utilities;
public class EricServerResponseObject
{
    [JsonProperty("rueckgabeStr")]
    public string? RueckgabeStr { get; set; }
    [JsonProperty("rueckgabeXml")]
    public string? RueckgabeXml { get; set; }
    [JsonProperty("pdf")]
    public string? Pdf { get; set; }
    [JsonProperty("fehlertext")]
    public string? Fehlertext { get; set; }
    [JsonProperty("serverAntwortXml")]
    public string? ServerAntwortXml { get; set; }
}
public class FibuState
{
    public int Mode { get; init;}
    public int FirstDisplayedInd {get;init;}
    public int? SelRowInd {get;init;}
    public int? SelColInd {get;init;}
    public long SelKto {get;init;}
}
