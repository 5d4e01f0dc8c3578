/*
 * Backs the web-protection settings page for the nodes picked in the admin client tree.
 * ApplyClientTreeSelection records the current node, a tenant-per-server mapping and the Linux
 * flags, then hands off to the base class. RefreshTask loads settings from the admin service into
 * OldSettings, the loaded baseline, and Settings, the editable view model built from them, along
 * with the conflicting clients. ApplyTask sends either the full settings or only their diff
 * against OldSettings, then refreshes. Commands reset the HTTP port, discard edits by reloading,
 * warn when HTTP auditing is off while web time or content checks are on, and open the
 * web-excludes dialog.
 */
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Client;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Netgroups;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Settings;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Tenant;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Events;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Extensions;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services.UIVisualizerService;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Module.Settings.Resources;
using Dalnolio.AntiVirus.Business.Admin.Module.Settings.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Module.Settings.Views;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabNetgroup;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Settings.PresentationModels
{
	/// <summary>
	/// With the MEF NonShared policy, each import of IWebViewModel gets its own instance, and with
	/// it its own WebView.
	/// </summary>
	[Export(typeof(IWebViewModel))]
	[PartCreationPolicy(CreationPolicy.NonShared)]
	public class WebViewModel : ViewManageable, IWebViewModel, IAttachable
	{
		private WebSettingsItemViewModel _webSettings;
		/// <summary>
		/// Holds the Current node of the last selection event; its Name and Type become the audit
		/// fields sent with every apply.
		/// </summary>
		private ClientTreeItem _currenTreeItem;
		private readonly ObservableCollectionEx<TenantItem> _tenants;
		/// <summary>
		/// Filled by ApplyClientTreeSelection and passed to the web-excludes dialog; it stays null
		/// until the first selection event arrives.
		/// </summary>
		private List<CollectionItemPair<long?, string>> _tenantServerMapping;

		#region Commands
		public ICommand HttpPortnumberDefaultCommand { get; private set; } = null;
		public ICommand UIUpdateSettingsCommand { get; private set; } = null;
		public ICommand CheckDisabledHttpCheckCommand { get; private set; } = null;
		public ICommand ConfigWebExcludesCommand { get; private set; } = null;
		#endregion

		#region Bindings
		public bool IsLinuxClientSelected
		{
			get => GetValue<bool>();
			private set => SetValue(value);
		}

		public bool IsOnlyLinuxClientSelected
		{
			get => GetValue<bool>();
			private set => SetValue(value);
		}

		/// <summary>
		/// True only when at least one selected node is not a Mac computer and the current node is
		/// not a Linux agent. For example, a selection of Mac computers alone gives false, so
		/// RefreshTask loads defaults instead of querying the server.
		/// </summary>
		protected override bool IsSelectionValid =>
			CurrentTreeItem.SelectedWindowsLinuxMacNodes.Any(item => item.Type != NetgroupType.NgMacComputer) && !IsOnlyLinuxClientSelected;

		public string StatusText
		{
			get => GetValue<string>(nameof(StatusText), string.Empty);
			private set => SetValue(value);
		}

		/// <summary>
		/// True when the current node can have children and exactly one node is selected.
		/// </summary>
		public bool IsDefaultMode
		{
			get => CurrentTreeItem != null && CurrentTreeItem.Current.Type.CanHaveChildren()
													&& CurrentTreeItem.SelectedWindowsLinuxMacNodes.Count() == 1;
		}

		/// <summary>
		/// Each conflict marker needs loaded settings, its own conflict flag from the server
		/// result, and the base class's IsConflictingItemsVisible.
		/// </summary>
		public bool IsAVAuditSizeLimitSizeConflictVisible =>
			OldSettings != null && OldSettings.AVAuditSizeLimitSizeConflict && IsConflictingItemsVisible;

		public bool IsEnableBankGuardConflictVisible =>
			OldSettings != null && OldSettings.EnableBankGuardConflict && IsConflictingItemsVisible;

		public bool IsWebExtensionEnabledConflictVisible =>
			OldSettings != null && OldSettings.WebExtensionEnabledConflict && IsConflictingItemsVisible;

		public bool IsHttpAvoidTimeoutConflictVisible =>
			OldSettings != null && OldSettings.HttpAvoidTimeoutConflict && IsConflictingItemsVisible;

		public bool IsHttpAVScanSizeLimitConflictVisible =>
			OldSettings != null && OldSettings.HttpAVScanSizeLimitConflict && IsConflictingItemsVisible;

		public bool IsHttpPortConflictVisible =>
			OldSettings != null && OldSettings.HttpPortConflict && IsConflictingItemsVisible;

		public bool IsHttpScanEnabledConflictVisible =>
			OldSettings != null && OldSettings.HttpScanEnabledConflict && IsConflictingItemsVisible;

		public bool HasWebExtensionCapability
		{
			// Because && binds tighter than ||, a Windows agent needs loaded settings that report
			// the capability, while a group on the Windows path qualifies on its own.
			get => CurrentTreeItem != null && (CurrentTreeItem.Current.Type.IsWindowsAgent() && OldSettings != null && OldSettings.Settings.HasWebExtensionCapability ||
																					CurrentTreeItem.Current.Type.IsGroupOnWindowsPath());
		}

		public WebSettingsItemViewModel Settings
		{
			get => _webSettings;
			set
			{
				// Assigning the instance already held raises no change notifications.
				if (value == _webSettings) return;

				_webSettings = value;
				NotifyPropertyChanged(nameof(Settings), nameof(HasWebExtensionCapability));
			}
		}

		/// <summary>
		/// The last result read from the server, or null after an invalid selection; it is the
		/// baseline for CreateDiff and the source of every conflict flag.
		/// </summary>
		public GetWebSettingsResult OldSettings { get => GetValue<GetWebSettingsResult>(); private set => SetValue(value); }
		/// <summary>
		/// Always the same collection instance; RefreshTask refills it in place with ReplaceRange,
		/// so existing bindings stay attached.
		/// </summary>
		public ObservableCollectionEx<TenantItem> Tenants => _tenants;
		#endregion

		[ImportingConstructor]
		public WebViewModel(IMessenger messenger, IViewSaveProxy saveProxy, IUIVisualizerService uiVisualizer, IAdminServiceSettings serviceSettings,
			IUISyncContext uiSync, IAdminServiceProvider adminService, IModuleContextService moduleService, IAdminSettings settings)
			: base(messenger, saveProxy, uiVisualizer, serviceSettings, adminService, moduleService, settings, uiSync, new WebView())
		{
			HttpPortnumberDefaultCommand = new DelegateCommand(HttpPortnumberDefault);
			ApplyCommand = new DelegateCommand(OnApply, o => IsWriteMode);
			// Apply for the client's group is offered only on agent nodes, and Apply to all only
			// on nodes that are not agents.
			ApplyClientForGroupCommand = new DelegateCommand(OnApplyGroup, o => IsWriteMode && CurrentTreeItem.Current.Type.IsAgent());
			ApplyAllCommand = new DelegateCommand(OnApplyAll, o => IsWriteMode && !CurrentTreeItem.Current.Type.IsAgent());
			RejectCommand = new DelegateCommand(CancelSettings, o => IsWriteMode);
			UIUpdateSettingsCommand = new DelegateCommand(UIUpdateSettings);
			CheckDisabledHttpCheckCommand = new DelegateCommand(CheckDisabledHttpCheck);
			ConfigWebExcludesCommand = new DelegateCommand(OnConfigWebExcludes);

			_tenants = new ObservableCollectionEx<TenantItem>();

			// The view is created in the base constructor call; setting its DataContext here makes
			// its bindings resolve against this instance.
			View.DataContext = this;
		}

		public override void SetChangeModuleMessage(RequestModuleChangeEvent e)
		{
			// Cleared first, so a message from earlier edits does not linger once the diff is gone
			// or the page is read-only.
			_moduleService.ChangeModuleMessage = string.Empty;

			if (OldSettings != null && IsWriteMode)
			{
				// A non-null diff between the loaded and edited settings means there are unsaved
				// changes.
				if (OldSettings.Settings.CreateDiff(Settings.WebSettingsItem) != null)
				{
					_moduleService.ChangeModuleMessage = ResHelper<Res>.Get(@"WebView.MsgTextSaveClientSettings");
				}
			}
		}

		protected override void ApplyClientTreeSelection(ClientTreeSelectedEvent e)
		{
			if (e is null) return;
			_currenTreeItem = e.Param.Current;

			// Keeps one client per TenantId and server, then groups by server. For example, tenants
			// 1, 1 and 2 on srvA and tenant 3 on srvB give ([1, 2], srvA) and ([3], srvB).
			var tenantServerMapping = e.Param.SelectedClientTreeItems
				.Distinct((a, b) => a.TenantId == b.TenantId && a.ServerName == b.ServerName)
				.GroupBy(item => item.ServerName)
				.Select(item => new CollectionItemPair<long?, string>(
					item.Select(
						client => client.TenantId)
					.ToList(), item.Key))
				.ToList();

			_tenantServerMapping = tenantServerMapping;

			// True if any selected client is a Linux agent.
			IsLinuxClientSelected = e.Param.SelectedClientTreeItems.Any(client => client.Type.IsLimaAgent());
			// Comes from the current node's type alone, not from the whole selection.
			IsOnlyLinuxClientSelected = e.Param.Current.Type.IsLimaAgent();

			// The Linux flags are set before this call because IsSelectionValid reads
			// IsOnlyLinuxClientSelected.
			base.ApplyClientTreeSelection(e);
			NotifyPropertyChanged(nameof(IsDefaultMode));
			NotifyPropertyChanged(nameof(IsWriteMode));
			NotifyPropertyChanged(nameof(HasWebExtensionCapability));
		}

		protected override IEnumerable<Task> ApplyTask(ApplyType applyType, IDsParam netgroupIDs = null)
		{
			WebSettings result = null;

			// ApplyClientForGroup and ApplyAll send the full settings. ApplyDiff sends only the diff, and a null
			// diff skips both the store and the refresh.
			if (applyType != ApplyType.ApplyDiff)
			{
				result = Settings.WebSettingsItem;
			}
			else
			{
				result = OldSettings.Settings.CreateDiff(Settings.WebSettingsItem);
			}

			// Targets come from netgroupIDs when given, otherwise from the client siblings for
			// ApplyClientForGroup and from the selected nodes for every other type.
			// GroupNetgroupId is the current node's ID when netgroupIDs is null or empty, and -1
			// otherwise; three explicit IDs, for example, give -1.
			if (result != null)
			{
				// store settings
				yield return _adminService.InvokeAsync<NetgroupIDSettingsContainer<WebSettingsWithAuditing>>(
					b => b.BeginApplyWebSettings,
					b => b.EndApplyWebSettings,
					new NetgroupIDSettingsContainer<WebSettingsWithAuditing>
					{
						NetgroupIDs = netgroupIDs ?? (applyType == ApplyType.ApplyClientForGroup
							? CurrentTreeItem.ClientSiblings.ToIDsParam()
							: CurrentTreeItem.SelectedWindowsLinuxMacNodes.ToIDsParam()),
						Param = new WebSettingsWithAuditing
						{
							WebSettings = result,
							CurrentNode = _currenTreeItem.Name,
							CurrentNodeType = _currenTreeItem.Type,
							GroupNetgroupId = (netgroupIDs?.Count() ?? 0) == 0 ? CurrentTreeItem.Current.ID : -1,
						}
					},
					null);

				// Refresh settings
				yield return _adminService.InvokeAsync(RefreshTask(), () => { });
			}
		}

		protected override IEnumerable<Task> RefreshTask()
		{
			if (IsSelectionValid)
			{
				// The tenant list is refreshed before the settings request, so the excludes dialog
				// sees tenants for the current selection.
				_tenants.ReplaceRange(CurrentTreeItem.ReadTenants());

				// Get settings
				yield return _adminService
					.InvokeAsync<GetSettingsParam, GetWebSettingsResult>(
						b => b.BeginGetWebSettings,
						b => b.EndGetWebSettings,
						new GetSettingsParam {
								AllItems = CurrentTreeItem.SelectedWindowsLinuxMacNodes.ToIDsParam(),
								SelectedItem = CurrentTreeItem.GetCurrent(NetgroupType.NgRoot).IDParam
					},
						r => {
								// A null result leaves OldSettings, Settings and the conflict list
								// exactly as they were.
								if (r != null)
								{
									OldSettings = r;
									// The editable settings are built from a new WebSettings
									// created from r.Settings, while OldSettings keeps r for later
									// diffs.
									Settings = new WebSettingsItemViewModel(new WebSettings(r.Settings));
									ConflictingItems.ReplaceRange(r.ConflictingClients
									.Select(diff =>
									{
										// Each conflicting client gets the alias configured for
										// its server before it is shown.
										diff.Alias = _adminSettings.GetServerAlias(diff.ServerName);
										return diff;
									}));
									// Tells the user whether all selected clients have the
									// settings applied.
									StatusText = r.SettingsApplied ? ResHelper<Dalnolio.AntiVirus.Business.Admin.Controls.Resources.Res>.Get(@"Common.MsgSettingsAllApply") : ResHelper<Dalnolio.AntiVirus.Business.Admin.Controls.Resources.Res>.Get(@"Common.MsgSettingsNotAllApply");
									// The conflict markers are computed from OldSettings, so they
									// must be re-raised after it changes.
									NotifyPropertyChanged(nameof(IsSettingsEnabled));
									NotifyPropertyChanged(nameof(IsAVAuditSizeLimitSizeConflictVisible));
									NotifyPropertyChanged(nameof(IsAVAuditSizeLimitSizeConflictVisible));
									NotifyPropertyChanged(nameof(IsEnableBankGuardConflictVisible));
									NotifyPropertyChanged(nameof(IsHttpAvoidTimeoutConflictVisible));
									NotifyPropertyChanged(nameof(IsHttpAVScanSizeLimitConflictVisible));
									NotifyPropertyChanged(nameof(IsHttpPortConflictVisible));
									NotifyPropertyChanged(nameof(IsHttpScanEnabledConflictVisible));
									NotifyPropertyChanged(nameof(IsWebExtensionEnabledConflictVisible));
								}
							}
						);
			}
			else
			{
				// For an invalid selection, the page is reset on the UI context to the default
				// settings, with no baseline and no conflicts.
				yield return _uiSync.Execute(() =>
				{
					OldSettings = null;
					Settings = new WebSettingsItemViewModel(WebSettings.GetDefault());
					ConflictingItems.Clear();
					NotifyPropertyChanged(nameof(IsSettingsEnabled), nameof(IsAVAuditSizeLimitSizeConflictVisible), nameof(IsEnableBankGuardConflictVisible),
						nameof(IsHttpAvoidTimeoutConflictVisible), nameof(IsHttpAVScanSizeLimitConflictVisible), nameof(IsHttpPortConflictVisible),
						nameof(IsHttpScanEnabledConflictVisible), nameof(IsWebExtensionEnabledConflictVisible));
				});
			}
		}

		private void HttpPortnumberDefault(object obj)
		{
			// Sets the port back to the standard HTTP port, 80.
			Settings.HttpPort = @"80";
		}

		private void CancelSettings(object obj)
		{
			IsBusy = true;
			// Reloading from the server replaces the edited settings, which discards unsaved
			// changes. IsBusy and the pending change message are cleared only once the reload
			// finishes.
			_adminService.InvokeAsync(RefreshTask(),
				() =>
				{
					IsBusy = false;
					_moduleService.ChangeModuleMessage = string.Empty;
				});
		}

		private void UIUpdateSettings(object obj)
		{
			// Re-raises Settings so the bindings read the current values again.
			NotifyPropertyChanged(nameof(Settings));
		}

		private void CheckDisabledHttpCheck(object obj)
		{
			// Warns only when HTTP auditing is off and web time or web content checks are on. With
			// both checks on, the general message is used.
			if (Settings.WebSettingsItem.ClientExtendedSettings.AuditHttp == false && (Settings.WebSettingsItem.UseWebTime == true || Settings.WebSettingsItem.UseWebContent == true))
			{
				var msg = ResHelper<Res>.Get(@"WebView.MsgUseHttpForWebContenTime");

				if (Settings.WebSettingsItem.UseWebTime == true && Settings.WebSettingsItem.UseWebContent == false)
				{
					msg = ResHelper<Res>.Get(@"WebView.MsgUseHttpForWebTime");
				}

				if (Settings.WebSettingsItem.UseWebTime == false && Settings.WebSettingsItem.UseWebContent == true)
				{
					msg = ResHelper<Res>.Get(@"WebView.MsgUseHttpForWebConten");
				}

				// Yes turns HTTP auditing on. No leaves the settings unchanged.
				_uiVisualizer.ShowYesNo(msg, CustomDialogIcons.Question, r =>
				{
					if (r == CustomDialogResults.Yes)
					{
						Settings.AuditHttp = true;
					}
				});
			}
		}

		private void OnConfigWebExcludes(object obj)
		{
			DialogButton[] buttons = null;

			// Only master admins get an OK button, so other admins can close the dialog but never
			// commit it.
			if (_adminSettings.IsMasterAdmin)
			{
				buttons = new[] { DialogButton.None, DialogButton.OK, DialogButton.Cancel };
			}
			else
			{
				buttons = new[] { DialogButton.None, DialogButton.Cancel };
			}

			 // Init receives the tenant-per-server mapping and a snapshot array of the current
			 // tenants.
			 _uiVisualizer.ShowDialogModel<IWebExcludesDialogViewModel>(this, new DialogOptions
			{
				Buttons = buttons,
				AllowResize = false,
					Title = ResHelper<Res>.Get(@"WebExcludesDialog.Title"),
				Init = (o) => (o as IWebExcludesDialogViewModel)?.Init(_tenantServerMapping, _tenants.ToArray()),
					Click = (o, b) =>
					{
						// On a commit, IsBusy stays set until Save invokes its completion
						// callback.
						if (b.IsCommit())
						{
							IsBusy = true;
							(o as IWebExcludesDialogViewModel)?.Save(() => { IsBusy = false; });
						}
						// Returns true for every button, even while a started Save is still
						// running.
						return true;
					}
			});
		}
	}
}
