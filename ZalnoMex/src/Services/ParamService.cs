/*
 * Forwards each read and write of the Param to the injected data access provider, with no caching
 * or checks of its own.
 */
using System.Threading.Tasks;
using ZalnoMex.BaseObjects;
using ZalnoMex.Interfaces;

namespace ZalnoMex.Services;
public class ParamService : IParamService
{
    readonly IDataAccessProvider _db;

    public ParamService(IDataAccessProvider db)
    {
        _db = db;
    }

    public async Task<Param> Get()
    {
        return await _db.GetParam();
    }

    public async Task Set(Param param)
    {
        await _db.SetParam(param);
    }
}
