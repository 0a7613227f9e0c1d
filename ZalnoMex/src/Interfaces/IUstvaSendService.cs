/*
 * Sends the VAT return for a period with password, certificate bytes and PIN; the result carries
 * either an UstvaSendResult or an UstvaSendError.
 */
using ZalnoMex.Objects;
using Utilities.Results;
using static ZalnoMex.Services.UstvaSendService;

namespace ZalnoMex.Interfaces;

/// <summary>
/// Sends the VAT return (UstvaSendService).
/// </summary>
public interface IUstvaSendService
{
    Task<ResultBase<UstvaSendResult, UstvaSendError>> Send(string kennwort, Zeitraum zeitraum, byte[] zertifikat, string zertifikatPin,
                                                           bool mNachBuchungsdatum, Func<string, string, Task<bool>> messageBox);
}
