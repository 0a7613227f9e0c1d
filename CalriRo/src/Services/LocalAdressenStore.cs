/*
 * Holds an in-memory address provider built from the address files on disk; GetProvider returns a
 * dummy until Init has run.
 */
using ZalnoMex.BaseObjects.Dtos;
using ZalnoMex.Interfaces;
using ZalnoMex.Services;
using CalriRo.DataProvider;
using Utilities.Interfaces;

namespace CalriRo.Services
{
    public class LocalAdressenStore : ILocalAdressenStore
    {
        private readonly IPathService _pathService;
        private IAdressenProvider? _adressenProvider = default;

        public LocalAdressenStore(IPathService pathService)
        {
            _pathService = pathService;
        }

        public async Task Init()
        {
            var adressen = await _pathService.AdressenDatPfad.ProtoLoadAsync<List<AdresseDto>>();

            // Entries from the deleted-addresses file are flagged Deleted and appended to the main
            // list, and then the file is removed, so they survive only in the provider built here.
            // ToList performs the flagging before the delete.
            if (_pathService.DelAdressenDatPfad.FileExists())
            {
                var delAdressen = await _pathService.DelAdressenDatPfad.ProtoLoadAsync<List<AdresseDto>>();
                adressen = adressen.Concat(delAdressen.Select(x => { x.Deleted = true; return x; })).ToList();
                _pathService.DelAdressenDatPfad.Delete();
            }

            _adressenProvider = new LocalAdressenProvider(adressen);
        }

        public IAdressenProvider GetProvider()
        {
            return _adressenProvider ?? new DataProviderDummy();
        }
    }
}
