/*
 * Holds one Param in memory behind the asynchronous provider interface. The parameterless
 * constructor starts with a new Param. SetParam replaces the instance, and GetParam returns it as
 * is.
 */
using ZalnoMex.BaseObjects;
using ZalnoMex.Interfaces;
using System.Threading.Tasks;

namespace CalriRo.DataProvider
{
    public class LocalParamProvider : IParamProvider
    {
        private Param _param;

        public LocalParamProvider(Param param) => _param = param;

        public LocalParamProvider()
        {
            this._param = new Param();
        }

        public Task<Param> GetParam()
        {
            return Task.FromResult(_param);
        }

        public Task SetParam(Param param)
        {
            _param = param;
            return Task.CompletedTask;
        }
    }
}
