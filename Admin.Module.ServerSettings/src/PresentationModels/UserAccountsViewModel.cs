/*
 * Shows the login accounts of the servers picked in the client tree and lets the user add, edit
 * and delete them. Attach subscribes to tree-selection messages, and each selection is stored in
 * _currentTreeItem before Load fetches the accounts of all its servers asynchronously into
 * LoginItems. The add, edit and delete commands open a dialog or a yes/no prompt through the
 * visualizer service, then send the change to the admin service and set IsBusy around the call.
 * SelectedItems follows the grid through SelectionChangedCommand, and the command guards combine
 * it with per-server write mode and access type.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabLogin;
using System.Windows.Controls;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Controls.Resources;
using Dalnolio.AntiVirus.Business.Admin.Controls.TriggerActions;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Events;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Extensions;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services.UIVisualizerService;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Module.ServerSettings.Dialogs;
using LocRes = Dalnolio.AntiVirus.Business.Admin.Module.ServerSettings.Resources.Res;
using Dalnolio.AntiVirus.Business.Admin.Module.ServerSettings.ViewModels;
using System.Windows.Input;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabNetgroup;

namespace Dalnolio.AntiVirus.Business.Admin.Module.ServerSettings.PresentationModels
{
	/// <summary>
	/// Exported as non-shared, so each import gets its own instance with its own selection, list
	/// and subscription.
	/// </summary>
	[Export(typeof (IUserAccountsViewModel))]
	[PartCreationPolicy(CreationPolicy.NonShared)]
	public class UserAccountsViewModel : ViewModel, IUserAccountsViewModel, IAttachable
	{
		#region Import

		/// <summary>
		/// Compared with the netgroup type cast to int in IsWriteMode, so nodes of this numeric
		/// type get the same write check as server nodes.
		/// </summary>
		private const int ClusterNetgroupType = 10001;

		private readonly IAdminServiceProvider _adminService;
		private readonly IMessenger _messenger;
		private readonly IAdminSettings _settings;
		private readonly IAdminServiceSettings _serviceSettings;
		private readonly IUIVisualizerService _uiVisualizer;

		private readonly ObservableCollectionEx<MenuItemModel> _contextMenu = new ObservableCollectionEx<MenuItemModel>();

		/// <summary>
		/// Filled only by OnSelectionChanged and read by the edit and delete guards and handlers.
		/// </summary>
		private ObservableCollectionEx<AccountLoginItemViewModel> SelectedItems { get; } =
			new ObservableCollectionEx<AccountLoginItemViewModel>();

		/// <summary>
		/// Null until the first ClientTreeSelectedEvent arrives; while it is null, IsWriteMode is
		/// false and Load clears the list.
		/// </summary>
		private ClientTreeSelectEventParam _currentTreeItem;

		

		private ObservableCollectionEx<AccountLoginItemViewModel> _loginItems;


		[ImportingConstructor]
		public UserAccountsViewModel(IUIVisualizerService uiVisualizer, IAdminServiceProvider adminService,
			IAdminServiceSettings serviceSettings, IMessenger messenger, IAdminSettings settings)
		{
			_uiVisualizer = uiVisualizer;
			_adminService = adminService;
			_serviceSettings = serviceSettings;
			IsMasterAdmin = settings.IsMasterAdmin;
			_messenger = messenger;
			_settings = settings;
			// Set through the property so a change notification is raised, and so Load can always
			// call Clear or ReplaceRange on a non-null collection.
			LoginItems = new ObservableCollectionEx<AccountLoginItemViewModel>();

			SelectionChangedCommand = new DelegateCommand(OnSelectionChanged);
			AddAccountCommand = new DelegateCommand(AddAccount, o => IsWriteMode);
			// Enabled for exactly one row whose server is in write mode; a row with Write access
			// is editable only when the admin's own access to that server is also Write. For
			// example, with non-Write access on a server, a non-Write account there can be edited
			// but a Write account cannot.
			EditAccountCommand = new DelegateCommand(EditAccount,
				o => SelectedItems.Count == 1 && SelectedItems.All(item =>
					_serviceSettings.HasWriteMode(item.ServerName) &&
					(_serviceSettings.AccessType(item.ServerName) == Access.Write ||
						item.AccessType != Access.Write)));
			// Unlike edit, delete accepts several rows across servers, but only when none of them
			// has a tenant name.
			DeleteAccountCommand = new DelegateCommand(DeleteAccount, o => SelectedItems.Any() && 
			                                                               SelectedItems.All(item => string.IsNullOrEmpty(item.TenantName)) && 
			                                                               SelectedItems.All(item => _serviceSettings.HasWriteMode(item.ServerName) &&
			                                                                                         (_serviceSettings.AccessType(item.ServerName) == Access.Write || item.AccessType != Access.Write)));

			// Only delete is re-evaluated here; OnSelectionChanged raises both commands.
			SelectedItems.CollectionChanged +=
				delegate { DeleteAccountCommand.RaiseCanExecuteChanged(); };
			View = new UserAccountsView {DataContext = this};
		}

		#endregion

		/// <summary>
		/// True only for a server node or a ClusterNetgroupType node whose every server is known to
		/// the settings, is in write mode, and is either not the home server or has a valid
		/// license. All returns true on an empty ServerNames, so such a node also counts as
		/// writable.
		/// </summary>
		public bool IsWriteMode
		{
			get
			{
				if (_currentTreeItem != null)
				{
					if (_currentTreeItem.Current.Type == NetgroupType.Server || 
					    (int)_currentTreeItem.Current.Type == ClusterNetgroupType)
						return _currentTreeItem.ServerNames.All(item =>  _serviceSettings.Server.ContainsKey(item) && _serviceSettings.HasWriteMode(item) && (!_serviceSettings.Server[item].IsHomeServer || _serviceSettings.Server[item].IsValidLicense));
				}
				return false;
			}
		}

		public bool IsMasterAdmin { get; }
		public ICommand AddAccountCommand { get; }
		public ICommand EditAccountCommand { get; }
		public ICommand DeleteAccountCommand { get; }
		public ICommand SelectionChangedCommand { get; }

		public bool IsBusy
		{
			get { return GetValue<bool>(); }
			private set { SetValue(value); }
		}

		public IEnumerable<MenuItemModel> ContextMenu
		{
			get
			{
				// The same collection is cleared and refilled on each read; the items share the
				// command objects, so their enabled state follows CanExecute.
				_contextMenu.Clear();
				_contextMenu.Add(new MenuItemModel("Id-Common.btnAdd", ResHelper<Res>.Get("Common.btnAdd"), AddAccountCommand));
				_contextMenu.Add(new MenuItemModel("Id-Common.Edit", ResHelper<Res>.Get("Common.Edit"), EditAccountCommand));
				_contextMenu.Add(new MenuItemModel("Id-Common.Delete", ResHelper<Res>.Get("Common.Delete"), DeleteAccountCommand));

				return _contextMenu;
			}
		}

		public ObservableCollectionEx<AccountLoginItemViewModel> LoginItems
		{
			get { return _loginItems; }
			set
			{
				if (value != _loginItems)
				{
					_loginItems = value;
					NotifyPropertyChanged("LoginItems");
				}
			}
		}

		public UserAccountsView UserAccounts { get; set; }



		/// <summary>
		/// Must be called before the view reacts to tree selections; Dettach removes the same
		/// handler.
		/// </summary>
		public void Attach()
		{
			_messenger.Subscribe<ClientTreeSelectedEvent>(OnClientTreeSelected);
		}

		public void Dettach()
		{
			_messenger.Unsubscribe<ClientTreeSelectedEvent>(OnClientTreeSelected);
		}

		public void OnClientTreeSelected(ClientTreeSelectedEvent e)
		{
			_currentTreeItem = e.Param.DeepClone();
			Load();
		}

		public Control View { get; }


		private void OnSelectionChanged(object obj)
		{
			// Only MapSelectorEventArgs replaces the selection; any other argument keeps the old
			// selection but still re-evaluates both commands.
			if (obj is MapSelectorEventArgs)
				SelectedItems.ReplaceRange((obj as MapSelectorEventArgs).SelectedItems.Cast<AccountLoginItemViewModel>());
			DeleteAccountCommand.RaiseCanExecuteChanged();
			EditAccountCommand.RaiseCanExecuteChanged();
		}


		private void AddAccount(object obj)
		{
			// The dialog receives a blank login, a flag that is true only when the admin has Write
			// access on every selected server, and the names already listed.
			_uiVisualizer.ShowDialogModel<IEditUserAccountDialogViewModel>(this, new DialogOptions
			{
				Title = ResHelper<LocRes>.Get("EditUserAccountDialog.lblDlgTitelNew"),
				Init = o =>
				{
					(o as IEditUserAccountDialogViewModel).UpdateView(true, new AccountLoginItem(),
						_currentTreeItem.ServerNames.All(
							s => _serviceSettings.Server[s].AccessType == Access.Write), false);
					(o as IEditUserAccountDialogViewModel).SetUserNames(_loginItems.Select(item => item.Name));
				},
				Click = (o, b) =>
				{
					// Cancel returns true at once; an invalid model returns false and nothing is
					// sent.
					if (!b.IsCommit()) return true;
					var model = o as EditUserAccountDialogViewModel;
					if (!model.IsValid())
						return false;


					// One copy of the entered login per selected server: a node with servers A and
					// B sends two items that differ only in ServerName. The returned ids are not
					// used, and Load then refreshes the list.
					var items =
						_currentTreeItem.ServerNames.Select(server => new AccountLoginItem(model.LoginItem) {ServerName = server})
							.ToList();
					IsBusy = true;
					_adminService.InvokeAsync<List<AccountLoginItem>, List<long>>(f=>f.BeginAddAccountLogin, f=>f.EndAddAccountLogin, items,
						ids =>
						{
							IsBusy = false; 
							Load();
						});

					return true;
				}
			});
		}

		public void EditAccount(object obj)
		{
			// The guard allows only one selected row, so First takes that row.
			var item = SelectedItems.First();
			if (item != null)
				_uiVisualizer.ShowDialogModel<IEditUserAccountDialogViewModel>(this,
					new DialogOptions
					{
						Title = ResHelper<LocRes>.Get("EditUserAccountDialog.lblDlgTitelEdit"),
						Init =
							o =>
							{
								(o as IEditUserAccountDialogViewModel).UpdateView(false,
									new AccountLoginItem(item.AccountLoginItem), _serviceSettings.Server[item.ServerName].AccessType == Access.Write, false);
								(o as IEditUserAccountDialogViewModel).SetUserNames(
									_loginItems.Where(val => val.ID != item.ID).Select(loginItem => loginItem.Name));
							},
						Click = (o, b) =>
						{
							if (!b.IsCommit()) return true;
							var model = o as EditUserAccountDialogViewModel;
							if (!model.IsValid())
								return false;

							// The row is updated in place before the service call, so the grid
							// shows the new values at once; the call has no callback, so there is
							// no reload and IsBusy is left unchanged.
							item.Name = model.LoginItem.Name;
							item.AccessType = model.LoginItem.AccessType;
							item.LoginType = model.LoginItem.LoginType;
							item.Password = model.LoginItem.Password;
							item.TenantName = model.LoginItem.TenantName;
							_adminService.InvokeAsync(f=>f.BeginUpdateAccountLoginById, f=>f.EndUpdateAccountLoginById, new AccountLoginItem(item.AccountLoginItem), null);
							return true;
						}
					});
		}
		private void DeleteAccount(object obj)
		{
			// Groups ids by server: rows (A,1), (A,2) and (B,7) give {A:[1,2], B:[7]}. The list
			// copy fixes which rows are removed later, even if the selection changes while the
			// prompt is open.
			var dict = new Dictionary<string, List<long>>();
			var selectedItems = SelectedItems.ToList();
			foreach (var item in SelectedItems)
			{
				if (!dict.ContainsKey(item.ServerName))
					dict.Add(item.ServerName, new List<long>());
				dict[item.ServerName].Add(item.ID);
			}


			// From the keyboard, only the Delete key goes on to the prompt; other callers go
			// straight to it.
			if (obj is MapKeyboardEventArgs)
			{
				if ((obj as MapKeyboardEventArgs)?.Key != Key.Delete)
					return;
			}

			_uiVisualizer.ShowYesNo(ResHelper<LocRes>.Get("UserAccountsDialog.msgDelAccount"),
				CustomDialogIcons.Question, r =>
				{
					if (r != CustomDialogResults.Yes) return;
					IsBusy = true;
					_adminService.InvokeAsync(f => f.BeginDeleteAccountLogin, f => f.EndDeleteAccountLogin, dict,
						() =>
						{
							IsBusy = false;
							// Removes the rows that were sent for deletion, without reloading.
							LoginItems.RemoveRange(selectedItems);
						});
				}, ResHelper<LocRes>.Get("UserAccountsDialog.ConfirmDelete"));
		}

		public void Load()
		{
			// With no selection or no servers the list is emptied; IsWriteMode is notified on both
			// paths because it depends on the new tree item.
			if (_currentTreeItem == null || _currentTreeItem.ServerNames.Count() == 0)
			{
				LoginItems.Clear();
				NotifyPropertyChanged("IsWriteMode");
				return;
			}
			NotifyPropertyChanged("IsWriteMode");
			IsBusy = true;
			_adminService.InvokeAsync<List<string>, List<AccountLoginItem>>(f=>f.BeginGetAccountLoginItems, f=>f.EndGetAccountLoginItems, _currentTreeItem.ServerNames, a =>
		
			{
				IsBusy = false;
				// A null result keeps the previous rows and only clears IsBusy.
				if (a == null)
					return;
				// Each row gets its server's alias from the settings.
				LoginItems.ReplaceRange(
					a.Select(item => new AccountLoginItemViewModel(item) {Alias = _settings.GetServerAlias(item.ServerName)}));
			});
		}

	}
}
