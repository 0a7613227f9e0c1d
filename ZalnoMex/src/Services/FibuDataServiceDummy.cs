/*
 * Implements IFibuDataService with methods that do nothing: every Save and Backup overload ignores
 * its arguments, including suppressErrors, and returns an already completed Task holding
 * Result.Ok(). Callers therefore never see a failure and never wait.
 */
using ZalnoMex.Interfaces;
using Utilities.Interfaces;
using Utilities.Results;

namespace ZalnoMex.Services
{
    public class FibuDataServiceDummy : IFibuDataService
    {
        public Task<Result> Save(ICustomPath path, bool suppressErrors = false)
        {
            return Task.FromResult(Result.Ok());
        }

        public Task<Result> Save()
        {
            return Task.FromResult(Result.Ok());
        }

        public Task<Result> Backup(ICustomPath path)
        {
            return Task.FromResult(Result.Ok());
        }

        public Task<Result> Backup()
        {
            return Task.FromResult(Result.Ok());
        }
    }
}
