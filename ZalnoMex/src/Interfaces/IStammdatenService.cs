/*
 * Reads and changes the master data (Fst) of the selected client: a whole-object update, a generic
 * setter and dedicated setters, several of which return a Result that can fail.
 */
using System.Linq.Expressions;
using ZalnoMex.BaseObjects;
using Utilities.Results;

namespace ZalnoMex.Interfaces;

/// <summary>
/// Master data (Fst) of the selected client (StammdatenService).
/// </summary>
public interface IStammdatenService
{
    Task<Fst> GetFst();
    Task UpdateFst(Fst fst);
    /// <summary>
    /// exp picks the Fst property to set, e.g. x =&gt; x.Stellen, and value is written to it.
    /// </summary>
    Task Set<T>(Expression<Func<Fst, T>> exp, T value);
    Task<Result> SetUstvaZeitraum(byte modus);
    Task<Result> SetAdrMa(Adresse adr);
    Task SetInkrBeleg(bool inkrBel);
    Task<Result> SetMahnTage(int faellig, Mahntage mahn, decimal mahnZinssatz, byte zinsAbMahnstufe);
    Task SetUstIst(bool ustIst);
    Task<Result> SetWjPeriode(NodaTime.LocalDate von, NodaTime.LocalDate bis);
    Task<Result> SetStellen(byte stellen);
    Task<Result> SetKtr(int ktr);
    Task EnableKst(bool enabled);
    Task SaveBwa(List<BwaPosten> posten);
    Task<int> GetLastWj();
    Task<int> GetNWj();
    Task<Result<int>> GetNVorjahre();
}
