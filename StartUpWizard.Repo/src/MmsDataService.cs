/*
 * Maps wizard events to action and telemetry identifiers and passes them to IMmsDataRepo, and
 * decides whether a credential check lets the wizard continue. Actions go through
 * ProcessActionAsync, while cancellation and silent-install events go through SetTelemetryAsync. A
 * login is allowed only when the service reports success and the granted right is one of three
 * accepted levels.
 */
using System.Linq;
using System.Threading.Tasks;

using Dalnolio.AntiVirus.Business.StartUpWizard.Core;
using Dalnolio.AntiVirus.Business.StartUpWizard.Core.Models;
using Dalnolio.AntiVirus.Business.StartUpWizard.Repo.Models;

namespace Dalnolio.AntiVirus.Business.StartUpWizard.Repo
{
	public class MmsDataService : IMmsDataService
	{
		private readonly IMmsDataRepo _repo;

		public MmsDataService(IMmsDataRepo repo)
		{
			_repo = repo;
		}

		public async Task ActivateAllFromWizard()
		{
			await _repo.ProcessActionAsync(MmsActionGuids.ActivateAllFromWizard).ConfigureAwait(false);
		}

		public async Task ApplyDefaultMonitorSettingsAsync()
		{
			// The settings are applied first and the reminder is removed second; if the first call
			// throws, the reminder is kept.
			await _repo.ProcessActionAsync(MmsActionGuids.ApplyMonitorSettings).ConfigureAwait(false);
			await _repo.ProcessActionAsync(MmsActionGuids.RemoveReminder).ConfigureAwait(false);
		}

		public async Task SetReminderAsync()
		{
			await _repo.ProcessActionAsync(MmsActionGuids.SetReminder).ConfigureAwait(false);
		}

		public async Task<CheckLoginResultData> ValidateCredentialsAsync(AuthMode selectedAuthMode, InvariantName name,
			string password)
		{
			var loginResult = await _repo.ValidateCredentialsAsync(selectedAuthMode, name, password).ConfigureAwait(false);
			// The service's Result is passed through unchanged, and the second argument adds the
			// rights check; for example, Result true with a right outside the list gives true and
			// false.
			return new CheckLoginResultData(loginResult.Result, IsLoginAllowed(loginResult));
		}

		public async Task WizardCancelActivate()
		{
			await _repo.SetTelemetryAsync(MmsActionGuids.WizardCancelledActivate).ConfigureAwait(false);
		}

		public async Task WizardCancelLogin()
		{
			await _repo.SetTelemetryAsync(MmsActionGuids.WizardCancelledLogin).ConfigureAwait(false);
		}

		public async Task WizardCancelStart()
		{
			await _repo.SetTelemetryAsync(MmsActionGuids.WizardCancelledStart).ConfigureAwait(false);
		}

		public async Task SetTelemetryForSilentInstall()
		{
			await _repo.SetTelemetryAsync(MmsActionGuids.WizardSilentInstall).ConfigureAwait(false);
		}

		public async Task<ClientSecureData> GetClientSecureDataAsync()
		{
			return await _repo.GetClientSecureDataAsync().ConfigureAwait(false);
		}

		internal static bool IsLoginAllowed(LoginResult loginResult)
		{
			// For example, Result true with ReadWrite is allowed, while Result false with
			// AllAccess is refused.
			var permissions = new[]
			{
				LoginRight.AllAccess,
				LoginRight.ReadWrite,
				LoginRight.RestoreBackup
			};

			return loginResult.Result && permissions.Contains(loginResult.Right);
		}
	}
}
