/*
 * Creates one booking from prepared arguments, stores it and renumbers the bookings. In journal
 * mode it also inserts the stored row into the shared journal cache and grid. If the booking's
 * account is flagged as bank or cash, the reconciliation is switched out of manual mode and
 * refreshed, and in every successful case the reconciliation sum is updated through the supplied
 * delegate. UnExecute removes the stored booking through the service and leaves the cache and grid
 * untouched.
 */
using BaseForms;
using ZalnoMex.BaseObjects;
using ZalnoMex.Interfaces;
using CalriRo.Main;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Utilities.Enums;
using Utilities.Interfaces;
using Utilities.Results;

namespace CalriRo.Commands
{
    internal class AddBuCommand : ICommand
    {
        private readonly IBuchungService _buchungService;
        private readonly IKontenService _kontenService;
        private readonly IAbstimmService _abstimmService;
        private readonly IBuchungCreationService _buchungCreationService;
        private readonly BuArgs _buArgs;
        private readonly MainView.Mode _mode;
        private readonly List<Bu> _journalRowCache;
        private readonly MyDataGridView _gridView;
        private readonly Action _refreshAbstimm;
        private readonly Func<Bu, Task> _aktualisiereAbstimmsumme;
        /// <summary>
        /// Id of the last cached journal row at the time the command is built, or Guid.Empty if the
        /// cache was empty then; Execute inserts the new row right after it.
        /// </summary>
        private readonly Guid _afterId;

        /// <summary>
        /// Set only by a successful Execute; UnExecute uses it to tell whether there is anything to
        /// remove.
        /// </summary>
        private Bu _buchung;

        public AddBuCommand(IBuchungService buchungService, IKontenService kontenService, IAbstimmService abstimmService, IBuchungCreationService buchungCreationService, BuArgs buArgs, MainView.Mode mode, List<Bu> journalRowCache, MyDataGridView gridView, Action refreshAbstimm, Func<Bu, Task> aktualisiereAbstimmsumme)
        {
            _buArgs = buArgs;
            _mode = mode;
            _journalRowCache = journalRowCache;
            _gridView = gridView;
            _refreshAbstimm = refreshAbstimm;
            _aktualisiereAbstimmsumme = aktualisiereAbstimmsumme;
            _buchungCreationService = buchungCreationService;
            _abstimmService = abstimmService;
            _kontenService = kontenService;
            _buchungService = buchungService;
            _afterId = journalRowCache.LastOrDefault()?.Id ?? Guid.Empty;
        }

        public async Task<ResultWithFocus<object>> Execute()
        {
            var buResult = await _buchungCreationService.CreateBuch(_buArgs);

            if (!buResult.Success)
            {
                return Result.Fail(buResult.Error);
            }
            _buchung = buResult.Value;

            await _buchungService.AddBuch(_buchung);

            // Renumbering runs after the add, and the journal row is then read again with
            // GetLastBu for the booking's Abr instead of reusing _buchung.
            await _buchungService.SetBuNummer();

            if (_mode == MainView.Mode.Journal)
            {
                // Example: cache [A,B,C] with _afterId = C gives FindIndex 2 and an insert at 3,
                // the end. An empty cache at construction gives index 0. An id no longer in the
                // cache gives -1, which the increment turns into 0.
                var index = 0;
                if (_afterId != Guid.Empty)
                {
                    index = _journalRowCache.FindIndex(x => x.Id == _afterId);
                    index++;
                }
                _journalRowCache.Insert(index, await _buchungService.GetLastBu(_buchung.Abr));
                // RowCount is raised by exactly one to match the single insert into the cache.
                _gridView.RowCount++;
                _gridView.Refresh();
                _gridView.Rows[_gridView.RowCount - 1].Cells["nr"].Style.ForeColor = System.Drawing.Color.DimGray;
                _gridView.ScrollToBottom();

            }
            var ktoCheck = await _kontenService.GetKto(_buchung.Konto);
            // GetKto may return null for an unknown account, and then the reconciliation is left
            // alone; HasFlag also accepts a combined type that includes BANK or KASSE.
            if (ktoCheck != null && (ktoCheck.HasFlag(KtoType.BANK) || ktoCheck.HasFlag(KtoType.KASSE)))
            {
                _abstimmService.SetManuell(false);
                _refreshAbstimm();
            }

            await _aktualisiereAbstimmsumme(_buchung);

            return Result.Ok<object>(_buchung);
        }

        public async Task<ResultWithFocus<object>> UnExecute()
        {
            // Calling UnExecute before a successful Execute returns a failure with a message and
            // no focus field.
            if (_buchung != null)
            {
                var result = await _buchungService.RemoveBuch(_buchung);
                if (!result.Success)
                {
                    return Result.Fail((result.Error, default(InputFields)));
                }

                return Result.Ok<object>(_buchung);
            }

            return Result.Fail(("Kein Buchung ausgewählt", default(InputFields)));
        }
    }
}
