/*
 * Backs the client settings view: it loads the settings of the nodes selected in the client tree
 * through the admin service, lets the user edit them, and sends them back either as a diff or as
 * full settings. Each load keeps the server result in OldSettings as the baseline and conflict
 * source, and puts an editable copy in Settings. RefreshTask and ApplyTask yield tasks for the
 * base class and the admin service to run. ApplyTask builds its payload from the two copies
 * through GetDiff, then either reloads the client tree or runs RefreshTask again. The dialog
 * commands edit Settings in place, marking folders and excludes Added or Deleted rather than
 * removing them, so a diff can carry the change.
 */
using Dalnolio.AntiVirus.Business.Admin.Controls.TriggerActions;
using Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Client;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Netgroups;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Server;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Settings;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Events;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Extensions;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services.UIVisualizerService;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Module.Settings.Misc;
using Dalnolio.AntiVirus.Business.Admin.Module.Settings.Resources;
using Dalnolio.AntiVirus.Business.Admin.Module.Settings.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Module.Settings.Views;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabClient;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabNetgroup;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Settings.PresentationModels
{
	/// <summary>
	/// Exported to MEF as ISettingsViewModel. NonShared gives each import its own instance, and so
	/// its own view, since the constructor creates a new SettingsView.
	/// </summary>
	[Export(typeof(ISettingsViewModel))]
	[PartCreationPolicy(CreationPolicy.NonShared)]
	public class SettingsViewModel : ViewManageable, ISettingsViewModel, Infrastructure.UiComposition.IAttachable
	{
		public ICommand UpdateSettingsCommand { get; private set; }

		public ICommand MiiMoreInfoCommand { get; private set; }

		/// <summary>
		/// Set only after a successful load in RefreshTask. It stays false until then.
		/// </summary>
		public bool IsClientFunctionEnabled
		{
			get => GetValue(nameof(IsClientFunctionEnabled), defaultValue: false);
			private set => SetValue(nameof(IsClientFunctionEnabled), value);
		}

		public ICommand SelectionChangedCommand { get; private set; }

		public ICommand EditExcludeCommand { get; private set; }

		public ICommand AddExcludeCommand { get; private set; }

		public ICommand DeleteExcludeCommand { get; private set; }

		public ICommand EditFolderCommand { get; private set; }

		public ICommand DeleteFolderCommand { get; private set; }

		public ICommand FolderSelectionChangedCommand { get; private set; }

		public ICommand ChangePasswordCommand { get; private set; }

		public ICommand BackgroundScanEnabledCommand { get; private set; }

		public ICommand ImportCommand { get; private set; }

		public ICommand ExportCommand { get; private set; }

		/// <summary>
		/// Created once in the constructor. It supplies the fixed Tray and ReBoot lists for the
		/// combo boxes.
		/// </summary>
		private readonly Misc.ComboboxEntrys _comboboxEntries;

		/// <summary>
		/// Replaced wholesale by OnSelectionChanged and cleared at the end of RefreshTask. The
		/// can-execute checks of the edit and delete exclude commands read it.
		/// </summary>
		private readonly List<ExcludeItemViewModel> _selectedExcludes = new List<ExcludeItemViewModel>();

		public IList<ExcludeItemViewModel> SelectedExcludes => _selectedExcludes;

		/// <summary>
		/// Replaced wholesale by OnFolderSelectionChanged. DeleteFolderCommand's can-execute check
		/// and OnDeleteFolder read it.
		/// </summary>
		private readonly List<FolderItemViewModel> _selectedFolders = new List<FolderItemViewModel>();

		public IList<FolderItemViewModel> SelectedFolders => _selectedFolders;

		/// <summary>
		/// Filled on each load. Outside super-user mode it holds only entries whose ServerType is
		/// Server. RefreshTask also reads it to pick a default AssignedServer.
		/// </summary>
		private readonly ObservableCollection<MmsItem> _mmsItems = new ObservableCollection<MmsItem>();

		public ObservableCollection<MmsItem> MmsItems => _mmsItems;

		/// <summary>
		/// Holds the load result plus at most one placeholder entry with NetgroupId -1 or -2, added
		/// by RefreshTask so the selector always has an entry matching AssignedRemoteScanServer.
		/// </summary>
		public ObservableCollection<RemoteScanServer> RemoteScanServers { get; } = new ObservableCollection<RemoteScanServer>();

		public bool IsNonLinuxClientSelected
		{
			get => GetValue(nameof(IsNonLinuxClientSelected), defaultValue: false);
			private set => SetValue(nameof(IsNonLinuxClientSelected), value);
		}

		public bool IsLinuxClientSelected
		{
			get => GetValue(nameof(IsLinuxClientSelected), defaultValue: false);
			private set => SetValue(nameof(IsLinuxClientSelected), value);
		}

		/// <summary>
		/// Unlike IsLinuxClientSelected, this reads only the type of the current node, not the
		/// whole selection.
		/// </summary>
		public bool IsOnlyLinuxClientSelected
		{
			get => GetValue(nameof(IsOnlyLinuxClientSelected), defaultValue: false);
			private set => SetValue(nameof(IsOnlyLinuxClientSelected), value);
		}

		public string StatusText
		{
			get => GetValue(nameof(StatusText), string.Empty);
			private set => SetValue(nameof(StatusText), value);
		}

		/// <summary>
		/// Reports a single Group until the first tree selection replaces it with the types of the
		/// selected items.
		/// </summary>
		public IEnumerable<NetgroupType> SelectedNetgroupTypes
		{
			get => GetValue(nameof(SelectedNetgroupTypes),
				new[] { NetgroupType.Group });
			private set => SetValue(nameof(SelectedNetgroupTypes), value);
		}

		private ClientSettingsViewModel _clientSettings;

		public TrayIconModeType? TrayIconMode
		{
			// Reads through Settings, so replacing Settings changes this value; the Settings
			// setter raises this name for that reason.
			get => Settings.TrayIconMode;
			set
			{
				// Any value other than Ever, null included, needs confirmation. On Yes,
				// background scan is switched off as well. On No, nothing changes.
				if (value != TrayIconModeType.Ever)
				{
					_uiVisualizer.ShowYesNo(ResHelper<Res>.Get("SettingsView.confirmTrayIconChange"), CustomDialogIcons.Question, (r) => {
						if (r == CustomDialogResults.Yes)
						{
							Settings.TrayIconMode = value;
							Settings.BackgroundScanEnabled = false;
							NotifyPropertyChanged(nameof(TrayIconMode));
						}
					});
				}
				else
				{
					Settings.TrayIconMode = value;
					NotifyPropertyChanged(nameof(TrayIconMode));
				}
			}
		}

		/// <summary>
		/// False when there is no tree item. Otherwise it is true if any selected client is in
		/// Active Directory.
		/// </summary>
		public bool IsADSelected => CurrentTreeItem?.SelectedClientTreeItems.Any(c => c.IsInActiveDirectory) ?? false;

		/// <summary>
		/// True only when the current tree item lists exactly one server name.
		/// </summary>
		public bool IsSingleServerSelected => CurrentTreeItem != null && CurrentTreeItem.ServerNames.Count == 1;

		/// <summary>
		/// Requires a current node that can have children and exactly one selected Windows, Linux
		/// or Mac node.
		/// </summary>
		public bool IsDefaultMode => CurrentTreeItem != null && CurrentTreeItem.Current.Type.CanHaveChildren() && CurrentTreeItem.SelectedWindowsLinuxMacNodes.Count() == 1;

		/// <summary>
		/// A selection made only of remote scan servers is invalid, and RefreshTask then shows
		/// default settings instead of loading.
		/// </summary>
		protected override bool IsSelectionValid => CurrentTreeItem.SelectedWindowsLinuxMacNodes.Any(item => item.Type != NetgroupType.RemoteScanServer);

		#region Properties for views

		public bool IsRemoteScanServerSelectionVisible => CurrentTreeItem?.Current != null && (CurrentTreeItem.Current.Type == NetgroupType.WindowsClient || CurrentTreeItem.Current.Type == NetgroupType.LinuxClient || CurrentTreeItem.Current.Type == NetgroupType.RemoteScanServer);

		public bool IsRemoteScanServerAddressAndPortVisible => CurrentTreeItem?.Current != null && CurrentTreeItem.Current.Type == NetgroupType.ScanServerGroup;

		/// <summary>
		/// return IP addres and port of selected RemoteScanServer
		/// </summary>
		public string RemoteScanServerAddressPort => CurrentTreeItem?.Current?.RemoteScanServer?.ToString() ?? string.Empty;

		/// <summary>
		/// The only conflict flag that also needs the remote scan server selector to be visible.
		/// </summary>
		public bool IsAssignedRemoteScanServerConflictVisible
		{
			get
			{
				return OldSettings != null && OldSettings.AssignedRemoteScanServerConflict && IsRemoteScanServerSelectionVisible && IsConflictingItemsVisible;
			}
		}

		/// <summary>
		/// Hidden when no node is current and for light agents.
		/// </summary>
		public bool IsAutoUpdateVirusdatabaseVisible => CurrentTreeItem?.Current != null && !CurrentTreeItem.Current.Type.IsLightAgent();

		public bool IsScanJobExcludeItemSelected
			=> _selectedExcludes.Any();

		/// <summary>
		/// Each conflict property below needs a loaded result, that result's flag for the field,
		/// and the base class's IsConflictingItemsVisible. NotifyConflictFlagsChanged raises them
		/// together after a load or a reset.
		/// </summary>
		public bool IsBackgroundScanEnabledConflictVisible
		{
			get
			{
				return OldSettings != null && OldSettings.BackgroundScanEnabledConflict && IsConflictingItemsVisible;
			}
		}

		public bool IsAllowClientIUpdateConflictVisible
		{
			get
			{
				return OldSettings != null && OldSettings.AllowClientIUpdateConflict && IsConflictingItemsVisible;
			}
		}

		public bool IsAllowQuarantineConflictVisible
		{
			get
			{
				return OldSettings != null && OldSettings.AllowQuarantineConflict && IsConflictingItemsVisible;
			}
		}

		public bool IsAllowScanjobConflictVisible
		{
			get
			{
				return OldSettings != null && OldSettings.AllowScanjobConflict && IsConflictingItemsVisible;
			}
		}

		public bool IsAssignedServerConflictVisible
		{
			get
			{
				return OldSettings != null && OldSettings.AssignedServerConflict && IsConflictingItemsVisible;
			}
		}

		public bool IsAutoUpdateProgramConflictVisible
		{
			get
			{
				return OldSettings != null && OldSettings.AutoUpdateProgramConflict && IsConflictingItemsVisible;
			}
		}

		public bool IsAutoUpdateVirusDBConflictVisible
		{
			get
			{
				return OldSettings != null && OldSettings.AutoUpdateVirusDBConflict && IsConflictingItemsVisible;
			}
		}

		public bool IsEnablePasswordProtectionConflictVisible
		{
			get
			{
				return OldSettings != null && OldSettings.AutoUpdateVirusDBConflict && IsConflictingItemsVisible;
			}
		}

		public bool IsMiiEnabledConflictVisible
		{
			get
			{
				return OldSettings != null && OldSettings.MiiEnabledConflict && IsConflictingItemsVisible;
			}
		}

		public bool IsProxyPasswordConflictVisible
		{
			get
			{
				return OldSettings != null && OldSettings.ProxyPasswordConflict && IsConflictingItemsVisible;
			}
		}

		public bool IsProxyPortConflictVisible
		{
			get
			{
				return OldSettings != null && OldSettings.ProxyPortConflict && IsConflictingItemsVisible;
			}
		}

		public bool IsProxyServerConflictVisible
		{
			get
			{
				return OldSettings != null && OldSettings.ProxyServerConflict && IsConflictingItemsVisible;
			}
		}

		public bool IsProxyUsernameConflictVisible
		{
			get
			{
				return OldSettings != null && OldSettings.ProxyUsernameConflict && IsConflictingItemsVisible;
			}
		}

		public bool IsRebootModeConflictVisible
		{
			get
			{
				return OldSettings != null && OldSettings.RebootModeConflict && IsConflictingItemsVisible;
			}
		}

		public bool IsTrayIconModeConflictVisible
		{
			get
			{
				return OldSettings != null && OldSettings.TrayIconModeConflict && IsConflictingItemsVisible;
			}
		}

		public bool IsUserMayChangeEMailConflictVisible
		{
			get
			{
				return OldSettings != null && OldSettings.UserMayChangeEMailConflict && IsConflictingItemsVisible;
			}
		}

		public bool IsUserMayChangeGuardConflictVisible
		{
			get
			{
				return OldSettings != null && OldSettings.UserMayChangeGuardConflict && IsConflictingItemsVisible;
			}
		}

		public bool IsUserMayChangeWebConflictVisible
		{
			get
			{
				return OldSettings != null && OldSettings.UserMayChangeWebConflict && IsConflictingItemsVisible;
			}
		}

		/// <summary>
		/// Reads the editable Settings rather than OldSettings, so this flag follows the current
		/// copy.
		/// </summary>
		public bool IsHasBackgroundScanFolderUndefVisible
		{
			get
			{
				return Settings != null && Settings.HasBackgroundScanFolderUndef && IsConflictingItemsVisible;
			}
		}

		/// <summary>
		/// Takes its flag from ProxyTypeConflict, which combines two flags of the load result.
		/// </summary>
		public bool IsProxyTypeConflictVisible
		{
			get
			{
				return ProxyTypeConflict && IsConflictingItemsVisible;
			}
		}

		#endregion Properties for views

		/// <summary>
		/// The last load result, kept as the baseline for GetDiff, SetChangeModuleMessage and the
		/// conflict flags. It is null after an invalid selection. ApplyTask can replace its
		/// Settings after sending.
		/// </summary>
		public GetClientSettingsResult OldSettings
		{
			get => GetValue<GetClientSettingsResult>(nameof(OldSettings), null);
			private set => SetValue(nameof(OldSettings), value);
		}

		public ClientSettingsViewModel Settings
		{
			get => _clientSettings;
			// Compares references only. A new instance also raises TrayIconMode, ProxyType and
			// ProxyTypeConflict, since their getters read through Settings or OldSettings.
			set
			{
				if (value != _clientSettings)
				{
					_clientSettings = value;
					NotifyPropertyChanged(nameof(Settings), nameof(TrayIconMode), nameof(ProxyType), nameof(ProxyTypeConflict));
				}
			}
		}

		/// <summary>
		/// Builds every command, with write access required by most of them. It creates the combo
		/// box entries and binds the view to this instance last.
		/// </summary>
		[ImportingConstructor]
		public SettingsViewModel(
			IMessenger messenger,
			IViewSaveProxy saveProxy,
			IUIVisualizerService uiVisualizer,
			IAdminServiceSettings serviceSettings,
			IUISyncContext uiSync,
			IAdminServiceProvider adminService,
			IModuleContextService moduleService,
			IAdminSettings settings)
			: base(messenger, saveProxy, uiVisualizer, serviceSettings, adminService, moduleService, settings, uiSync, new SettingsView())
		{
			UpdateSettingsCommand = new DelegateCommand(OnUpdateSettings);

			MiiMoreInfoCommand = new DelegateCommand(OnMiiMoreInfo);

			ChangePasswordCommand = new DelegateCommand(OnChangePassword);

			// Editing needs exactly one selected exclude. Unless a group is selected, that exclude
			// must also be defined for the selected netgroup, so inherited entries cannot be
			// edited from a single node.
			EditExcludeCommand = new DelegateCommand(OnEditExclude, _ => IsWriteMode && SelectedExcludes.Count == 1 && (IsGroupSelected || SelectedExcludes.All(item => item.ExcludeItem.IsDefinedForSelectedNetgroupID)));

			DeleteExcludeCommand = new DelegateCommand(DeleteExclude, _ => IsWriteMode && SelectedExcludes.Any() && (IsGroupSelected || (SelectedExcludes.All(item => item.ExcludeItem.IsDefinedForSelectedNetgroupID))));

			SelectionChangedCommand = new DelegateCommand(OnSelectionChanged);

			FolderSelectionChangedCommand = new DelegateCommand(OnFolderSelectionChanged);

			ApplyCommand = new DelegateCommand(OnApply, _ => IsWriteMode);

			AddExcludeCommand = new DelegateCommand(OnAddExclude);

			// Applying to the client's group needs an agent as the current node. ApplyAllCommand,
			// below, needs the opposite, so only one of the two can run for a node.
			ApplyClientForGroupCommand = new DelegateCommand(OnApplyGroup, _ => IsWriteMode && CurrentTreeItem.Current.Type.IsAgent());

			ApplyAllCommand = new DelegateCommand(OnApplyAll, _ => IsWriteMode && !CurrentTreeItem.Current.Type.IsAgent());

			RejectCommand = new DelegateCommand(CancelSettings, _ => IsWriteMode);

			EditFolderCommand = new DelegateCommand(OnEditFolder, _ => IsWriteMode);

			DeleteFolderCommand = new DelegateCommand(OnDeleteFolder, _ => IsWriteMode && SelectedFolders.Any() && (IsGroupSelected || (SelectedFolders.All(item => item.FolderItem.IsDefinedForSelectedNetgroupID))));

			BackgroundScanEnabledCommand = new DelegateCommand(OnBackgroundScanEnabled);

			ImportCommand = new DelegateCommand(Import);

			// Uses the same filter as Export: a saved exclude, neither added nor deleted in this
			// session, that is defined for the selected netgroup.
			ExportCommand = new DelegateCommand(Export, _ => Settings.ScanJobExcludes.Any(item => !item.ExcludeItem.Deleted && !item.ExcludeItem.Added && item.ExcludeItem.IsDefinedForSelectedNetgroupID));

			_comboboxEntries = new ComboboxEntrys(false);

			View.DataContext = this;
		}

		/// <summary>
		/// The import dialog fills localExcludes. Only entries not equal to an existing entry that
		/// is not deleted are added, and only Path and Extension types are offered. IsBusy is true
		/// while the entries are added.
		/// </summary>
		private void Import(object obj)
		{
			var localExcludes = new List<ExcludeItem>();
			var existingItems = Settings.ScanJobExcludes.Select(item => item.ExcludeItem).Where(item => !item.Deleted).ToList();

			var types = new List<ExcludeType> { ExcludeType.Path, ExcludeType.Extension };

			if (ExcludesEntryDialogViewModel.ImportExcludesEntry(_uiVisualizer, this, localExcludes, existingItems, types))
			{
				base.IsBusy = true;
				foreach (var item in localExcludes)
				{
					if (!existingItems.Contains(item))
					{
						Settings.ScanJobExcludes.Add(new ExcludeItemViewModel(item));
					}
				}
				base.IsBusy = false;
			}
		}

		/// <summary>
		/// Exports only saved entries of the selected netgroup, matching ExportCommand's
		/// can-execute filter. When nothing matches, no dialog opens.
		/// </summary>
		private void Export(object obj)
		{
			var existingItems = Settings.ScanJobExcludes.Select(item => item.ExcludeItem).Where(item => !item.Deleted && !item.Added && item.IsDefinedForSelectedNetgroupID).ToList();

			if (existingItems.Count > 0)
			{
				ExcludesEntryDialogViewModel.ExportExcludesEntry(_uiVisualizer, this, existingItems);
			}
		}

		private void OnBackgroundScanEnabled(object obj)
		{
			// Turning on background scan (true or null) while the tray mode isn't Ever asks
			// whether to switch the tray to Ever. Declining turns background scan off again. No
			// prompt is shown while IsBusy is set.
			if (!base.IsBusy && Settings.TrayIconMode != TrayIconModeType.Ever && Settings.BackgroundScanEnabled != false)
			{
				// Yes moves the tray mode to Ever so background scan can stay on. Any other answer
				// turns background scan off again.
				_uiVisualizer.ShowYesNo(ResHelper<Controls.Resources.Res>.Get("Common.msgTrayIcon"), CustomDialogIcons.Question, (r) => {
					if (r == CustomDialogResults.Yes)
					{
						Settings.TrayIconMode = TrayIconModeType.Ever;
					}
					else
					{
						Settings.BackgroundScanEnabled = false;
					}
				});
			}
		}

		/// <summary>
		/// Any argument that is not a MapSelectorEventArgs leaves the selection unchanged, but the
		/// commands and the flag are still re-evaluated.
		/// </summary>
		private void OnSelectionChanged(object obj)
		{
			if (obj is MapSelectorEventArgs args)
			{
				// Cast throws if a selected item is not an ExcludeItemViewModel, so this handler
				// must be wired only to the exclude list.
				_selectedExcludes.ReplaceRange(args.SelectedItems.Cast<ExcludeItemViewModel>());
			}

			DeleteExcludeCommand.RaiseCanExecuteChanged();
			EditExcludeCommand.RaiseCanExecuteChanged();
			NotifyPropertyChanged(nameof(IsScanJobExcludeItemSelected));
		}

		private void OnFolderSelectionChanged(object obj)
		{
			if (obj is MapSelectorEventArgs args)
			{
				_selectedFolders.ReplaceRange(args.SelectedItems.Cast<FolderItemViewModel>());
			}

			DeleteFolderCommand.RaiseCanExecuteChanged();
			EditFolderCommand.RaiseCanExecuteChanged();
		}

		/// <summary>
		/// Starts from an empty message. The save prompt is set only in write mode after a load,
		/// and only when CreateDiff between the baseline and the edited settings is not null,
		/// meaning there are unsaved edits.
		/// </summary>
		public override void SetChangeModuleMessage(RequestModuleChangeEvent e)
		{
			_moduleService.ChangeModuleMessage = string.Empty;
			if (OldSettings != null && IsWriteMode && ObjectComparer.CreateDiff(OldSettings.Settings, Settings.ClientSettings) != null)
			{
				_moduleService.ChangeModuleMessage = ResHelper<Res>.Get("SettingsView.MsgTextSaveClientSettings");
			}
		}

		/// <summary>
		/// A null event is ignored. The selection flags are computed from the event itself, and the
		/// dependent properties are raised after the base call has handled the selection.
		/// </summary>
		protected override void ApplyClientTreeSelection(ClientTreeSelectedEvent e)
		{
			if (e == null)
			{
				return;
			}

			IsLinuxClientSelected = e.Param.SelectedClientTreeItems.Any(client => client.Type.IsLimaAgent());
			IsOnlyLinuxClientSelected = e.Param.Current.Type.IsLimaAgent();
			// For example, a single Lima agent selected as the current node gives Linux true,
			// only-Linux true and non-Linux false. Selecting a node that can have children makes
			// non-Linux true.
			IsNonLinuxClientSelected = e.Param.SelectedClientTreeItems.Any(client => !client.Type.IsLimaAgent() || client.Type == NetgroupType.ScanServer) || e.Param.Current.Type.CanHaveChildren();
			SelectedNetgroupTypes = e.Param.SelectedClientTreeItems.Select(client => client.Type).ToArray();

			base.ApplyClientTreeSelection(e);

			NotifyPropertyChanged(nameof(IsDefaultMode), nameof(IsADSelected), nameof(IsSingleServerSelected),
				nameof(IsRemoteScanServerSelectionVisible), nameof(IsRemoteScanServerAddressAndPortVisible), nameof(RemoteScanServerAddressPort), nameof(IsAssignedRemoteScanServerConflictVisible), nameof(IsAutoUpdateVirusdatabaseVisible));
		}

		/// <summary>
		/// Raises the properties that read OldSettings, Settings or ConflictingItems, which a load
		/// and a reset both change.
		/// </summary>
		private void NotifyConflictFlagsChanged()
		{
			NotifyPropertyChanged(nameof(IsSettingsEnabled),

				nameof(IsBackgroundScanEnabledConflictVisible),
				nameof(IsAllowClientIUpdateConflictVisible),
				nameof(IsAllowQuarantineConflictVisible),
				nameof(IsAllowScanjobConflictVisible),
				nameof(IsAssignedServerConflictVisible),
				nameof(IsAutoUpdateProgramConflictVisible),
				nameof(IsAutoUpdateVirusDBConflictVisible),
				nameof(IsMiiEnabledConflictVisible),
				nameof(IsProxyPasswordConflictVisible),
				nameof(IsProxyPortConflictVisible),
				nameof(IsProxyServerConflictVisible),
				nameof(IsProxyUsernameConflictVisible),
				nameof(IsRebootModeConflictVisible),
				nameof(IsTrayIconModeConflictVisible),
				nameof(IsUserMayChangeEMailConflictVisible),
				nameof(IsUserMayChangeGuardConflictVisible),
				nameof(IsUserMayChangeWebConflictVisible),
				nameof(IsProxyTypeConflictVisible),
				nameof(IsHasBackgroundScanFolderUndefVisible));
		}

		/// <summary>
		/// This is an iterator, so nothing runs until the caller enumerates it. The final clearing
		/// of the exclude selection runs only when enumeration moves past the last yielded task.
		/// </summary>
		protected override IEnumerable<Task> RefreshTask()
		{
			if (IsSelectionValid)
			{
				// Loads settings for all selected Windows, Linux and Mac nodes, with the current
				// client as the selected item.
				yield return _adminService.InvokeAsync<GetSettingsParam, GetClientSettingsResult>(
					(a) => a.BeginGetClientSettings,
					(a) => a.EndGetClientSettings,
						new GetSettingsParam
						{
							AllItems = CurrentTreeItem.SelectedWindowsLinuxMacNodes.ToIDsParam(),
							SelectedItem = CurrentTreeItem.GetCurrent(NetgroupType.Client).IDParam
						},
						r => {
							// A null result, or a result without Settings, leaves the previous
							// state and flags untouched.
							if (r?.Settings != null)
							{
								if (r.MmsItems != null)
								{
									MmsItems.ReplaceRange(IsSuperUserMode ? r.MmsItems : r.MmsItems.Where(m => m.ServerType == NetgroupType.Server));
								}

								// With no remote scan servers, the single placeholder -1 is added
								// and assigned. With servers but none assigned, placeholder -2 is
								// appended and assigned. For example, two servers and a null
								// assignment give three entries with -2 selected.
								if (r.RemoteScanServers.Count == 0)
								{
									r.RemoteScanServers = new List<RemoteScanServer>
									{
										new RemoteScanServer() {NetgroupId = -1}
									};
									r.Settings.AssignedRemoteScanServer = -1;
								}
								else if (!r.Settings.AssignedRemoteScanServer.HasValue)
								{
									r.RemoteScanServers.Add(new RemoteScanServer() { NetgroupId = -2 });
									r.Settings.AssignedRemoteScanServer = -2;
								}
								RemoteScanServers.ReplaceRange(r.RemoteScanServers);


								// Runs after MmsItems is filled, so the default is the first
								// Server-type entry. Because it is written into r.Settings before
								// OldSettings is set, the default is part of the baseline and does
								// not count as an edit.
								if (string.IsNullOrWhiteSpace(r.Settings.AssignedServer))
								{
									var item = MmsItems.Find(m => m.ServerType == NetgroupType.Server);
									if (item != null)
									{
										r.Settings.AssignedServer = item.Name;
									}
								}

								// OldSettings is set before Settings, so the Settings setter
								// raises ProxyTypeConflict against the new result. Settings wraps
								// a new ClientSettings built from r.Settings for editing.
								OldSettings = r;
								Settings = new ClientSettingsViewModel(new ClientSettings(r.Settings));

								StatusText = r.SettingsApplied
									? ResHelper<Controls.Resources.Res>.Get("Common.MsgSettingsAllApply")
									: ResHelper<Controls.Resources.Res>.Get("Common.MsgSettingsNotAllApply");

								if (r.ConflictingClients != null)
								{
									// Each conflicting client gets its server alias from the admin
									// settings before it is shown.
									ConflictingItems.ReplaceRange(r.ConflictingClients.Select(diff =>
									{
										diff.Alias = _adminSettings.GetServerAlias(diff.ServerName);
										return diff;
									}));
								}

								// Reads TrayIconMode through Settings, so it must run after
								// Settings is replaced. Client functions stay off for a scan
								// server group and for any tray mode other than Ever or null.
								IsClientFunctionEnabled = !(CurrentTreeItem != null && CurrentTreeItem.Current.Type.Equals(NetgroupType.ScanServerGroup)) && (TrayIconMode == TrayIconModeType.Ever || TrayIconMode == null);
								NotifyConflictFlagsChanged();
							}
						});

				yield return _uiSync.Execute(() => NotifyPropertyChanged(
						nameof(IsAssignedRemoteScanServerConflictVisible)));
			}
			else
			{
				// An invalid selection resets to default settings, no baseline and no conflicts,
				// on the UI sync context.
				yield return _uiSync.Execute(() => {
					OldSettings = null;
					Settings = new ClientSettingsViewModel(ClientSettings.GetDefault());
					ConflictingItems.Clear();
					NotifyConflictFlagsChanged();
					NotifyPropertyChanged(nameof(IsAssignedRemoteScanServerConflictVisible));
				});
			}

			_selectedExcludes.Clear();
			NotifyPropertyChanged(nameof(IsScanJobExcludeItemSelected));
		}

		/// <summary>
		/// The proxy type is sent only when it differs from the baseline; otherwise it is null. For
		/// example, a baseline of Static with a current value of LocalSettings sends LocalSettings.
		/// </summary>
		protected override IEnumerable<Task> ApplyTask(
			ApplyType applyType,
			IDsParam netgroupIDs = null)
		{
			var proxyType = GetProxyType(OldSettings.Settings.ProxySettings);

			var clientSettings = GetDiff(applyType);
			if (clientSettings != null)
			{
				// Explicit IDs take precedence. Without them, ApplyClientForGroup targets the
				// current node's client siblings and every other type targets the selected nodes.
				// GroupNetgroupId is the current ID only when no explicit IDs were given or the
				// list is empty, and -1 otherwise.
				yield return _adminService.InvokeAsync((a) => a.BeginApplyClientSettings,
						(a) => a.EndApplyClientSettings,
						new ApplySettingsByIDParam<ClientSettingsWithAuditing>()
						{
							NetgroupIDs = netgroupIDs
							?? (applyType == ApplyType.ApplyClientForGroup
								? CurrentTreeItem.ClientSiblings.ToIDsParam()
								: CurrentTreeItem.SelectedWindowsLinuxMacNodes.ToIDsParam()),
							PayLoad = new ClientSettingsWithAuditing()
							{
								ClientSettings = clientSettings,
								ProxyType = proxyType != ProxyType ? ProxyType : (ProxyType?)null,
								CurrentNode = CurrentTreeItem.Current.Name,
								CurrentNodeType = CurrentTreeItem.Current.Type,
								GroupNetgroupId = (netgroupIDs?.Count() ?? 0) == 0 ? CurrentTreeItem.Current.ID : -1
							},
							ApplyForGroup = applyType != ApplyType.ApplyDiff
						});

				// When the sent settings carry a Comment, or the assigned remote scan server
				// changed, the baseline is updated locally and the client tree is reloaded.
				// Otherwise the settings are loaded again through RefreshTask.
				if (clientSettings.Comment != null || OldSettings.Settings.AssignedRemoteScanServer != Settings.AssignedRemoteScanServer)
				{
					OldSettings.Settings = new ClientSettings(Settings.ClientSettings);
					_messenger.Publish(new ClientTreeReloadEvent(true), false);
				}
				else
				{
					yield return _adminService.InvokeAsync(RefreshTask(), () => { });
				}
			}
		}


		/// <summary>
		/// ApplyDiff sends only the changed fields, and its folder and exclude lists hold only added
		/// or deleted entries. Other apply types send the full current settings. A null result
		/// makes ApplyTask send nothing.
		/// </summary>
		private ClientSettings GetDiff(ApplyType applyType)
		{
			ClientSettings clientSettings;
			if (applyType != ApplyType.ApplyDiff)
			{
				// Full apply works on Settings.ClientSettings itself and removes its Deleted
				// entries before sending. ToList captures them first, so the lists are not
				// enumerated while they are being changed.
				clientSettings = Settings.ClientSettings;
				clientSettings.BackgroundScanFolders.RemoveRange(clientSettings.BackgroundScanFolders.Where(e => e.Deleted).ToList());
				clientSettings.ScanJobExcludes.RemoveRange(clientSettings.ScanJobExcludes.Where(e => e.Deleted).ToList());
			}
			else
			{
				clientSettings = OldSettings.Settings.CreateDiff(Settings.ClientSettings);
				if (clientSettings != null)
				{
					// Proxy settings are diffed on their own and replace whatever the outer diff
					// produced.
					clientSettings.ProxySettings = OldSettings.Settings.ProxySettings.CreateDiff(Settings.ClientSettings
							.ProxySettings);
					// Keeps only entries added or deleted in this session. A null list in the diff
					// is skipped.
					clientSettings.BackgroundScanFolders?.RemoveAll(e => e.Deleted == false && e.Added == false);
					clientSettings.ScanJobExcludes?.RemoveAll(e => e.Deleted == false && e.Added == false);
				}
			}

			return clientSettings;
		}

		private void OnEditFolder(object obj)
		{
			// Treated as a Windows node when no current node exists.
			var isWindowsNode = CurrentTreeItem?.Current?.Type.IsWindowsNode() ?? true;
			_uiVisualizer.ShowDialogModel<ISelectFoldersDialogViewModel>(
						this,
						new DialogOptions()
						{
							IsGlobalScrollViewerEnabled = false,
							AllowResize = true,
							Title = ResHelper<Res>.Get("SettingsView.titleBackgroundScanFolders"),
							Click = (o, b) =>
							{
								if (!b.IsCommit())
								{
									return true;
								}
								// Folders missing from the dialog's result are only marked
								// Deleted, so a diff can send the deletion. Folders that are new
								// in the result are added with Added set.
								foreach (var item in Settings.BackgroundScanFolders.Where(f => !((SelectFoldersDialogViewModel)o).Folders.Contains(f.Folder)))
								{
									item.Deleted = true;
								}

								foreach (var f in ((SelectFoldersDialogViewModel)o).Folders.Where(f => !Settings.BackgroundScanFolders.Select(item => item.Folder).Contains(f)))
								{
									Settings.BackgroundScanFolders.Add(new FolderItemViewModel(new FolderItem() { Folder = f, Added = true, IsDefinedForSelectedNetgroupID = true }));
								}
								return true;
							},
							Init = (o) => (o as ISelectFoldersDialogViewModel)?.InitView(Settings.BackgroundScanFolders.Select(e => e.Folder),
									CurrentTreeItem.SelectedWindowsClients, CurrentTreeItem.ReadTenants(), false, QueryType.Equals,
									false, isWindowsNode)
						});
		}

		/// <summary>
		/// Selected folders are marked Deleted. Those that were also Added in this session are
		/// removed outright, since the server never had them, and the rest stay marked for GetDiff.
		/// </summary>
		private void OnDeleteFolder(object obj)
		{
			foreach (var item in SelectedFolders)
			{
				item.Deleted = true;
			}
			Settings.BackgroundScanFolders.RemoveRange(Settings.BackgroundScanFolders.Where(item => item.Deleted && item.Added).ToList());
		}

		private void OnUpdateSettings(object obj)
		{
			// The dialog starts from the current client update settings and the baseline's update
			// conflicts. A commit replaces ClientUpdateSettings with the dialog's result.
			_uiVisualizer.ShowDialogModel<IClientInternetUpdateDialogViewModel>(this, new DialogOptions()
			{
				Title = ResHelper<Res>.Get("ClientInternetUpdateDialog.lblDlgTitle"),
				Init = l => (l as IClientInternetUpdateDialogViewModel).InitView(Settings.ClientSettings.ClientUpdateSettings, OldSettings.ClientUpdateConflicts),
				Click = (o, b) =>
				{
					if (!(o is ClientInternetUpdateDialogViewModel vm) || !b.IsCommit())
					{
						return true;
					}

					Settings.ClientUpdateSettings = vm.ClientSigUpdateSettings.ClientSigUpdateSettings;

					return true;
				}
			});
		}

		private void OnMiiMoreInfo(object obj)
		{
			var miiText = ResHelper<Res>.Get("MiiMoreInfoDialog.tbxMiiInformation");

			var dialogParams = new ShowTextContentDialogViewModelParams
			{
				Text = miiText,
				IsReadOnly = true,
				MinHeight = 200,
				HorizontalContentAlignment = HorizontalAlignment.Center,
				BorderThickness = 0
			};

			_uiVisualizer.ShowDialogModel<IShowTextContentDialogViewModel>(this, new DialogOptions()
			{
				Title = ResHelper<Res>.Get("MiiMoreInfoDialog.lblDlgTitle"),
				Buttons = new[] { DialogButton.OK, DialogButton.Help },
				ButtonText = new[] { "OK", ResHelper<Res>.Get("MiiMoreInfoDialog.CopyToClipboard") },
				ButtonsCanExecute = new [] { true, true },
				Click = (_, button) =>
				{
					// The Help button is labeled as copy-to-clipboard and puts the info text on
					// the clipboard. Both buttons return true.
					if (button != DialogButton.Help)
						return true;
					Clipboard.SetDataObject(miiText);
					return true;
				},
				Init = l => (l as IShowTextContentDialogViewModel)?.Init(dialogParams)
			});
		}

		private void OnChangePassword(object obj)
		{
			_uiVisualizer.ShowDialogModel<IChangePasswordDialogViewModel>(this,
				new DialogOptions()
				{
					Title = ResHelper<Res>.Get("ChangePasswordDialog.lblDlgTitel"),
					Click = (o, b) =>
					{
						// Cancel returns true without a change. A commit stores Password1 only
						// when the dialog reports IsValid, and otherwise returns false.
						if (!b.IsCommit())
						{
							return true;
						}

						if (o is ChangePasswordDialogViewModel p && p.IsValid)
						{

							Settings.ClientSettings.ChangeOptionsPassword = p.Password1;
							return true;
						}
						return false;
					}
				});
		}

		private void OnEditExclude(object obj)
		{
			_uiVisualizer.ShowDialogModel<IExcludesEntryDialogViewModel>(this,
					new DialogOptions()
					{
						AllowResize = true,
						Title = ResHelper<Res>.Get("ExcludesEntryDialog.TitleEdit"),
						Init = o => (o as IExcludesEntryDialogViewModel)?.Init(
							CurrentTreeItem.SelectedWindowsLinuxMacNodes,
							CurrentTreeItem.ReadTenants(),
							ExcludeType.Folder,
							SelectedExcludes.First().ExcludeItem),
						Click = (o, b) =>
						{
							if (!b.IsCommit())
							{
								return true;
							}

							var vm = o as ExcludesEntryDialogViewModel;

							if (!vm.IsValid())
							{
								return false;
							}

							// The original entry is only marked Deleted. The edited entry is
							// inserted right after it with Added set, so a diff sends both the
							// deletion and the addition.
							SelectedExcludes.First().Deleted = true;

							var settingsExcludeItems = Settings.ScanJobExcludes.Select(item => item.ExcludeItem).Where(item => !item.Deleted).ToList();
							var exclude = new ExcludeItem()
							{
								Definition = vm.DefName,
								Type = vm.ExcludeType,
								Added = true,
								IsDefinedForSelectedNetgroupID = true
							};
							// An exclude equal to another item that is not deleted is not inserted
							// again; one equal to the original is, as an import would bring it back.
							if (!settingsExcludeItems.Contains(exclude))
							{
								Settings.ScanJobExcludes.Insert(
									Settings.ScanJobExcludes.IndexOf(SelectedExcludes.First()) + 1,
										new ExcludeItemViewModel(exclude));
							}
							return true;
						}
					});
		}

		private void OnAddExclude(object obj)
		{
			_uiVisualizer.ShowDialogModel<IExcludesEntryDialogViewModel>(this,
						new DialogOptions()
						{
							Title = ResHelper<Res>.Get("ExcludesEntryDialog.TitleNew"),
							Init = o => (o as IExcludesEntryDialogViewModel)?.Init(
								CurrentTreeItem.SelectedWindowsLinuxMacNodes,
								CurrentTreeItem.ReadTenants(),
								ExcludeType.Folder,
								null),
							Click = (o, b) =>
							{
								if (!b.IsCommit())
								{
									return true;
								}

								var vm = o as ExcludesEntryDialogViewModel;

								if (!vm.IsValid())
								{
									return false;
								}

								// Unlike the edit dialog, this compares against all excludes,
								// including those marked Deleted. A definition equal to a deleted
								// entry is therefore not added again.
								var settingsExcludeItems = Settings.ScanJobExcludes.Select(item => item.ExcludeItem).ToList();
								var exclude = new ExcludeItem()
								{
									Definition = vm.DefName,
									Type = vm.ExcludeType,
									Added = true,
									IsDefinedForSelectedNetgroupID = true
								};
								if (!settingsExcludeItems.Contains(exclude))
								{
									Settings.ScanJobExcludes.Add(new ExcludeItemViewModel(exclude));
								}
								return true;
							}
						});
		}

		/// <summary>
		/// Works like OnDeleteFolder: entries both Added and Deleted are removed, and older entries
		/// stay marked as Deleted.
		/// </summary>
		private void DeleteExclude(object obj)
		{
			foreach (var item in SelectedExcludes)
			{
				item.Deleted = true;
			}

			Settings.ScanJobExcludes.RemoveRange(Settings.ScanJobExcludes.Where(item => item.Added && item.Deleted).ToList());
		}

		/// <summary>
		/// Discards edits by loading again through RefreshTask. IsBusy stays true until the load
		/// finishes, and then the change prompt is cleared.
		/// </summary>
		private void CancelSettings(object obj)
		{
			base.IsBusy = true;
			_adminService.InvokeAsync(RefreshTask(), () => {
				base.IsBusy = false;
				_moduleService.ChangeModuleMessage = string.Empty;
			});
		}

		public ObservableCollection<TrayIconModeType?> TrayComboBoxEntries => _comboboxEntries.Tray;

		public ObservableCollection<RebootModeType> ReBootComboBoxEntries => _comboboxEntries.ReBoot;

		public ProxyType ProxyType
		{
			get => GetProxyType(Settings.ClientSettings.ProxySettings);
			// Both flags are cleared first, then at most one is set. Static sets Enabled,
			// LocalSettings sets UseUserProxyServer, and UserSettings leaves both false, which
			// reads back the same through GetProxyType.
			set
			{
				var clientSettings = Settings.ClientSettings.ProxySettings;
				clientSettings.Enabled = false;
				clientSettings.UseUserProxyServer = false;
				switch (value)
				{
					case ProxyType.LocalSettings:
						clientSettings.UseUserProxyServer = true;
						break;
					case ProxyType.Static:
						clientSettings.Enabled = true;
						break;
					case ProxyType.UserSettings:
						break;
				}

				NotifyPropertyChanged(nameof(ProxyType));
			}
		}

		/// <summary>
		/// Enabled wins over UseUserProxyServer, and null counts as false. For example, Enabled
		/// null with UseUserProxyServer true gives LocalSettings.
		/// </summary>
		private ProxyType GetProxyType(ProxySettings proxySettings)
		{
			return proxySettings.Enabled == true
				 ? ProxyType.Static
				 : proxySettings.UseUserProxyServer == true
					 ? ProxyType.LocalSettings
					 : ProxyType.UserSettings;
		}

		/// <summary>
		/// True when the baseline reports a conflict in either of the two proxy server flags.
		/// </summary>
		public bool ProxyTypeConflict
		{
			get => OldSettings != null && (OldSettings.UseProxyServerConflict || OldSettings.UseUserProxyServerConflict);
		}
	}
}
