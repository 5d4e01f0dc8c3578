/*
 * Forwards startup-wizard requests to a service client obtained from the injected factory. Each
 * method gets a client, awaits one call, closes the client and, where a value is returned, maps
 * the reply into a core model.
 */
using System;
using System.Threading.Tasks;

using Dalnolio.AntiVirus.Business.StartUpWizard.Core;
using Dalnolio.AntiVirus.Business.StartUpWizard.Core.Models;
using Dalnolio.AntiVirus.Business.StartUpWizard.Repo.MMS;
using Dalnolio.AntiVirus.Business.StartUpWizard.Repo.Models;

namespace Dalnolio.AntiVirus.Business.StartUpWizard.Repo
{
	public class MmsDataRepo : IMmsDataRepo
	{
		private readonly WcfFactory _wcfFactory;

		public MmsDataRepo(WcfFactory wcfFactory)
		{
			_wcfFactory = wcfFactory;
		}

		/// <summary>
		/// Runs on the finalizer thread when the repository is collected, fetching a client from
		/// the factory and closing it.
		/// </summary>
		~MmsDataRepo()
		{
			var client = _wcfFactory.GetPreInitClient();
			client.Close();
		}

		public async Task ProcessActionAsync(Guid actionGuid)
		{
			var client = _wcfFactory.GetPreInitClient();
			// ConfigureAwait(false) lets the continuation, including Close, resume off the
			// caller's synchronization context.
			await client.SetActionGuidAsync(actionGuid).ConfigureAwait(false);
			client.Close();
		}

		public async Task SetTelemetryAsync(Guid telemetryIdent)
		{
			var client = _wcfFactory.GetPreInitClient();
			await client.SetTelemetryAsync(telemetryIdent).ConfigureAwait(false);
			client.Close();
		}

		public async Task<ClientSecureData> GetClientSecureDataAsync()
		{
			var client = _wcfFactory.GetPreInitClient();
			var result = await client.GetTechnologyCacheAsync().ConfigureAwait(false);
			// The reply is mapped after Close, copying only its two fields.
			client.Close();
			return new ClientSecureData
			{
				IsMinimumNumberOfClientsSecure = result.IsMinimumNumberOfClientsSecure,
				ProtectionTechnologyReport = result.ProtectionTechnologyReport
			};
		}

		public async Task<LoginResult> ValidateCredentialsAsync(AuthMode selectedAuthMode, InvariantName invariantName,
			string password)
		{
			var client = _wcfFactory.GetPreInitClient();

			// A null invariantName gives a null UserName; WinAuth is true only for
			// WindowsAuthentication.
			var loginParam = new Repo.MMS.Contract.CheckLoginParam
			{
				UserName = invariantName?.Value,
				Password = password,
				WinAuth = selectedAuthMode == AuthMode.WindowsAuthentication,
				IsMasterAdmin = false
			};

			var result = await client.CheckLoginAsync(loginParam).ConfigureAwait(false);
			client.Close();

			// LoginResult is built directly from the raw service reply.
			return new LoginResult(result);
		}
	}
}
