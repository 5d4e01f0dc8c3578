using System;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;

namespace Dalnolio.AntiVirus.Business.Admin.Database
{
    public sealed partial class ServiceManager
    {
        /// <summary>
        /// Creates the provider of a server's channels; tests put their own in its place.
        /// </summary>
        internal static Func<IServiceProvider> CreateProvider = () => new ServiceProvider();

        private void HandleErrorIfResultFailed<TResult>(TaskResult<TResult> result, MmsRequestErrorDto error)
        {
            HandleErrorIfResultFailed(result.Server, result.ThrowError, error);
        }

        private void HandleErrorIfResultFailed(TaskResult result, MmsRequestErrorDto error)
        {
            HandleErrorIfResultFailed(result.Server, result.ThrowError, error);
        }

        /// <summary>
        /// A failed call is reported to ErrorHandler and then thrown as MmsException, unless the
        /// result does not throw or the server is only outdated.
        /// </summary>
        private void HandleErrorIfResultFailed(string server, bool throwError, MmsRequestErrorDto error)
        {
            if (error.Error == MmsRequestError.NoError)
                return;

            ErrorHandler?.Invoke(this, new ErrorEventHandlerArgs(server, error.Error, _sessionId));

            if (IsErrorAndShouldThrow(throwError, error.Error))
                throw new MmsException(server, error);
        }
    }
}
