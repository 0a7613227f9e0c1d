/*
 * Asynchronous read and store of the Param object.
 */
using ZalnoMex.BaseObjects;

namespace ZalnoMex.Interfaces;

public interface IParamProvider
{
    Task<Param> GetParam();
    Task SetParam(Param param);
}
