/*
 * Declares reading two reconciliation amounts and managing a carried-forward value and its manual
 * flag.
 */
namespace ZalnoMex.Interfaces;

using BaseObjects;

public interface IAbstimmService
{
    Task<(decimal abstimm, decimal abstimm8)> Get(Bu? bu = null, int actKreis1 = 0);

    bool HasVortrag();

    void SetVortrag(bool abstimmManuell, decimal abstimm, int abstimmBuchNr);

    bool IsManuell();

    void SetManuell(bool b);
}
