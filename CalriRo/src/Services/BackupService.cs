/*
 * Makes dated backups, either as file copies or as serialized objects, and thins out older dated
 * backups that share a base name. Both Backup overloads run the same checks and build the target
 * name by inserting today's date from the injected date service, formatted with DateFormat, before
 * the extension. CleanupBackups reads that date back out of the file names, so naming and cleanup
 * depend on the same format.
 */
using ZalnoMex.Interfaces;
using NodaTime;
using NodaTime.Text;
using System.IO;
using System.Text.RegularExpressions;
using Utilities.Interfaces;
using Utilities.Results;
using static Utilities.Konstanten;
using static MoreLinq.Extensions.SkipLastExtension;

namespace CalriRo.Services
{
    public class BackupService : IBackupService
    {
        /// <summary>
        /// Shared by naming and cleanup: changing it stops cleanup from recognising backups already
        /// on disk, and the cleanup regex expects exactly six digits.
        /// </summary>
        private const string DateFormat = "yyMMdd";
        private readonly IDateTimeNowService _dateTimeNowService;

        public BackupService(IDateTimeNowService dateTimeNowService)
        {
            _dateTimeNowService = dateTimeNowService;
        }

        /// <summary>
        /// The checks run in the order basename, directory, source file, and the first one that
        /// fails is returned; nothing is copied unless all three pass.
        /// </summary>
        public Result Backup(ICustomPath sourceFile, ICustomPath path, string basename)
        {
            if (string.IsNullOrEmpty(basename))
            {
                return Result.Fail("Bitte Name angeben");
            }

            if (!path.IsDirectory())
            {
                return Result.Fail("Bitte gültigen Pfad angeben");
            }

            if (!sourceFile.FileExists())
            {
                return Result.Fail("Datei existiert nicht");
            }

            var now = _dateTimeNowService.GetDateNow().ToString(DateFormat, CultureInfo);
            // Only a name with exactly one dot keeps its extension: "daten.bin" becomes
            // "daten-<yyMMdd>.bin", "daten" becomes "daten-<yyMMdd>.dat", and "a.b.c" becomes
            // "a-<yyMMdd>.dat", dropping everything after the first dot.
            var split = basename.Split('.');
            basename = split.Length == 2
                       ? $"{split[0]}-{now}.{split[1]}"
                       : split[0] + "-" + now + ".dat";
            var target = path.Append(basename);
            sourceFile.Copy(target, true);

            return Result.Ok();
        }

        /// <summary>
        /// Uses the same checks and naming as the file overload, but without a source check; the
        /// result of writing data to the target is returned unchanged.
        /// </summary>
        public async Task<Result> Backup<T>(T data, ICustomPath path, string basename) where T : class, new()
        {
            if (string.IsNullOrEmpty(basename))
            {
                return Result.Fail("Bitte Name angeben");
            }

            if (!path.IsDirectory())
            {
                return Result.Fail("Bitte gültigen Pfad angeben");
            }

            var now = _dateTimeNowService.GetDateNow().ToString(DateFormat, CultureInfo);
            var split = basename.Split('.');
            basename = split.Length == 2
                       ? $"{split[0]}-{now}.{split[1]}"
                       : split[0] + "-" + now + ".dat";
            return await path.Append(basename).ProtoSaveAsync(data);
        }

        public Result CleanupBackups(ICustomPath path, string basename)
        {
            if (string.IsNullOrEmpty(basename))
            {
                return Result.Fail("Bitte Name angeben");
            }

            if (!path.IsDirectory())
            {
                return Result.Fail("Bitte gültigen Pfad angeben");
            }

            if (basename.Contains('.'))
            {
                basename = basename.Split('.').First();
            }

            // The pattern is not anchored, so any file whose name without extension contains
            // basename, a dash and six digits counts as a backup; the digits are parsed as yyMMdd
            // with the invariant culture.
            var reg = new System.Text.RegularExpressions.Regex(Regex.Escape(basename) + "-(\\d{6})");
            var files2 = path.GetFiles("*", SearchOption.TopDirectoryOnly)
                .Select(x => (x, reg.Match(x.FilenameWithouExtension)))
                .Where(x => x.Item2.Success)
                .Select(x => (x.x, x.Item2.Groups[1].Value))
                .ToList()
                .Select(x => (LocalDatePattern.CreateWithInvariantCulture(DateFormat).Parse(x.Value).Value, x.x))
                .ToList();
            var now = _dateTimeNowService.GetDateNow();

            var files = new List<ICustomPath>();

            // There are four age bands: older than three months, three months to one month, one
            // month to 14 days, and 14 to 7 days. In each band holding two or more files, all but
            // the newest are deleted, and files newer than seven days are never touched. For
            // example, a band with backups 20, 18 and 16 days old keeps only the 16-day one.
            var del1 = files2.Where(x => x.Item1 < now.PlusMonths(-3)).ToList();
            if (del1.Count > 1)
            {
                files.AddRange(del1.OrderBy(x => x.Item1).SkipLast(1).Select(x => x.x));
            }

            var del2 = files2.Where(x => now.PlusMonths(-3) <= x.Item1 && x.Item1 < now.PlusMonths(-1)).ToList();
            if (del2.Count > 1)
            {
                files.AddRange(del2.OrderBy(x => x.Item1).SkipLast(1).Select(x => x.x));
            }

            var del3 = files2.Where(x => now.PlusMonths(-1) <= x.Item1 && x.Item1 < now.PlusDays(-14)).ToList();
            if (del3.Count > 1)
            {
                files.AddRange(del3.OrderBy(x => x.Item1).SkipLast(1).Select(x => x.x));
            }

            var del4 = files2.Where(x => now.PlusDays(-14) <= x.Item1 && x.Item1 < now.PlusDays(-7)).ToList();
            if (del4.Count > 1)
            {
                files.AddRange(del4.OrderBy(x => x.Item1).SkipLast(1).Select(x => x.x));
            }

            if (files.Count > 0)
            {
                foreach (var file in files)
                {
                    file.Delete();
                }
            }

            return Result.Ok();
        }
    }
}
