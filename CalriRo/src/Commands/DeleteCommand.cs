/*
 * Deletes a given set of bookings in one service call and undoes this by recreating them from
 * their own data. Before the delete, Execute records which booking precedes the first deleted one
 * in the service's full list, so the undo can put the recreated bookings after it. The focus value
 * is the last booking of the set on execute and the first on undo.
 */
using ZalnoMex.BaseObjects;
using ZalnoMex.Interfaces;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Utilities.Enums;
using Utilities.Interfaces;
using Utilities.Results;

namespace CalriRo.Commands
{
    internal class DeleteCommand : ICommand
    {
        private readonly IReadOnlyList<Bu> _buchungen;
        private readonly IBuchungService _buchungService;
        private readonly IBuchungCreationService _buchungCreationService;
        /// <summary>
        /// Id of the last booking before the first deleted one, or Guid.Empty when the first
        /// booking in the list is itself deleted.
        /// </summary>
        private System.Guid _insertAfter;

        public DeleteCommand(IBuchungService buchungService, IBuchungCreationService buchungCreationService, IReadOnlyList<Bu> temp)
        {
            _buchungen = temp;
            _buchungCreationService = buchungCreationService;
            _buchungService = buchungService;
        }

        public async Task<ResultWithFocus<object>> Execute()
        {
            var buchungen = await _buchungService.GetBuchungen();

            // Example: list [A,B,C,D] with B and D deleted. TakeWhile stops at B and gives [A], so
            // _insertAfter is A's Id; deleting A leaves an empty prefix and Guid.Empty.
            _insertAfter = buchungen.TakeWhile(x => _buchungen.All(y => y.Id != x.Id)).LastOrDefault()?.Id ?? System.Guid.Empty;

            var result = await _buchungService.RemoveBuch((IEnumerable<Bu>)_buchungen);

            if (result.Success)
            {
                // Needs at least one booking in the set, since it indexes the last one.
                return Result.Ok<object>(_buchungen[^1]);
            }

            return Result.Fail((result.Error, default(InputFields)));
        }

        public async Task<ResultWithFocus<object>> UnExecute()
        {
            string error = null;
            // Each recreated booking is added after the same anchor, from last to first; with each
            // insert placed directly after the anchor, deleted [B,D] ends up as A,B,D again.
            foreach (var b in _buchungen.Reverse())
            {
                // Undo creates new bookings from the old data, so they may get new Ids; a failed
                // creation is skipped, the others are still restored, and the undo reports failure.
                var buResult = await _buchungCreationService.CreateBuch(b.ToArgs());
                if (buResult.Success)
                {
                    await _buchungService.AddBuch(buResult.Value, _insertAfter);
                }
                else
                {
                    // Only the first error message is kept for the result.
                    error ??= buResult.Error.EMessage;
                }
            }
            if (error != null)
                return Result.Fail((error, default(InputFields)));
            return Result.Ok<object>(_buchungen[0]);
        }
    }
}
