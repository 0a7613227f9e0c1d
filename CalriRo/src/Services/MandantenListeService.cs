/*
 * Builds the Mandant list by merging the saved list file with what is on disk. First it drops
 * saved entries with no Nr, no years, no directory or no file for a given year. Next, each Mandant
 * directory holding .dat files either adds a new entry or replaces an existing entry's years.
 * Finally, entries left without years are removed, and the list is saved back before it is
 * returned.
 */
using ZalnoMex.BaseObjects.Dtos;
using ZalnoMex.Interfaces;
using Serilog;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Utilities;
using Help = Utilities.Help;
using Utilities.Interfaces;

namespace CalriRo.Services;

public class MandantenListeService : IMandantenListeService
{
    private readonly IPathService _pathService;
    private readonly IMandantPathService _mandantPathService;
    private readonly ILogger _logger;

    public MandantenListeService(IPathService pathService, ILogger logger, IMandantPathService mandantPathService)
    {
        _pathService = pathService;
        _logger = logger;
        _mandantPathService = mandantPathService;
    }

    public async Task<List<Mandant>> GetListe(bool suppressErrors = false)
    {
        var mandanten = new List<Mandant>();

        if (_pathService.MandDatPfad.FileExists())
        {
            // With no list file, the list starts empty and is filled only from the directories.
            mandanten = await _pathService.MandDatPfad.ProtoLoadAsync<List<Mandant>>(suppressErrors);
        }

        mandanten.RemoveAll(x => x.WjListe.Count == 0 || string.IsNullOrEmpty(x.Nr));
        mandanten.RemoveAll(x => !_pathService.MandantenPfad.Append(x.Nr).DirExists());

        mandanten.ForEach(m =>
        {
            // A year is kept only if its Mandant file still exists.
            m.WjListe.RemoveAll(x => !_mandantPathService.GetManFilePath(m.Nr, x).FileExists());
        });

        foreach (var d in _pathService.MandantenPfad.GetDirectories())
        {
            // Only top-level .dat files whose names do not contain "temp" count as Mandant data.
            var files = d.GetFiles("*", SearchOption.TopDirectoryOnly)
                .Where(x => !x.Filename.Contains("temp") && x.Extension == ".dat").ToArray();

            if (!files.Any())
            {
                continue;
            }

            // A directory is matched to an entry when its last path part equals the Mandant's Nr.
            var man = mandanten.FirstOrDefault(x => x.Nr == d.Parts.LastOrDefault());
            if (man == null)
            {
                // Years come from parsing the file paths, and paths that fail to parse are
                // skipped. If none parse, the new entry gets an empty list and is removed at the
                // end.
                var wjs = files.Select(Help.DissassembleManFilePath)
                    .Where(x => x.Success)
                    .Select(x => x.Value.Item2).ToList();

                wjs.Sort();

                try
                {
                    var nr = d.Parts.LastOrDefault();
                    if (nr == null)
                    {
                        continue;
                    }

                    // The name is read from the last file in listing order. If loading throws, the
                    // error is logged and no entry is added for this directory.
                    var s = await files.Last().ProtoLoadAsync<SavedataDto>(true);
                    var name = s.FstDto.MandantenAdresse.Name;
                    if (string.IsNullOrEmpty(name))
                    {
                        name = nr;
                    }

                    man = new Mandant(nr, name, wjs);
                    mandanten.Add(man);
                }
                catch (System.Exception ex)
                {
                    _logger.Error(ex, "");
                }
            }
            else
            {
                // For an existing entry, the years found on disk replace its list without
                // duplicates, so years whose files are absent drop out.
                var wjs = files.Select(Help.DissassembleManFilePath)
                    .Where(x => x.Success)
                    .Select(x => x.Value.Item2).Distinct().ToList();
                man.WjListe = wjs;
                man.WjListe.Sort();
            }
        }

        foreach (var mandant in mandanten)
        {
            mandant.WjListe.Sort();
        }

        mandanten.RemoveAll(x => x.WjListe.Count == 0);

        try
        {
            // A failed save is only logged; the merged list is still returned.
            await _pathService.MandDatPfad.ProtoSaveAsync(mandanten);
        }
        catch (System.Exception ex)
        {
            _logger.Error(ex, "");
        }

        return mandanten;
    }
}
