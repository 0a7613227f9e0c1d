/*
 * Computes a reconciliation balance for a booking, taking the last booking when none is passed,
 * and returns it as a pair of balance and separate carry-forward. Get looks up the booking's
 * account, then uses an account balance, the booking's own foreign amount or a sum over bookings,
 * depending on the account and the manual flag. SetVortrag stores the manual flag, carry-forward
 * and booking number that Get reads, so it must be called first for them to apply.
 */
using ZalnoMex.BaseObjects;
using ZalnoMex.BaseObjects.Dtos;
using ZalnoMex.Interfaces;
using ZalnoMex.ValueObjects;
using Utilities.Enums;

namespace ZalnoMex.Services;

public class AbstimmService : IAbstimmService
{
    private readonly IStammdatenService _stammdatenService;
    private readonly IBuchungService _buchungService;
    private readonly IKontenService _kontenService;

    /// <summary>
    /// Written by SetVortrag and SetManuell and read by Get.
    /// </summary>
    private bool _abstimmManuell;
    private int _abstimmBuchNr;
    private decimal _abstimmVortrag;

    public AbstimmService(IStammdatenService stammdatenService, IBuchungService buchungService, IKontenService kontenService)
    {
        _abstimmVortrag = 0;
        _stammdatenService = stammdatenService;
        _buchungService = buchungService;
        _kontenService = kontenService;
    }
        
    public async Task<(decimal, decimal)> Get(Bu? bu = null, int actKreis1 = 0)
    {
        bu ??= await _buchungService.GetLastBu();
        var konten = await _kontenService.GetKonten();

        if (bu == null)
        {
            return (0, 0);
        }

        var kto = konten.FirstOrDefault(x => x.Nummer == bu.Konto);
        if (kto == null)
        {
            return (0, 0);
        }

        if (actKreis1 == 0)
        {
            // Outside manual mode, cash and bank accounts use their own balance and the
            // carry-forward is left out.
            if(!_abstimmManuell && kto.IsKasseOrBank())
            {
                var buchungen = await _buchungService.GetBuchungen();
                var saldoLookup = new SaldoLookup(konten, buchungen);
                return (saldoLookup.GetSaldo(kto), 0);
            }
            
            var fst = await _stammdatenService.GetFst();
            if (bu.Konto == Ktr.GetKtoNr(KtoFkt.Abstimm, fst.Ktr, fst.Stellen))
            {
                return (bu.Betrag.InForeign, 0);
            }

            // The third argument is _abstimmBuchNr minus one (e.g. 5 gives 4), or null when the
            // number is zero or negative.
            var saldo = (await _buchungService.GetBuchungenWithProjection
                (x => BuchungsBetrag.FromEur(x.Betrag, x.Waehrung, x.Wechselkurs).InForeign, null,
                    _abstimmBuchNr <= 0 ? null : _abstimmBuchNr -1)).Sum();
            // With sum 100 and carry-forward 20, manual mode gives (100, 20) and otherwise (120,
            // 0).
            return _abstimmManuell ? (saldo, _abstimmVortrag) : (saldo + _abstimmVortrag, 0);
        }
        else
        {
            return (0, 0);
        }
    }

    public bool HasVortrag()
    {
        return _abstimmVortrag != 0;
    }
        
    public void SetVortrag(bool abstimmManuell, decimal abstimm, int abstimmBuchNr)
    {
        _abstimmManuell = abstimmManuell;
        _abstimmVortrag = abstimm;
        _abstimmBuchNr = abstimmBuchNr;
    }
        
    public bool IsManuell()
    {
        return _abstimmManuell;
    }
        
    public void SetManuell(bool b)
    {
        _abstimmManuell = b;
    }
}
