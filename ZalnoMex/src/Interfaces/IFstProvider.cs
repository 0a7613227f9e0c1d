/*
 * Declares reading, replacing and removing the single Fst record, and setting one field by
 * expression.
 */
namespace ZalnoMex.Interfaces;

using BaseObjects;

using System.Linq.Expressions;

public interface IFstProvider
{
    Task<Fst> GetFst();
    Task UpdateFst(Fst fst);
    Task RemoveFst();
    Task SetFstField<T>(Expression<Func<Fst,T>> exp, T value);
}
