/*
 * Works out two report settings, whether vgz stays on and how pages are numbered, from the stored
 * parameters and the business-year data. The private method returns a three-way page-number mode
 * and the first page number. The public method reduces the mode to a yes/no flag and drops the
 * first page number.
 */
using ZalnoMex.Interfaces;

namespace ZalnoMex.Auswertung.Abschluss;

public class AbschlussService
{
    private readonly IParamService _paramService;
    private readonly IStammdatenService _stammdatenService;

    public AbschlussService(IParamService paramService, IStammdatenService stammdatenService)
    {
        _paramService = paramService;
        _stammdatenService = stammdatenService;
    }

    public async Task<(bool vgz, bool seitenzahlen)> GetVgzAndSeitenzahlen()
    {
        var (vgz, seitenzahlen, _) = await GetVgzAndSeitenzahlenInt();
        var seitenzahlenStr = seitenzahlen != 0;

        return (vgz, seitenzahlenStr);
    }

    private async Task<(bool vgz, int seitenzahlen, int pageNr1)> GetVgzAndSeitenzahlenInt()
    {
        var p = await _paramService.Get();

        var vgz = p.Vgz;
        var fst = await _stammdatenService.GetFst();
        var wirtschaftsjahr = fst.Wj;
        var letztesWj = await _stammdatenService.GetLastWj();
        var nWj = await _stammdatenService.GetNWj();

        // vgz is cleared for years at or before the window of nWj years that ends at the last
        // year. For example, with last 10 and nWj 3 the limit is 8, so years 8 and earlier get
        // false.
        if (wirtschaftsjahr <= letztesWj - nWj + 1)
        {
            vgz = false;
        }

        int seitenzahlen;

        // The mode is 0 when page numbers are switched off, 2 when PageNrs is set, and 1
        // otherwise.
        if (p.KeineSeitenzahlen)
        {
            seitenzahlen = 0;
        }
        else
        {
            seitenzahlen = p.PageNrs ? 2 : 1;
        }

        var erstePageNr = p.PageNr1;

        return (vgz, seitenzahlen, erstePageNr);
    }
}
