/*
 * Keeps one Fst in memory behind the asynchronous provider interface, and every method completes
 * synchronously. After RemoveFst, GetFst returns a fresh default Fst on each call, and SetFstField
 * does nothing until UpdateFst sets one again.
 */
using ZalnoMex.BaseObjects;
using ZalnoMex.Interfaces;
using System;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Utilities;
using Help = Utilities.Help;

namespace CalriRo.DataProvider
{
    public class LocalFstProvider : IFstProvider
    {
        private Fst _fst;

        public LocalFstProvider(Fst fst) => _fst = fst;

        public Task<Fst> GetFst()
        {
            return Task.FromResult(_fst ?? new Fst());
        }

        public Task RemoveFst()
        {
            _fst = null;
            return Task.CompletedTask;
        }

        public Task SetFstField<T>(Expression<Func<Fst, T>> exp, T value)
        {
            if (_fst is null)
            {
                return Task.CompletedTask;
            }

            Help.SetField(exp, _fst, value);
            return Task.CompletedTask;
        }

        public Task UpdateFst(Fst fst)
        {
            _fst = fst;
            return Task.CompletedTask;
        }
    }
}
