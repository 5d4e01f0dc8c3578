using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;

using Dalnolio.AntiVirus.Business.Admin.Controls.Resources;
using Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Events;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Extensions;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services.UIVisualizerService;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabInstallinfo;

namespace Dalnolio.AntiVirus.Business.Admin.Controls.Helpers
{
	/// <summary>
	/// Implements methods for installing clients.
	/// </summary>
	[Export(typeof(InstallHelper))]
	[PartCreationPolicy(CreationPolicy.NonShared)]
	public sealed class InstallHelper
	{
		private readonly IAdminServiceProvider _adminService;
		private readonly IMessenger _messenger;
		private readonly IAdminServiceSettings _settings;
		private readonly IUIVisualizerService _uiVisualizer;

		/// <summary>
		/// Initializes a new instance of the InstallHelper class.
		/// </summary>
		/// <param name="uiVisualizer">An instance of IUIVisualizerService is used.</param>
		/// <param name="settings">An instance of IAdminServiceSettings is used.</param>
		/// <param name="adminService">An instance of IAdminServiceProvider is used.</param>
		/// <param name="messenger">An instance of IMessenger is used.</param>
		[ImportingConstructor]
		public InstallHelper(IUIVisualizerService uiVisualizer,
			IAdminServiceSettings settings,
			IAdminServiceProvider adminService,
			IMessenger messenger)
		{
			_uiVisualizer = uiVisualizer;
			_settings = settings;
			_adminService = adminService;
			_messenger = messenger;
		}

		/// <summary>
		/// Gets task for showing the install overview dialog.
		/// </summary>
		/// <param name="parent">The dialog's parent.</param>
		/// <returns>The install overview dialog task.</returns>
		public IEnumerable<Task> GetInstallStatusTask(object parent)
		{
			yield return _uiVisualizer.ShowDialogModel<IInstallOverviewDialogViewModel>(this, new DialogOptions
			{
				Title = ResHelper<Res>.Get("InstallOverviewDialog.Title"),
				Buttons = new[] { DialogButton.Close },
				IsModal = true,
				AllowResize = false,
				Init = o =>
				{
					var vm = o as IInstallOverviewDialogViewModel;
					vm?.Init();
				}
			});
		}

		/// <summary>
		/// Gets task for installing clients.
		/// </summary>
		/// <param name="parent">The parent control.</param>
		/// <param name="netgroupId">The netgroup id.</param>
		/// <param name="ids">A list of client or group ids.</param>
		/// <param name="openOverview">True to show the result.</param>
		/// <returns>The remote install client task.</returns>
		public IEnumerable<Task> RemoteInstallClientTask(object parent, int? netgroupId, IDsParam ids, bool openOverview = true)
		{
			// These locals are written only by the dialog's Click callback below; they keep these
			// defaults when the dialog is cancelled, and the empty-username check after the dialog
			// depends on that.
			var password = string.Empty;
			var username = string.Empty;
			var languageCode = string.Empty;

			InstallType installType = InstallType.Client;
			Capabilities capabilities = Capabilities.Undefined;

			int? selectedRemoteScanServerId = null;
			string selectedHostAddress = string.Empty;
			AdditionalFeatures features = AdditionalFeatures.None;

			//Check for available languages on the selected managed clients
			var languageCodes = ids.ServerNames.Select(s => _settings.Server[s].InstalledLanguages).ToList().IntersectAll();

			// After intersection, only languages installed on every server in the selection
			// remain. With none in common, no install language can be offered, so the error is
			// shown and the sequence ends.
			if (languageCodes.Count == 0)
			{
				yield return _uiVisualizer.ShowError(ResHelper<Res>.Get("Common.NoLanguagesFound"));
				yield break;
			}

			// The code after this yield reads values set in Click, so each yielded task must
			// complete before the sequence resumes.
			yield return _uiVisualizer.ShowDialogModel<IInstallClientDialogViewModel>(parent, new DialogOptions
			{
				Buttons = new[] { DialogButton.OK, DialogButton.Cancel },
				Title = ResHelper<Res>.Get("InstallClientDialog.title"),
				Init = o =>
				{
					var vm = o as IInstallClientDialogViewModel;
					vm?.Init(netgroupId, ids, languageCodes);
				},
				Click = (o, b) =>
				{
					// Returning true lets the dialog close. A non-commit button closes it without
					// copying any values, so the username stays empty.
					if (!b.IsCommit())
						return true;

					// A view model that is not this concrete type closes the dialog without
					// copying values, which later counts as a cancel.
					var viewModel = o as InstallClientDialogViewModel;
					if (viewModel == null)
						return true;

					// Returning false keeps the dialog open so the user can correct the input.
					if (!viewModel.Validate())
						return false;

					username = viewModel.Username;
					password = viewModel.RootPW;
					installType = GetInstallTypeFromClientType(viewModel.SelectedClientType);
					languageCode = viewModel.SelectedLanguageCode;
					capabilities = GetCapabilityByClientType(viewModel.SelectedClientType);
					selectedRemoteScanServerId = viewModel.SelectedRemoteScanServerId;
					selectedHostAddress = viewModel.SelectedHostAddress;
					features = viewModel.AdditionalFeatures;

					return true;
				}
			});

			// Any close that did not copy the values also ends here, because the username is then
			// still empty.
			if (string.IsNullOrEmpty(username))
			{
				// user clicked cancel
				yield break;
			}

			var installParam = new RemoteInstallParam
			{
				Account = new AccountParam
				{
					Username = username,
					Password = password
				},
				NetgroupIds = ids,
				LanguageCode = languageCode,
				Capabilities = capabilities,
				InstallType = installType,
				SelectedRemoteScanServerId = selectedRemoteScanServerId,
				SelectedHostAddress = selectedHostAddress,
				Features = features
			};

			// The client tree reload is published from the completion callback, so it runs only
			// after the remote install call returns.
			yield return _adminService.InvokeAsync(s => s.BeginRemoteInstall, s => s.EndRemoteInstall, installParam, () =>
			{
				_messenger.Publish(new ClientTreeReloadEvent(true));
			});

			if (!openOverview)
				yield break;

			// The overview's tasks are passed through so the caller runs them in the same
			// sequence, after the install task.
			foreach (var task in GetInstallStatusTask(parent))
			{
				yield return task;
			}
		}

		/// <summary>
		/// Checks if the given remote scan server id is valid
		/// </summary>
        /// <param name="selectedRemoteScanServerId">The selected remoteScanServer-id</param>
        /// <param name="remoteScanServers">All RemoteScanServers</param>
		/// <param name="IsLightAgent">The install-type</param>
		/// <returns></returns>
		public bool IsScanServerValid(int? selectedRemoteScanServerId ,IEnumerable<RemoteScanServer> remoteScanServers, bool IsLightAgent)
		{
			if (IsLightAgent == false)
			{
				//no check is needed on standard clients
				return true;
			}

			// A light agent needs a positive scan server id; null, zero and negative ids fail.
			if (!selectedRemoteScanServerId.HasValue || selectedRemoteScanServerId.Value <= 0)
			{
				return false;
			}

			var remoteScanServer = remoteScanServers.Find(rss => rss.NetgroupId == selectedRemoteScanServerId);

			// Only a server that is found and explicitly not authorized fails. An id missing from
			// the list gives null here and passes.
			if (remoteScanServer?.IsAuthorized == false)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Checks if the given host address is valid
		/// </summary>
		/// <param name="selectedHostAddress">The selected host address</param>		
		/// <returns></returns>
		public bool IsHostAddressValid(string selectedHostAddress)
		{
			// Whitespace-only text counts as valid here.
			return !string.IsNullOrEmpty(selectedHostAddress);
		}

		/// <summary>
		/// Light client types map to infection reporting; offline and proxy types carry no
		/// capability. An unmapped value throws inside the dialog's Click callback.
		/// </summary>
		private Capabilities GetCapabilityByClientType(InstallClientType clientType)
		{
			switch (clientType)
			{
				case InstallClientType.OfflineClient:
					return Capabilities.Undefined;
				case InstallClientType.LightClient:
					return Capabilities.InfectionReport;
				case InstallClientType.OfflineServer:
					return Capabilities.Undefined;
				case InstallClientType.LightServer:
					return Capabilities.InfectionReport;
				case InstallClientType.ServerAverproxy:
					return Capabilities.Undefined;
				default:
					throw new ArgumentOutOfRangeException(nameof(clientType));
			}
		}

		/// <summary>
		/// Must cover the same client types as GetCapabilityByClientType, since both are called for
		/// the same selection.
		/// </summary>
		private InstallType GetInstallTypeFromClientType(InstallClientType clientType)
		{
			switch (clientType)
			{
			    case InstallClientType.OfflineClient:
			        return InstallType.Client ;
			    case InstallClientType.LightClient:
			        return InstallType.LightClient;
			    case InstallClientType.OfflineServer:
			        return InstallType.Server;
			    case InstallClientType.LightServer:
			        return InstallType.LightServer;
			    case InstallClientType.ServerAverproxy:
			        return InstallType.ServerAverproxy;
			    default:
			        throw new ArgumentOutOfRangeException(nameof(clientType));
			}
		}

	    private int? GetPort(string portAsString)
		{
			int intValue;
			// Null, empty and non-numeric text all give null instead of throwing.
			return (int.TryParse(portAsString, out intValue)) ? (int?)intValue : null;
		}
	}
}
