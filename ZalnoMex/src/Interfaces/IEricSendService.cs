/*
 * Declares sending XML data through a server with certificate bytes, PIN, wj and data type.
 */
using Utilities;
using Utilities.Results;

namespace ZalnoMex.Interfaces;

public interface IEricSendService
{
    Task<Result<EricServerResponseObject>> SendenViaServer(string xmlDaten, bool testmerker, byte[] zertifikat, string zertifikatPin, int wj, string datenart);
}
