/*
 * Copies a booking by building a new one from its arguments. The copy is stored after a given
 * booking, and a grid entry is added for it through a callback. The row below the given index is
 * then selected. UnExecute removes the copy and returns the anchor booking as its result.
 */
using BaseForms;
using ZalnoMex.BaseObjects;
using ZalnoMex.Interfaces;
using System;
using System.Threading.Tasks;
using Utilities.Enums;
using Utilities.Interfaces;
using Utilities.Results;

namespace CalriRo.Commands
{
    internal class DuplicateCommand : ICommand
    {
        /// <summary>
        /// Anchor the copy is placed after, used for both the service insert and the grid callback.
        /// </summary>
        private readonly Guid _afterId;
        private readonly Func<Guid, Guid, Task> _addGridViewEntryAfter;
        private readonly MyDataGridView _gridView;
        private readonly Bu _b;
        private readonly int _index;
        private readonly IBuchungService _buchungService;
        private readonly IBuchungCreationService _buchungCreationService;
        private Bu _duplicate;

        public DuplicateCommand(IBuchungService buchungService, IBuchungCreationService buchungCreationService, Guid afterId, int index, Func<Guid, Guid, Task> addGridViewEntryAfter, MyDataGridView gridView, Bu b)
        {
            _addGridViewEntryAfter = addGridViewEntryAfter;
            _gridView = gridView;
            _b = b;
            _buchungCreationService = buchungCreationService;
            _buchungService = buchungService;
            _afterId = afterId;
            _index = index;
        }

        public async Task<ResultWithFocus<object>> Execute()
        {
            var buResult = await _buchungCreationService.CreateBuch(_b.ToArgs());
            if (!buResult.Success)
            {
                return Result.Fail(buResult.Error);
            }
            _duplicate = buResult.Value;
            await _buchungService.AddBuch(buResult.Value, _afterId);
            // The callback receives the anchor Id first and the new Id second.
            await _addGridViewEntryAfter(_afterId, buResult.Value.Id);
            _gridView.ClearSelection();
            // The selected row is _index + 1.
            _gridView.SelectRow(_index + 1);
            return Result.Ok<object>(buResult.Value);
        }

        public async Task<ResultWithFocus<object>> UnExecute()
        {
            if (_duplicate != null)
            {
                await _buchungService.RemoveBuch(_duplicate);
            }
            // The result depends only on whether the anchor booking is still found, not on the
            // outcome of the removal.
            var buToSelect = await _buchungService.GetBuById(_afterId);
            if (buToSelect != null)
            {
                return Result.Ok<object>(buToSelect);
            }
            return Result.Fail(("Buchung nicht gefunden", default(InputFields)));
        }
    }
}
