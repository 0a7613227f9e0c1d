using ZalnoMex.BaseObjects;

namespace ZalnoMex.Interfaces;

/// <summary>
/// Parameters of the selected client (ParamService).
/// </summary>
public interface IParamService
{
    Task<Param> Get();
    Task Set(Param param);
}
