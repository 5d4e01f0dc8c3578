/*
 * Handles the messenger events that steer the clients/servers tree, and converts between tree
 * items and their paths. Notification-bar requests pick the tree mode and the last module and
 * submodule in _settings, select the first root of that tree, and then publish a module-select
 * event. At login, InitView starts the add-connections task, and its completion calls Init, which
 * restores the saved selection. Paths are item names joined with "|" and are handed to Expand,
 * whose result becomes SelectedItem. _cachedItems, _settings and IsBusy are shared with the rest
 * of the class.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

using Telerik.Windows;
using Telerik.Windows.Controls;

using Dalnolio.AntiVirus.Business.Admin.Controls;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Controls.Resources;
using Dalnolio.AntiVirus.Business.Admin.Controls.Converters;
using Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Netgroups;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Events;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Models;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Modules;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services.UIVisualizerService;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Module.Default.Models;
using DefaultRes = Dalnolio.AntiVirus.Business.Admin.Module.Default.Resources.Res;
using Dalnolio.AntiVirus.Business.Admin.Module.Default.Views;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Default.ViewModels
{
	public sealed partial class ClientsTreeViewModel : ViewModel, IClientsTreeViewModel
	{
		/// <summary>
		/// SelectedItem must be set, because its server name and its own name form the request.
		/// IsBusy stays true until the completion callback clears it and shows the confirmation.
		/// </summary>
		private void SyncServer(object obj)
		{
			IsBusy = true;
			_adminService.InvokeAsync<NamesParam>(x => x.BeginSyncSubnetServer, x => x.EndSyncSubnetServer, new NamesParam(SelectedItem.Item.ServerName, SelectedItem.Name), () =>
			{
				IsBusy = false;
				_uiVisualizer.ShowInformation(ResHelper<Res>.Get("Common.msgSyncSubnetserver"));
			});
		}
		private void OnShowLog(object obj)
		{

			// Gets the status log text of the selected item's server. Text that is not blank opens
			// a resizable text dialog, and empty or whitespace-only text shows an error instead.
			_adminService.InvokeAsync<string, string>(x => x.BeginGetServerStatusLogFile, x => x.EndGetServerStatusLogFile, _selectedItem.Item.ServerName, (r) =>
				{
					if (!string.IsNullOrWhiteSpace(r))
					{
						var dialogParams = new ShowTextContentDialogViewModelParams() { Text = r };
						_uiVisualizer.ShowDialogModel<IShowTextContentDialogViewModel>(this, new DialogOptions() { Buttons = new DialogButton[1], Init = m => (m as IShowTextContentDialogViewModel)?.Init(dialogParams), AllowResize = true, Title = ResHelper<Res>.Get("Common.ShowLog") });
					}
					else
					{
						_uiVisualizer.ShowError(ResHelper<Res>.Get("Common.NoLog"));
					}
				}
			);
		}

		#region Handlers

		public void OnSelectClientTreeItemRequestEvent(SelectClientTreeItemEvent ev)
		{
			// An IDParam that is not in the cache is ignored, so the selection does not change.
			var item = _cachedItems.Find(_ => _.IDParam == ev.IDParam);
			if (item == null)
				return;
			// Builds a root-to-item stack from the cache and expands along it to reach the view
			// model to select.
			SelectedItem = Expand(GetSelectedPath(item));
		}
		public void OnNotificationBarRequestEvent(RequestTreeSelectEvent e)
		{
			if (e == null)
				return;
			// These three request types belong to the server tree and set the custom menu without
			// DefaultMenu. Every other type switches to the client tree with DefaultMenu.
			if (e.RequestType == NotificationBarRequestType.SearchUpdates || e.RequestType == NotificationBarRequestType.RunSearch || e.RequestType == NotificationBarRequestType.SubnetServers)
			{
				_settings.TreeMode = (int)TreeMode.Server;
				_messenger.Publish(new CustomMenuChangeEvent(CustomMenuType.Set));
			}
			else
			{
				_settings.TreeMode = (int)TreeMode.Client;
				_messenger.Publish(new CustomMenuChangeEvent(CustomMenuType.Set, DefaultMenu));
			}
			// Records where the module selection should land. Rights and Quarantine share the
			// AdminAccess submodule, and any type without a case leaves the previous LastModule in
			// place.
			switch (e.RequestType)
			{
				case NotificationBarRequestType.SearchUpdates:
					_settings.LastModule = "Updates";
					_settings.LastSubModule[ModuleType.NetUpdateMgr] = (int)NetUpdateMgrCommands.Updates;
					break;
				case NotificationBarRequestType.Rights:
				case NotificationBarRequestType.Quarantine:
					_settings.LastModule = "Clients";
					_settings.LastSubModule[ModuleType.Clients] = (int)ClientsCommands.AdminAccess;
					break;
				case NotificationBarRequestType.SubnetServers:
					_settings.LastModule = "Server";
					_settings.LastSubModule[ModuleType.Server] = (int)ServerCommands.SubnetServers;
					break;
				case NotificationBarRequestType.LookFor:
				case NotificationBarRequestType.OutdatedComputers:
				case NotificationBarRequestType.PurchasingLicences:
				case NotificationBarRequestType.SearchDatabases:
				case NotificationBarRequestType.AppliedAs:
				case NotificationBarRequestType.LocalDataServerNotSync:
					_settings.LastModule = "Reports";
					_settings.LastSubModule[ModuleType.Reports] = (int)ReportsCommands.ReportsGridView;
					break;
				case NotificationBarRequestType.RunSearch:
					_settings.LastModule = "Server";
					_settings.LastSubModule[ModuleType.Server] = (int)ServerCommands.VirusScanning;
					break;
				case NotificationBarRequestType.RunLookFor:
					_settings.LastModule = "Reports";
					_settings.LastSubModule[ModuleType.Reports] = (int)ReportsCommands.InstantReports;
					break;
			}
			// Uses the same three types as the check above, so the first root is taken from the
			// tree that was just chosen.
			if (e.RequestType == NotificationBarRequestType.SearchUpdates || e.RequestType == NotificationBarRequestType.RunSearch ||
				e.RequestType == NotificationBarRequestType.SubnetServers)
			{
				SelectedItem = Servers.FirstOrDefault();
			}
			else
			{
				SelectedItem = Clients.FirstOrDefault();
			}
			// Notifies the tree switch before the module-select event goes out, so the view shows
			// the new tree first.
			NotifyPropertyChanged(nameof(CurrentTree), nameof(Items));
			_messenger.Publish(new RequestModuleSelectEvent(e.RequestType));
		}
		public void OnClientTreeReload(ClientTreeReloadEvent e)
		{
			// The flag is true only for a non-null event whose Reload is true.
			_sendClientTreeSelectEvent = e?.Reload == true;
			if (e.Reload)
			{
				OnRefresh(null);
			}
		}
		/// <summary>
		/// A null event is ignored. The logins are added as connections, and the select event is
		/// published only after that task completes.
		/// </summary>
		public void OnServerDataAdded(ClientTreeServerAddedEvent data)
		{
			if (data == null)
			{
				return;
			}
			IsBusy = true;
			_adminService.InvokeAsync(AddConnectionsTask(data.Logins, true), () =>
			{
				IsBusy = false;
				PublishSelectEvent();
			});
		}
		public void OnMmsError(AdminServiceEvent e)
		{
			// A non-null event with no error needs no action. A null event falls through to the
			// else branch, because its server name is null.
			if (e != null && e.Error == MmsRequestError.None)
			{
				return;
			}
			if (!string.IsNullOrEmpty(e?.Server))
			{
				// The server name goes into the message in parentheses. For CertificateExpired the
				// text is formatted once more with the server name as its argument.
				string error = MmsRequestErrorToStringConverter.Convert(e.Error, $"({e.Server})");
				if (e.Error == MmsRequestError.CertificateExpired)
				{
					error = string.Format(CultureInfo.CurrentCulture, error, e.Server);
				}
				_uiVisualizer.ShowError(error, e.Server);
				IsBusy = true;
				_adminService.InvokeAsync(DisableConnectionTask(e.Server), () => { IsBusy = false; PublishSelectEvent(); });
			}
			else
			{
				// Without a server name the failure is not tied to one connection, so the cache
				// and both trees are emptied.
				_cachedItems.Clear();
				Clients.Clear();
				Servers.Clear();
			}
		}

		/// <summary>
		/// Runs as the completion of the login connections task started in InitView, so the tree
		/// holds the newly loaded items when the initial selection is made.
		/// </summary>
		public void Init(InitViewEvent e)
		{
			_messenger.Publish(new GlobalBusyEvent(false));

			SelectInitialTreeItem();

			// The setup agent dialog is offered once, and only when the login brought no
			// connection data. Its click handler refreshes the tree and returns true.
			if (_showSetupAgent && e.LoginData.Count <= 0)
			{
				_showSetupAgent = false;

				_uiVisualizer.ShowDialogModel<IServerSetupAgentDialogViewModel>(this,
					new DialogOptions
					{
						Buttons = null,
						Title = ResHelper<Res>.Get("ClientSetupAgentDialog.MasterTitle"),
						Click = (a, _) =>
						{
							OnRefresh(null);
							return true;
						}
					});
			}
		}

		public void InitView(InitViewEvent e)
		{
			if (e == null)
			{
				throw new ArgumentNullException(nameof(e));
			}
			// Unsubscribing first keeps at most one OnMmsError subscription across repeated
			// logins, and non-master admins end up with none.
			_messenger.Unsubscribe<AdminServiceEvent>(OnMmsError);
			IsMasterAdmin = _settings.IsMasterAdmin;
			if (IsMasterAdmin)
			{
				_messenger.Subscribe<AdminServiceEvent>(OnMmsError);
			}
			// Logout and exit are offered from the login on, also when no server connects.
			_messenger.Publish(new CustomMenuChangeEvent(CustomMenuType.Menu, AdminMenu));
			Clients.Clear();
			Guid guid = Guid.Empty;
			_adminService.InvokeAsync(AddConnectionsTask(e.LoginData, true), ref guid, () => Init(e));
			// The guid from the login call ties this busy message to that call; the call's
			// completion ends it.
			_messenger.Publish(new GlobalBusyEvent(guid)
			{ Message = ResHelper<DefaultRes>.Get("ClientsTree.DoLogin"), Source = "login" });
		}

		#endregion

		#region Private helpers

		private string GetSelectedPath()
		{
			// A CurrentTree of 0 means the client tree, and any other value means the server tree.
			// Each tree keeps its own saved path.
			return CurrentTree == 0 ? _settings.ClientTreeSelectedPath : _settings.ServerTreeSelectedPath;
		}

		private void ResetSelectedPath()
		{
			if (CurrentTree == 0)
				_settings.ClientTreeSelectedPath = string.Empty;
			else
				_settings.ServerTreeSelectedPath = string.Empty;
		}

		/// <summary>
		/// Tries the saved path first and scrolls it into view. Otherwise it expands the first
		/// root, and for non-master admins it moves on to that root's first child. If Expand finds
		/// nothing, the bare first root is used. An empty tree leaves SelectedItem null.
		/// </summary>
		private void SelectInitialTreeItem()
		{
			ClientTreeItemViewModel selected = null;
			var selectedPath = GetSelectedPath();
			if (!string.IsNullOrEmpty(selectedPath))
				selected = Expand(selectedPath);
			if (selected != null)
				View.BringItemIntoView(selected);
			else
			{
				if (Items.Any())
				{
					selected = Expand(Items[0].GetPath());
					if (!IsMasterAdmin)
					{
						var child = selected?.Children.FirstOrDefault() as ClientTreeItemViewModel;
						if (child != null)
						{
							selected = Expand(GetSelectedPath(child));
						}
					}
					if (selected == null)
						selected = Items.First();
				}
			}

			SelectedItem = selected;
		}

		/// <summary>
		/// An iterator that creates each task only when the enumerator advances, so removal or
		/// shutdown is not started until the information task has been yielded.
		/// </summary>
		private IEnumerable<Task> HandleUpdateAdmin(string server, string url)
		{
			string dialogMessage = ResHelper<Res>.Get("Common.UpdateMessage");

			yield return _uiVisualizer.ShowInformation(dialogMessage, url);

			if (IsMasterAdmin)
			{
				// Removes the connection whose ServerData entry matches the given server.
				yield return _adminService.InvokeAsync(RemoveConnectionTask(_settings.ServerData.Find(_ => _.Server == server)));
			}
			else
			{
				_exitApp = true;
				// Sets _exitApp before the shutdown is scheduled on the UI thread.
				yield return _uiSync.Execute(Application.Current.Shutdown);
			}

		}

		/// <summary>
		/// Walks from the node up through its parents and collects the names of client items that
		/// have an Item. The list is then reversed into root-first order. Example: Net &gt; Office
		/// &gt; PC1 gives "Net|Office|PC1".
		/// </summary>
		private static string GetSelectedPath(TreeViewItemViewModel model)
		{
			var current = model;
			var list = new List<string>();
			while (current != null)
			{
				var clientItem = current as ClientTreeItemViewModel;
				if (clientItem?.Item != null)
				{
					list.Add(clientItem.Item.Name);
				}
				current = current.Parent;
			}
			list.Reverse();
			return list.Join("|");
		}

		/// <summary>
		/// Pushes the item, then each parent found by ParentIdParam among cached entries with ID
		/// above zero. Enumerating the stack yields root first, and rebuilding it from the reversed
		/// sequence keeps the root on top, so pops run from root to item.
		/// </summary>
		private Stack<ClientTreeItem> GetSelectedPath(ClientTreeItem item)
		{
			var current = item;
			var list = new Stack<ClientTreeItem>();
			while (current != null)
			{
				list.Push(current);
				var nextParentIdParam = current.ParentIdParam;
				current = _cachedItems.Find(p => p.ID > 0 && p.IDParam == nextParentIdParam);
			}
			return new Stack<ClientTreeItem>(list.Reverse());
		}
		/// <summary>
		/// Descends only into expanded children and keeps the nodes that have no expanded child, so
		/// each expanded branch is recorded once, by the path of its deepest expanded node.
		/// </summary>
		private IEnumerable<string> GetExpandedPaths()
		{
			return
				Items.Descendants(item => item.Children.OfType<ClientTreeItemViewModel>().Where(v => v.IsExpanded))
					.Where(v => v.Children.All(c => !c.IsExpanded))
					.Select(GetSelectedPath).ToList();
		}
		/// <summary>
		/// Collects the ancestors of the selected item that carry a server name, nearest first. The
		/// walk stops at the first parent that is not a client tree view model.
		/// </summary>
		private IEnumerable<ClientTreeItem> GetSelectedParents()
		{
			var list = new List<ClientTreeItem>();
			var parent = _selectedItem.Parent as ClientTreeItemViewModel;
			while (parent != null)
			{
				if (!string.IsNullOrEmpty(parent.Item.ServerName))
				{
					list.Add(parent.Item);
				}
				parent = parent.Parent as ClientTreeItemViewModel;
			}
			return list;
		}

		/// <summary>
		/// Only agents get a result. The list holds the agent's parent group and everything below
		/// it, found depth-first: non-group children are added directly, while groups are pushed
		/// and added when popped. Example: group G with agents A and B and subgroup H holding C
		/// gives G, A, B, H, C.
		/// </summary>
		private IEnumerable<ClientTreeItem> GetSelectedClientSiblings()
		{
			var list = new List<ClientTreeItem>();
			if (!_selectedItem.Type.IsAgent())
			{
				return list;
			}
			var parent = _selectedItem.Parent as ClientTreeItemViewModel;
			if (parent == null)
			{
				return list;
			}
			var stack = new Stack<ClientTreeItem>();
			stack.Push(parent.Item);
			while (stack.Count > 0)
			{
				var item = stack.Pop();
				list.Add(item);
				var children =
					_cachedItems.Where(p => p.ParentID == item.ID || item.Type == ClientTreeItemData.RootModel && p.ParentID == 0)
						.ToList();
				list.AddRange(children.Where(p => !p.Type.IsGroup()));
				foreach (var child in children.Where(p => p.Type.IsGroup()))
				{
					stack.Push(child);
				}
			}
			return list;
		}

		#endregion
	}
}
