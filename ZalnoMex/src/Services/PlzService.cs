/*
 * Looks up the place name for a five-digit postal code in a CSV file under the main path. The file
 * is downloaded once if it is absent.
 */
#pragma warning disable 1591
using ZalnoMex.Interfaces;
using Utilities.Results;
using System.Threading.Tasks;
using CsvHelper.Configuration.Attributes;
using Utilities.Extension;
using System;
using System.Linq;
using Utilities;
using Utilities.Interfaces;


namespace ZalnoMex.Services
{
    public class PlzService : IPlzService
    {
        private readonly IPathService _pathService;
        private readonly IWebClientService _webClientService;

        public PlzService(IPathService pathService, IWebClientService webClientService)
        {
            _pathService = pathService;
            _webClientService = webClientService;
        }
        public async Task<string> GetOrtFromPlz(string plz)
        {
            // Every failure returns an empty string: a bad format, a missing file, a CSV that does
            // not parse, or no matching row. The file is read again on each call.
            if (plz.Length != 5 || !plz.ContainsOnlyNumbers()) return "";
            if (!await GetPlzDb()) return "";
            var dbResult = Help.ReadCsv<Entry>(await _pathService.GetMainPfad().Append("zuordnung_plz_ort.csv").ReadAllLinesAsync(), ",");
            if (!dbResult.Success) return "";
            var values = dbResult.Value!;
            // Both sides compare as integers, so leading zeros do not matter; "01067" matches a
            // row with plz 1067.
            int plzInt = plz.ToInt32();
            // If a code lists several places, the first row's name wins.
            return values.FirstOrDefault(x => x.PLZ == plzInt)?.Ort ?? "";
        }

        private async Task<bool> GetPlzDb()
        {
            var file = this._pathService.GetMainPfad().Append("zuordnung_plz_ort.csv");

            try
            {
                // Nothing is downloaded when the file already exists, even if it is stale. Any
                // exception from the download means failure.
                if (!file.FileExists())
                    await this._webClientService.DownloadFileAsync(new Uri(Konstanten.Server("CALRIRO_PLZ_URL", "https://www.suche-postleitzahl.org/download_files/public/zuordnung_plz_ort.csv")),
                                                  file);
            }
            catch
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Maps the CSV columns "ort" and "plz". Ort starts as an empty string so it is not null.
        /// </summary>
        private record Entry
        {
            public Entry()
            {
                Ort = "";
            }

            [Name("ort")]
            public string Ort { get; set; }
            [Name("plz")]
            public int PLZ { get; set; }
        }
    }
}
