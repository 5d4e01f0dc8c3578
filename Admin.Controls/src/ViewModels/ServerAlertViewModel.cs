/*
 * View model for the server alert settings page, covering the selected servers. RefreshTask loads
 * the mail groups, mail server settings and tenants. The user picks groups and edits each group's
 * alert options through AlertSettings, and SaveTask writes everything back in one call.
 * _oldMailGroups holds deep clones taken after each load or save, and SetChangeModuleMessage
 * compares the live groups against it to detect unsaved edits. Write mode comes from the tree item
 * type and each server's permissions and license, and it gates applying, rejecting, editing mail
 * options and the test alert.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Collections.Specialized;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Controls.Resources;
using Dalnolio.AntiVirus.Business.Admin.Controls.TriggerActions;
using Dalnolio.AntiVirus.Business.Admin.Controls.Views;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Server;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Tenant;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabNetgroup;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Events;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Extensions;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services.UIVisualizerService;

namespace Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels
{
	/// <summary>
	/// NonShared makes MEF create a new instance for every import, so each page gets its own state.
	/// </summary>
	[Export(typeof(IServerAlertViewModel))]
	[PartCreationPolicy(CreationPolicy.NonShared)]
	public class ServerAlertViewModel : ViewManageable, IServerAlertViewModel
	{
		#region construction

		/// <summary>
		/// Backing field for the edited limit, kept apart from MailServerSettings.MinutesLimit so
		/// the two can be compared for unsaved changes; SaveTask copies it across before sending.
		/// </summary>
		private int _minutesLimit;
		/// <summary>
		/// Snapshot of the groups as last loaded or saved, held as deep clones so later in-place
		/// edits to the live items do not alter it.
		/// </summary>
		private List<MailGroupItem> _oldMailGroups = new List<MailGroupItem>();

		public ObservableCollectionEx<MailGroupItemViewModel> MailGroups { get; } = new ObservableCollectionEx<MailGroupItemViewModel>();

		[ImportingConstructor]
		public ServerAlertViewModel(
			IMessenger messenger,
			IViewSaveProxy saveProxy, 
			IUIVisualizerService uiVisualizer, 
			IAdminServiceSettings serviceSettings, 
			IUISyncContext uiSync, 
			IAdminServiceProvider adminService, 
			IModuleContextService moduleService, 
			IAdminSettings settings) 
			: base(messenger, saveProxy, uiVisualizer, serviceSettings, adminService, moduleService, settings, uiSync, new ServerAlertView())
		{
			// Apply and reject follow IsWriteMode, while the group and apply-all commands get a
			// predicate that always returns false.
			ApplyCommand = new DelegateCommand(OnApply, o => IsWriteMode);
			ApplyClientForGroupCommand = new DelegateCommand(OnApplyGroup, o => false);
			ApplyAllCommand = new DelegateCommand(OnApplyAll, o => false);
			RejectCommand = new DelegateCommand(OnReject, o => IsWriteMode);
			EMailTestAlertCommand = new DelegateCommand(OnEMailTestAlertCommand);
			EditMailOptionsCommand = new DelegateCommand(OnEditMailOptions, o => IsWriteMode);
			CheckSelectedCommand = new DelegateCommand(CheckElement);
			SelectionChangedCommand = new DelegateCommand(OnSelectionChanged);
			// Gives the bindings a defaults-based options object before the first refresh arrives.
			AlertSettings = new ServerAlertSettingsViewModel(MailAlertOptionsItem.GetDefaults());
			View.DataContext = this;
		}

		#endregion

		#region properties

		public ICommand CheckSelectedCommand { get; private set; }
		public ICommand EMailTestAlertCommand { get; private set; }
		public ICommand EditMailOptionsCommand { get; private set; }
		public ICommand SelectionChangedCommand { get; private set; }

		/// <summary>
		/// Read from the property store with false as default; only SetWriteMode writes this key.
		/// </summary>
		public override bool IsWriteMode { get { return GetValue(false); } }
		
		public MailGroupItemViewModel SelectedMailGroup { get; private set; }
		private MailServerSettingsItem MailServerSettings { get; set; }

		public int MinutesLimit
		{
			get { return _minutesLimit; }
			set { _minutesLimit = value; NotifyPropertyChanged("MinutesLimit"); }
		}

		public bool IsMailGroupSelected { get { return SelectedMailGroup != null; } }

		public ObservableCollectionEx<TenantItem> TenantItems { get; private set; }

		#region HasCentral clients

		public bool IsClientSecurity
		{
			get { return GetValue(false); }
			set { SetValue(value); }
		}

		public bool IsEndPointSecurity
		{
			get { return GetValue(false); }
			set { SetValue(value); }
		}

		#endregion

		/// <summary>
		/// Determines the License for Exchange Server or Standalone
		/// </summary>
		public bool IsExchangeOnly
		{
			get
			{
				// True as soon as any server of the current tree item is known to the settings and
				// has exactly the ExchangeAddon capability.
				return CurrentTreeItem.ServerNames.Any(s => _serviceSettings.Server.ContainsKey(s) && _serviceSettings.Server[s].Capabilities == Server.Infrastructure.Models.Capabilities.ExchangeAddon);
			}
		}

		public bool IsMasterAdmin { get; private set; }

		public ServerAlertSettingsViewModel AlertSettings { get { return GetValue(new ServerAlertSettingsViewModel(MailAlertOptionsItem.GetDefaults())); } set { SetValue(value); } }
		/// <summary>
		/// Extra messages appear only when the license is not Exchange-only and at least one client
		/// product is present.
		/// </summary>
		public bool HasMiscMessages { get { return !IsExchangeOnly && (IsClientSecurity || IsEndPointSecurity); } }

		public bool TestAlarmVisible { get { return GetValue(true); } set { SetValue(value); } }
		public bool TestAlarmEnabled { get { return GetValue(true); } set { SetValue(value); } }

		protected override bool IsSelectionValid
		{
			get { return SelectedAndConnectedServers.Any(); }
		}

		#endregion

		#region methods

		private void SetWriteMode(bool value)
		{
			SetValue("IsWriteMode", value);
		}

		/// <summary>
		/// Order matters here: the options being edited are first written back into the previously
		/// selected group, found again by ID, and only then is the selection replaced. Doing it the
		/// other way round would discard those edits.
		/// </summary>
		private void OnSelectionChanged(object obj)
		{
			if (SelectedMailGroup != null)
			{
				var selected = MailGroups.FirstOrDefault(m => m.ID == SelectedMailGroup.ID);
				if (selected != null)
				{
					selected.MailGroupItem.AlertOptions = AlertSettings.MailAlertOptionsItem;
				}
			}
			SelectedMailGroup = (obj as MapSelectorEventArgs)?.SelectedItem as MailGroupItemViewModel;
			// Falls back to defaults when nothing is selected or the event argument is not a map
			// selection.
			MailAlertOptionsItem alertOptions = SelectedMailGroup?.MailGroupItem.AlertOptions ?? MailAlertOptionsItem.GetDefaults();
			AlertSettings = new ServerAlertSettingsViewModel(alertOptions);
			NotifyPropertyChanged("IsMailGroupSelected", "AlertSettings");
		}

		/// <summary>
		/// The test alert is enabled only in write mode with at least one group checked; every
		/// other case disables it.
		/// </summary>
		private void CheckElement(object obj)
		{
			if (IsWriteMode)
			{
				if (MailGroups.Any(p => p.IsSelected))
				{
					TestAlarmEnabled = true;
					return;
				}
			}

			TestAlarmEnabled = false;
		}

		#region events

		/// <summary>
		/// Builds a one-server client tree item with empty sibling lists, so the write-mode type
		/// check in RefreshTask can pass, then starts a refresh.
		/// </summary>
		public void SetServerNames(string serverName)
		{
            var clientTreeitem = new ClientTreeItem { ServerName = serverName, Type = NetgroupType.Client };
            CurrentTreeItem = new ClientTreeSelectEventParam(clientTreeitem, new List<ClientTreeItem>(), new List<ClientTreeItem>(), new List<ClientTreeItem>(), new List<string> { serverName }, new List<ClientTreeItem>(), new List<ClientTreeItem>(), false);

            _adminService.InvokeAsync(RefreshTask(), () => { });
        }

		#endregion

		#region view and dialogue event handling

		private void OnEditMailOptions(object obj)
		{
			_uiVisualizer.ShowDialogModel<IMailOptionsDialogViewModel>(this, new DialogOptions
			{
				Buttons = new[] { DialogButton.Save, DialogButton.Cancel },
				Title = Res.Get("MailOptionsDialog.Title"),
				Init = o => (o as MailOptionsDialogViewModel)?.Init(TenantItems.ToArray()),
				Click = (o, b) =>
				{
					// The Click callback's return value decides whether the dialog closes:
					// non-commit buttons close it, and invalid settings keep it open for
					// correction.
					if (!b.IsCommit())
					{
						return true;
					}
					var model = o as MailOptionsDialogViewModel;
					if (!model.Settings.IsValid)
					{
						return false;
					}
					// After the dialog's own save, the mail groups are reloaded, because new view
					// models replace the old ones.
					model.Save(() =>
					{
						MailServerSettings = model.Settings.MailServerSettingsItem;
						_adminService.InvokeAsync(
							s => s.BeginGetMailGroupItems,
							s => s.EndGetMailGroupItems,
							CurrentTreeItem.ServerNames,
							(List<MailGroupItem> r) =>
							{
								// Checked state is carried across the reload by IDParam, since the
								// new view models start unchecked.
								var selectedIDs = MailGroups.Where(m => m.IsSelected).Select(m => m.IDParam).ToList();
								MailGroups.ReplaceRange(r.Select(item => new MailGroupItemViewModel(item)));
								foreach (var mailGroup in MailGroups)
								{
									if (selectedIDs.Contains(mailGroup.IDParam))
									{
										mailGroup.IsSelected = true;
									}
								}
								// Resets the snapshot so the freshly reloaded groups are not
								// reported as unsaved changes.
								_oldMailGroups = MailGroups.Select(m => m.MailGroupItem.DeepClone()).ToList();
								if (SelectedMailGroup != null)
								{
									// Point the selection at the reloaded group so later option edits reach the saved list.
									SelectedMailGroup = MailGroups.FirstOrDefault(m => m.ID == SelectedMailGroup.ID);
									if (SelectedMailGroup != null)
									{
										SelectedMailGroup.MailGroupItem.AlertOptions = AlertSettings.MailAlertOptionsItem;
									}
									else
									{
										AlertSettings = new ServerAlertSettingsViewModel(MailAlertOptionsItem.GetDefaults());
									}
									NotifyPropertyChanged("IsMailGroupSelected", "AlertSettings");
								}
								IsBusy = false;
							});
					});
					return true;
				}
			});
		}

		#endregion view and dialogue event handling

		/// <summary>
		/// Being an iterator, nothing here runs until the caller enumerates it, so MinutesLimit is
		/// copied into the settings at that moment. All groups are sent, not only the checked ones.
		/// </summary>
		private IEnumerable<Task> SaveTask(bool performTestAlert = false)
		{
			MailServerSettings.MinutesLimit = MinutesLimit;
			var param = new SetServerAlertSettingsViewDataParam
			{
				PerformTestAlert = performTestAlert,
				MailGroupItems = MailGroups.Select(m => m.MailGroupItem).ToList(),
				MailServerSettings = MailServerSettings,
				ServerNames = CurrentTreeItem.ServerNames
			};
			// The snapshot is refreshed only in the success callback, so a failed save still
			// counts as unsaved.
			yield return _adminService.InvokeAsync(s => s.BeginSetServerAlertSettingsViewData, s => s.EndSetServerAlertSettingsViewData, param, () =>
				{
					_oldMailGroups = MailGroups.Select(m => m.MailGroupItem.DeepClone()).ToList();
				});
		}

		/// <summary>
		/// Saving with PerformTestAlert true stores the current settings and requests the test mail
		/// in the same call.
		/// </summary>
		private void OnEMailTestAlertCommand(object obj)
		{
			IsBusy = true;
			_adminService.InvokeAsync(SaveTask(true), () => IsBusy = false);
		}

		/// <summary>
		/// With no selected and connected server, the page only resets to defaults on the UI
		/// context instead of calling the service.
		/// </summary>
		protected override IEnumerable<Task> RefreshTask()
		{
			if (IsSelectionValid)
			{
				yield return _adminService.InvokeAsync(
					s => s.BeginGetServerAlertSettingsViewData,
					s => s.EndGetServerAlertSettingsViewData,
					SelectedAndConnectedServers,
					(GetServerAlertSettingsViewDataResult result) =>
					{
						if (result != null)
						{
							MailGroups.Clear();
							MailGroups.ReplaceRange(result.MailGroups.Select(item => new MailGroupItemViewModel(item)));
							// Replaces the snapshot with deep clones of the same result, so the
							// live view models and the snapshot never share objects.
							_oldMailGroups.ReplaceRange(result.MailGroups.Select(item => item.DeepClone()));
							// SelectedMailGroup has not been updated yet and still points at the
							// view model from before the reload.
							MailAlertOptionsItem alertOptions = SelectedMailGroup?.MailGroupItem.AlertOptions ?? MailAlertOptionsItem.GetDefaults();
							AlertSettings = new ServerAlertSettingsViewModel(alertOptions);
							MailServerSettings = result.MailServerSettings;
							MinutesLimit = MailServerSettings.MinutesLimit;
							TenantItems = new ObservableCollectionEx<TenantItem>(result.Tenants.ToArray());

							foreach (var item in MailGroups)
							{
								// Checkboxes mirror each group's UseForAlertMessages flag.
								item.IsSelected = item.MailGroupItem.UseForAlertMessages;
							}

							// Write mode needs a Client or ExternalClient node and, for every
							// server, a known entry with write rights plus either non-home status
							// or a valid license. Example: two servers where one is a home server
							// with an invalid license gives false.
							SetWriteMode((CurrentTreeItem.Current.Type == NetgroupType.Client || CurrentTreeItem.Current.Type == NetgroupType.ExternalClient) && CurrentTreeItem.ServerNames.All(serverName => _serviceSettings.Server.ContainsKey(serverName) && _serviceSettings.HasWriteMode(serverName) && (!_serviceSettings.Server[serverName].IsHomeServer || _serviceSettings.Server[serverName].IsValidLicense)));

							// HasCentral clients
							IsClientSecurity = CurrentTreeItem.ServerNames.All(serverName => _serviceSettings.HasCapabilities(serverName, Server.Infrastructure.Models.Capabilities.Client));
							IsEndPointSecurity = CurrentTreeItem.ServerNames.All(serverName => _serviceSettings.HasCapabilities(serverName, Server.Infrastructure.Models.Capabilities.EndPoint));

						}

						NotifyPropertyChanged("IsWriteMode", "IsEndPointSecurity", "IsClientSecurity");
						EditMailOptionsCommand.RaiseCanExecuteChanged();
						// Any later add, remove or reset of the collection reruns CheckElement.
						MailGroups.CollectionChanged += MailGroups_CollectionChanged;
						// Same rule as CheckElement, applied once after loading.
						if (IsWriteMode)
						{
							if (MailGroups.Any(p => p.IsSelected))
							{
								TestAlarmEnabled = true;
								return;
							}
						}

					TestAlarmEnabled = false;
					});
			}
			else
			{
				yield return _uiSync.Execute(() =>
				{
					AlertSettings = new ServerAlertSettingsViewModel(MailAlertOptionsItem.GetDefaults());
					ConflictingItems.Clear();
				});
			}
		}

		private void MailGroups_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			CheckElement(null);
		}

		/// <summary>
		/// The message is cleared first, so read-only mode or unchanged data leaves no prompt.
		/// </summary>
		public override void SetChangeModuleMessage(RequestModuleChangeEvent e)
		{
			_moduleService.ChangeModuleMessage = string.Empty;

			if (!IsWriteMode)
			{
				return;
			}

			var mailGroupItems = MailGroups.Select(m => m.MailGroupItem).ToList();

			// Any one of three differences triggers the prompt: the limit differs, the group count
			// differs, or a live item has no Equals match in the snapshot. Example: three groups
			// with one option edited in place means that item no longer equals its deep clone, so
			// the prompt is set.
			if (MinutesLimit != MailServerSettings.MinutesLimit || mailGroupItems.Count != _oldMailGroups.Count ||
			    mailGroupItems.Any(m1 => !_oldMailGroups.Any(m2 => m2.Equals(m1))))
			{
				_moduleService.ChangeModuleMessage = Res.Get("Common.MsgTextSaveSettings");
			}
		}

        /// <summary>
        /// Both parameters are ignored; applying is always a plain save of all groups without a
        /// test alert.
        /// </summary>
        protected override IEnumerable<Task> ApplyTask(ApplyType applyType, Admin.Database.Infrastructure.IDsParam netgroupIDs = null)
        {
			yield return _adminService.InvokeAsync(SaveTask(), (Action)null);
		}

		#endregion methods
	}
}
