/*
 * Every member returns a Task, so the wizard awaits each server call; only the login check and the
 * client protection query hand back data, and the other members return no result.
 */
using System.Threading.Tasks;

using Dalnolio.AntiVirus.Business.StartUpWizard.Core.Models;

namespace Dalnolio.AntiVirus.Business.StartUpWizard.Core
{
    /// <summary>
    /// The wizard's access to the mms server: login check, actions and telemetry.
    /// </summary>
    public interface IMmsDataService
    {
        Task ActivateAllFromWizard();

        Task ApplyDefaultMonitorSettingsAsync();

        Task SetReminderAsync();

        /// <summary>
        /// Validity and admin rights come back together from this one call.
        /// </summary>
        Task<CheckLoginResultData> ValidateCredentialsAsync(AuthMode selectedAuthMode, InvariantName name, string password);

        Task WizardCancelActivate();

        Task WizardCancelLogin();

        Task WizardCancelStart();

        Task SetTelemetryForSilentInstall();

        Task<ClientSecureData> GetClientSecureDataAsync();
    }
}
