using Dalnolio.AntiVirus.Business.StartUpWizard.Core;
using Dalnolio.AntiVirus.Business.StartUpWizard.Core.Models;
using Dalnolio.AntiVirus.Business.StartUpWizard.Repo.Models;
using System;
using System.Threading.Tasks;

namespace Dalnolio.AntiVirus.Business.StartUpWizard.Repo
{
    /// <summary>
    /// Defines the access to MMS Server data
    /// Interface allows decoupling the communication and uncouple it from usage.
    /// This also allows have emulated calls to server with custom responses
    /// </summary>
    public interface IMmsDataRepo
    {
        /// <summary>
        /// Checks if the mms server credentials are valid, respecting the authentication mode
        /// </summary>
        Task<LoginResult> ValidateCredentialsAsync(AuthMode selectedAuthMode, InvariantName name, string password);

        /// <summary>
        /// Executes a given action on the mms server.
        /// </summary>
        Task ProcessActionAsync(Guid actionGuid);

        /// <summary>
        /// Sets the telemetry information to be processed.
        /// </summary>
        Task SetTelemetryAsync(Guid telemetryIdent);

        /// <summary>
        /// Returns information from MMS Service about the client count etc
        /// </summary>
        Task<ClientSecureData> GetClientSecureDataAsync();
    }
}
