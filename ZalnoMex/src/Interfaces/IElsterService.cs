/*
 * Declares building ELSTER filing XML for a period from a set of flags and one amount, and
 * building a ZM file with its data type, each returned inside a Result.
 */
using Utilities;
using ZalnoMex.Objects;
using Utilities.Results;

namespace ZalnoMex.Interfaces;

public interface IElsterService
{
    Task<Result<string>> ElsterMakeXml(
                Zeitraum zeitraum,
                bool isDauerfristverlaengerung,
                bool isUstSondervorauszahlung,
                bool isBerichtigt,
                bool isKz22,
                bool isKz26,
                bool isKz29,
                decimal eeKz38,
                bool testmerker);
    Task<Result<(string datei, string datenart)>> ElsterMakeZm(int zmZeitraum, bool ktn);
}
