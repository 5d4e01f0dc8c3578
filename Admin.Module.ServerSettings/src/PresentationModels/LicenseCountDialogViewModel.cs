/*
 * Backs a dialog that lists license counts for each server of the node picked in the client tree.
 * Once Attach has subscribed to tree selection events, each selection clears the list, sets IsBusy
 * and fetches license info asynchronously for the node's servers, wrapping each result in a
 * LicenseItemViewModel. Selection changes in the view fill _selectedItems, which enables or
 * disables the extend and export commands. Extend opens a link built from the first selected
 * server's license parameters, and export writes a UTF-8 text report of the selected rows to a
 * file the user picks. Dettach removes the subscription, and a small bindable binding-entry class
 * follows.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Controls;
using System.Windows.Input;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Controls.TriggerActions;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Events;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Extensions;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services.UIVisualizerService;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Module.ServerSettings.Resources;
using Dalnolio.AntiVirus.Business.Admin.Module.ServerSettings.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Module.ServerSettings.Views;
using System.ComponentModel.Composition;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;

namespace Dalnolio.AntiVirus.Business.Admin.Module.ServerSettings.PresentationModels {
	/// <summary>
	/// NonShared gives every import its own instance, so each dialog keeps its own rows and
	/// selection.
	/// </summary>
	[PartCreationPolicy(CreationPolicy.NonShared)]
	[Export(typeof (ILicenseCountDialogViewModel))]
	public class LicenseCountDialogViewModel : ViewDialogModelBase, ILicenseCountDialogViewModel {
		/// <summary>
		/// Rows bound to the view; cleared and refilled on every tree selection.
		/// </summary>
		private readonly ObservableCollectionEx<LicenseItemViewModel> _licenseItems =
			new ObservableCollectionEx<LicenseItemViewModel>();

		private readonly IMessenger _messenger;
		private readonly IAdminServiceProvider _adminService;
		private readonly IUIVisualizerService _uiVisualizer;
		private readonly IAdminServiceSettings _serviceSettings;
		private readonly IAdminSettings _settings;

		/// <summary>
		/// Changed only by OnSelectionChanged; the CanExecute checks of both commands and the
		/// export report read it.
		/// </summary>
		protected readonly ObservableCollectionEx<LicenseItemViewModel> _selectedItems =
			new ObservableCollectionEx<LicenseItemViewModel>();

		/// <summary>
		/// Set in OnClientTreeSelected and read by IsWriteMode and by the license query.
		/// </summary>
		private ClientTreeSelectEventParam _currentTreeItem;
		/// <summary>
		/// Built on the first read of ContextMenu and reused afterwards.
		/// </summary>
		private ObservableCollectionEx<MenuItemModel> _contextMenu;

		[ImportingConstructor]
		public LicenseCountDialogViewModel(IMessenger messenger, IAdminServiceProvider adminService,
			IUIVisualizerService uiVisualizer, IAdminServiceSettings serviceSettings, IAdminSettings settings) {
			_messenger = messenger;
			_adminService = adminService;
			_uiVisualizer = uiVisualizer;
			_serviceSettings = serviceSettings;
			_settings = settings;

			// Enabled only when exactly one row is selected; ExtendLicenses itself acts on the
			// first selected row.
			ExtendLicenseCommand = new DelegateCommand(ExtendLicenses, o => _selectedItems.Count == 1);
			SelectionChangedCommand = new DelegateCommand(OnSelectionChanged);

			// Export is enabled when one or more rows are selected.
			ExportCommand = new DelegateCommand(OnExport, o => _selectedItems.Any());

			// The view is created together with the model and bound to it at once.
			View = new LicenseCountDialog {DataContext = this};
		}

		public ICommand ExtendLicenseCommand { get; private set; }
		public ICommand ExportCommand { get; private set; }
		public ICommand SelectionChangedCommand { get; private set; }

		/// <summary>
		/// True only if a node is selected, its type is WKS or the computers group (compared as int
		/// because two enum types are involved), and every server of the node is known, writable,
		/// and either not a home server or validly licensed. For an empty server list All yields
		/// true, so only the node type counts. OnClientTreeSelected raises the change notification.
		/// </summary>
		public bool IsWriteMode
		{
			get {
				return _currentTreeItem != null &&
				       (_currentTreeItem.Current.Type == TabNetgroup.NetgroupType.WKS ||
				        (int)_currentTreeItem.Current.Type == (int)TabNetgroup.MyNetgroupType.Computers) &&
				       _currentTreeItem.ServerNames.All(item => _serviceSettings.Server.ContainsKey(item) && _serviceSettings.HasWriteMode(item) && 
				            (!_serviceSettings.Server[item].IsHomeServer || _serviceSettings.Server[item].IsValidLicense));
			}
		}

		public bool IsBusy
		{
			get { return GetValue<bool>("IsBusy"); }
			set { SetValue("IsBusy", value); }
		}

		public bool ShowDisconnectedWarning
		{
			get { return GetValue<bool>("ShowDisconnectedWarning"); }
			set { SetValue("ShowDisconnectedWarning", value); }
		}

		public ObservableCollectionEx<LicenseItemViewModel> LicenseItems
		{
			get { return _licenseItems; }
		}

		public Control View { get; private set; }

		/// <summary>
		/// The menu items hold the same command instances as the view, so their enabled state
		/// follows the selection too.
		/// </summary>
		public IEnumerable<MenuItemModel> ContextMenu
		{
			get { return _contextMenu ??
				(_contextMenu = new ObservableCollectionEx<MenuItemModel> {
				    new MenuItemModel("Id-LicenseCountDialog.ExtendLicense", ResHelper<Res>.Get("LicenseCountDialog.ExtendLicense"), ExtendLicenseCommand),
				    new MenuItemModel("Id-Common.Export", ResHelper<Admin.Controls.Resources.Res>.Get("Common.Export"), ExportCommand)
			    }); }
		}

		/// <summary>
		/// Call before the dialog needs data and pair it with Dettach so the handler is removed.
		/// </summary>
		public virtual void Attach() {
			_messenger.Subscribe<ClientTreeSelectedEvent>(OnClientTreeSelected);
		}

		/// <summary>
		/// Arguments of any other type are ignored; the whole selection is replaced and both
		/// commands are re-queried so menu and buttons update.
		/// </summary>
		void OnSelectionChanged(object obj) {
			if(obj is MapSelectorEventArgs) {
				_selectedItems.ReplaceRange(((MapSelectorEventArgs) obj).SelectedItems.Cast<LicenseItemViewModel>());
				ExtendLicenseCommand.RaiseCanExecuteChanged();
				ExportCommand.RaiseCanExecuteChanged();
			}
		}

	    /// <summary>
	    /// Nothing happens when the first row's server is unknown, disconnected or lacks write
	    /// mode.
	    /// </summary>
	    public void ExtendLicenses(object obj) {
	        if (!_selectedItems.Any()) {
	            return;
	        }

	        var server = _selectedItems.First().ServerName;

	        if (_serviceSettings.Server.ContainsKey(server) && _serviceSettings.Server[server].IsConnected &&
	            _serviceSettings.HasWriteMode(server)) {
	            _adminService.InvokeAsync<string, GetLicenseInfoLinkParamsResult>(s => s.BeginGetLicenseInfoLinkParams, s => s.EndGetLicenseInfoLinkParams, server,
	                licenseInfo => {
	                    // If the service returns null, the url stays empty and Navigate is still
	                    // called with it.
	                    var url = string.Empty;

	                    if (licenseInfo != null) {
	                        // UseTestLinks picks the test link format; both formats receive the UI
	                        // language's two-letter code, the license value and the server's
	                        // crypted login as arguments 0, 1 and 2.
	                        if (_serviceSettings.Server.ContainsKey(server) && _settings.Param.UseTestLinks) {
	                            url = string.Format(ResHelper<Admin.Controls.Resources.Res>.Get("Common.ExtendLicenseTestLink"),
	                                Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName, licenseInfo.Licenses,
	                                _serviceSettings.Server[server].CryptedUrlFriendlyUpdateLogin);
	                        }
	                        else {
	                            url = string.Format(ResHelper<Admin.Controls.Resources.Res>.Get("Common.ExtendLicenseLink"),
	                                Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName, licenseInfo.Licenses,
	                                _serviceSettings.Server[server].CryptedUrlFriendlyUpdateLogin);
	                        }
	                    }

	                    NavigationHelper.Navigate(url);
	                });
	        }
	    }

		/// <summary>
		/// Every selection stores the node, notifies IsWriteMode, empties the list and queries the
		/// node's servers with ActiveLicenseThreshold.
		/// </summary>
		public void OnClientTreeSelected(ClientTreeSelectedEvent ev) {
			_currentTreeItem = ev.Param.DeepClone();
			NotifyPropertyChanged("IsWriteMode");

			_licenseItems.Clear();
			IsBusy = true;

			_adminService.InvokeAsync<ItemPair<List<string>, int>, List<LicenseInfo>>(s => s.BeginGetLicenseCount, s => s.EndGetLicenseCount,
				ItemPair.Create(_currentTreeItem.ServerNames, _settings.ActiveLicenseThreshold),(items) => {
					// Cleared before the null check, so a failed call does not leave the dialog
					// busy.
					IsBusy = false;
					if(items == null)
						return;
					foreach(var li in items) {
						// Display name is the server's AdminTitle plus the dev-stage suffix.
						var server = _serviceSettings.Server[li.ServerName];
						_licenseItems.Add(new LicenseItemViewModel(server.AdminTitle + Helper.GetDevStageSuffix(server.DevStage), li, _serviceSettings.Server[li.ServerName].DisplayLicenseLimit, 
							_settings.ServerData.Find(d => d.Server == li.ServerName).Alias));
					}
					// True when any returned item lacks a count; for three items with one missing
					// count it is true, and for an empty list false.
					ShowDisconnectedWarning = items.Any(item => !item.LicenseCount.HasValue);
				});
		}

		public virtual void Dettach() {
			_messenger.Unsubscribe<ClientTreeSelectedEvent>(OnClientTreeSelected);
		}

		/// <summary>
		/// Builds a header with the title and local time, then one block per selected row ordered
		/// by product, printing "?" for an unknown count and nothing for a missing expiry date,
		/// followed by the active-client history. ShowDisconnectedWarning reflects all loaded rows,
		/// not just the selected ones.
		/// </summary>
		private string CreateExport() {
			var sb = new StringBuilder();
			sb.AppendLine(string.Format("{0} ({1})", ResHelper<Res>.Get("LicenseCountDialog.LicenseCount"), DateTime.Now));
			sb.AppendLine();
			foreach(var licenseItemViewModel in _selectedItems.OrderBy(l => l.LicenseTypeString)) {
				sb.AppendLine(ResHelper<Admin.Controls.Resources.Res>.Get("Common.lblServer") + " " + licenseItemViewModel.DisplayName);
				sb.AppendLine(ResHelper<Res>.Get("LicenseCountDialog.lblGuid") + " " + licenseItemViewModel.MmsGuid);
				sb.AppendLine(ResHelper<Res>.Get("LicenseCountDialog.lblLicenseCount") + " " +
				              (licenseItemViewModel.LicenseCount.HasValue ? licenseItemViewModel.LicenseCount.Value.ToString() : "?"));
				sb.AppendLine(ResHelper<Res>.Get("LicenseCountDialog.lblValidUntil") + " " +
				              (licenseItemViewModel.ExpirationDate.HasValue
				               	? licenseItemViewModel.ExpirationDate.Value.ToShortDateString()
				               	: string.Empty));
				sb.AppendLine(ResHelper<Res>.Get("LicenseCountDialog.lblProduct") + " " + licenseItemViewModel.LicenseTypeString);
				sb.AppendLine();
				sb.AppendLine(ResHelper<Res>.Get("LicenseCountDialog.lblLicenseOverviewActiveClients"));
				sb.AppendLine();
				
				// GroupBy keeps the order in which each customer identifier first appears.
				foreach(var byTenant in licenseItemViewModel.Item.TenantLicenseInfos.GroupBy(l => l.CustomerIdentifier))
				{
					// Skip tenant identifier headline if all identifiers are empty
					if(licenseItemViewModel.Item.TenantLicenseInfos.Any(l => !string.IsNullOrEmpty(l.CustomerIdentifier)))
					{
						// The check covers the whole list, so either every group gets a tenant
						// line or none does; the group with an empty key is labelled as the
						// default tenant.
						sb.AppendLine(ResHelper<Admin.Controls.Resources.Res>.Get("Common.lblTenant") + " " + (string.IsNullOrEmpty(byTenant.Key) ? ResHelper<Admin.Controls.Resources.Res>.Get("Common.DefaultTenant") : byTenant.Key));
					}
					foreach(var tenantLicenseInfos in byTenant)
					{
						// The date is printed from the UTC value without conversion to local time.
						sb.Append(tenantLicenseInfos.UtcDateTime.ToShortDateString() ?? "");
						sb.Append(string.Format(" {0} {1}", ResHelper<Res>.Get("LicenseCountDialog.lblTotal"), tenantLicenseInfos.TotalCount));
						sb.Append(string.Format(", {0} {1}", ResHelper<Res>.Get("LicenseCountDialog.lblDesktop"), tenantLicenseInfos.DesktopAgentsCount));
                        sb.Append(string.Format(", {0} {1}", ResHelper<Res>.Get("LicenseCountDialog.lblMobile"), tenantLicenseInfos.MobileAgentsCount));
						// Without ShowAllClientTypes the line ends after the mobile count, for
						// example "date Total 12, Desktop 10, Mobile 2".
						if(licenseItemViewModel.Item.ShowAllClientTypes)
						{
							sb.Append(string.Format(", {0} {1}", ResHelper<Res>.Get("LicenseCountDialog.lblExchange"), tenantLicenseInfos.ExchangeAgentsCount));
							sb.Append(string.Format(", {0} {1}", ResHelper<Res>.Get("LicenseCountDialog.lblLinuxEmailGateway"), tenantLicenseInfos.LinuxEmailGatewayCount));
							sb.Append(string.Format(", {0} {1}", ResHelper<Res>.Get("LicenseCountDialog.lblLinuxWebGateway"), tenantLicenseInfos.LinuxWebGatewayCount));
							sb.Append(string.Format(", {0} {1}", ResHelper<Res>.Get("LicenseCountDialog.lblLinuxSamba"), tenantLicenseInfos.LinuxSambaClientsCount));
						}
						sb.AppendLine();
					}
					sb.AppendLine();
				}
			}

			if(ShowDisconnectedWarning) {
				sb.AppendLine();
				sb.AppendLine(ResHelper<Res>.Get("LicenseCountDialog.DisconnectedWarning"));
			}

			return sb.ToString();
		}

		/// <summary>
		/// The dialog callback gets a stream, file name and error text; the report is written only
		/// when a stream is given, and disposing the StreamWriter also closes that stream.
		/// </summary>
		public void OnExport(object obj) {
			_uiVisualizer.ShowSaveFileDialog(this,
				new FileDialogOptions() {
					Title = ResHelper<Res>.Get("LicenseCountDialog.ExportLicenses"),
					DefaultExt = ".txt",
					FileName = "AdminLicenses.txt",
					Filter =
						ResHelper<Res>.Get("LicenseCountDialog.strFileType") + "(.txt)|*.txt"
				},
				(stream, file, error) => {
					try {
						if(stream != null) {
							using (var output = new StreamWriter(stream, Encoding.UTF8)) {
								output.Write(CreateExport());
							}
						}
					} catch(Exception ex) {
						// Replaces any error text the dialog passed in, so only the write failure
						// is shown.
						error = ex.Message;
					}

					// Runs for dialog errors and write errors alike.
					if(!string.IsNullOrEmpty(error))
						_uiVisualizer.ShowError(error);
				});
		}
	}

	/// <summary>
	/// Plain property bag; only IsBindNew raises change notifications, so changes to the other
	/// properties after binding do not refresh the view.
	/// </summary>
	public class BindingClientEntry : ViewModelBase {
		private bool _isBindNew;

		public string ServerName { get; set; }
		public string ClientName { get; set; }
		public int NetgroupID { get; set; }
		public string BindServerName { get; set; }
		public bool ReadOnly { get; set; }
		public bool IsBindOrig { get; set; }

		public bool IsBindNew
		{
			get { return _isBindNew; }
			set {
				// Notifies only on an actual change, so setting the same value twice raises
				// nothing.
				if (_isBindNew != value) {
					_isBindNew = value;
					NotifyPropertyChanged("IsBindNew");
				}
			}
		}
	}
}
