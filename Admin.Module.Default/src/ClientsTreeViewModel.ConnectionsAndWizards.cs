/*
 * Handles the client tree's connection and dialog commands: removing, disabling or enabling a
 * server connection, expanding or collapsing nodes, unauthorizing agents, Active Directory checks,
 * starting a migration, and opening the setup and master-account dialogs. Connection changes are
 * iterator methods that yield a remote `_adminService` call and a `_uiSync.Execute` step as a
 * sequence of tasks. Changes to `_cachedItems`, `Clients`, `Servers` and the settings happen
 * inside the UI-thread step. Dialogs open through `_uiVisualizer`, with `Init` and `Click`
 * callbacks that receive the dialog's view model.
 */
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Netgroups;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Events;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Extensions;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services.UIVisualizerService;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;
using UIVisualizerService = Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services.UIVisualizerService;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using ControlsRes = Dalnolio.AntiVirus.Business.Admin.Controls.Resources.Res;
using ModuleRes = Dalnolio.AntiVirus.Business.Admin.Module.Default.Resources.Res;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Default.ViewModels
{
	public sealed partial class ClientsTreeViewModel : ViewModel, IClientsTreeViewModel
	{
		/// <summary>
		/// A null login yields no tasks. Otherwise the server login is removed first, and then the
		/// UI step drops every cached item and tree child of that server, matching
		/// case-insensitively.
		/// </summary>
		private IEnumerable<System.Threading.Tasks.Task> RemoveConnectionTask(LoginData login)
		{
			if (login == null)
			{
				yield break;
			}
			yield return _adminService.InvokeAsync<string>(x => x.BeginRemoveLogin, x => x.EndRemoveLogin, login.Server, null);
			yield return _uiSync.Execute(delegate
			{
				_cachedItems.RemoveRange((from item in _cachedItems
					where string.Equals(item.ServerName, login.Server, StringComparison.OrdinalIgnoreCase)
					select item).ToList());
				// Only direct children of each root in `Clients` and `Servers` are checked. The
				// list is built with `ToList` first, so the loop can remove nodes without changing
				// the sequence it is reading.
				List<ClientTreeItemViewModel> children = Clients.Union(Servers).SelectMany((ClientTreeItemViewModel root) => from s in root.Children.Cast<ClientTreeItemViewModel>()
					where string.Equals(s.Item.ServerName, login.Server, StringComparison.OrdinalIgnoreCase)
					select s).ToList();
				foreach (ClientTreeItemViewModel child in children)
				{
					child.Parent.Children.Remove(child);
				}
				_settings.ServerData.Remove(login);
				_serviceSettings.Server.Remove(login.Server);
				// Removal can leave `Items` empty, so the first item is selected only when one
				// exists.
				if (Items.Any())
				{
					SelectedItem = Items[0];
				}
				// Clearing `_defaultMenu` and raising the `DefaultMenu` change makes the menu
				// events below read the menu again after the server is gone.
				_defaultMenu = null;
				NotifyPropertyChanged("DefaultMenu");
				_messenger.Publish(new ReloadMainMenuEvent(true));
				_messenger.Publish(new CustomMenuChangeEvent(CustomMenuType.Menu, AdminMenu));
				if (CurrentTree == (int)Models.TreeMode.Server)
				{
					_messenger.Publish(new CustomMenuChangeEvent(CustomMenuType.ServerMenu, DefaultMenu));
				}
				_messenger.Publish(new RefreshNotificationBarDataEvent(Server.Infrastructure.Models.NotificationType.All));
			});
		}

		/// <summary>
		/// Runs in the reverse order from removal: the tree is cleaned on the UI thread first, and
		/// the login is removed afterwards with `PublishSelectEvent` as the completion callback.
		/// The saved settings are left untouched, and server names are compared ordinally here.
		/// </summary>
		private IEnumerable<System.Threading.Tasks.Task> DisableConnectionTask(string server)
		{
			yield return _uiSync.Execute(delegate
			{
				// Cached items are purged only when the cache is non-empty and something is
				// selected. `ToArray` takes a snapshot so that `RemoveRange` does not read the
				// list it is changing.
				if (_cachedItems?.Any() == true && _selectedItem != null)
				{
					_cachedItems.RemoveRange(from item in _cachedItems.ToArray()
						where item.ServerName == server
						select item);
				}
				RemoveNodes(server, Clients);
				RemoveNodes(server, Servers);
				NotifyPropertyChanged("ConnectedServers");
			});
			yield return _adminService.InvokeAsync<string>(x => x.BeginRemoveLogin, x => x.EndRemoveLogin, server, PublishSelectEvent);
		}

		/// <summary>
		/// Removes direct children of the roots that belong to `server`, except user-defined static
		/// groups, super-root entries and nodes the optional `filter` rejects. A root left with no
		/// children and no parent is then removed too. For example, if a root's only two children
		/// belong to server A, the root itself disappears after the second child is removed.
		/// </summary>
		private static void RemoveNodes(string server, System.Collections.ObjectModel.ObservableCollection<ClientTreeItemViewModel> items, Predicate<ClientTreeItemViewModel> filter = null)
		{
			foreach (ClientTreeItemViewModel item in (from root in items
				from s in root.Children.Cast<ClientTreeItemViewModel>()
				where s.Item.ServerName == server && s.Item.Type != Server.Infrastructure.Models.TabNetgroup.NetgroupType.AVK_NETGROUP_USER_DEFINED_STATIC_GROUP && s.Item.Type != Server.Infrastructure.Models.TabNetgroup.NetgroupType.AVK_NETGROUP_UNIT_SUPER_ROOT && (filter == null || filter(s))
				select s).ToList())
			{
				item.Parent.Children.Remove(item);
				if (!item.Parent.Children.Any() && item.Parent.Parent == null)
				{
					items.Remove(item.Parent as ClientTreeItemViewModel);
				}
			}
		}

		/// <summary>
		/// The login is found by the selected item's server name, ignoring case. `IsBusy` stays
		/// true until the completion delegate runs.
		/// </summary>
		private void OnEnableConnection(object obj)
		{
			IsBusy = true;
			_adminService.InvokeAsync(EnableConnectionTask(_settings.ServerData.Find((LoginData server) => string.Equals(server.Server, _selectedItem.Item.ServerName, StringComparison.OrdinalIgnoreCase))), delegate
			{
				IsBusy = false;
			});
		}

		private void OnShowClientDetails(object obj)
		{
			_uiVisualizer.ShowDialogModel<IClientDetailsDialogViewModel>(this, new UIVisualizerService.DialogOptions
			{
				Title = _selectedItem.Item.DisplayName,
				AllowResize = true,
				Init = ((object o) => (o as ClientDetailsDialogViewModel)?.Init(_selectedItem)),
				Click = delegate(object o, UIVisualizerService.DialogButton b)
				{
					// Every button closes with true. On commit, the comment is copied to the tree
					// item only when `Save` reports success.
					if (!b.IsCommit())
					{
						return true;
					}
					ClientDetailsDialogViewModel clientDetailsDialogViewModel = o as ClientDetailsDialogViewModel;
					if (clientDetailsDialogViewModel?.Save() == true)
					{
						_selectedItem.Comment = clientDetailsDialogViewModel.Item.NetgroupItem.Comment;
					}
					return true;
				}
			});
		}

		private void OnVoyagerMigration(object obj)
		{
			// The selection is captured first because `SelectedItem` may change below, and the
			// event must carry the ID and tenant of the item the command was invoked on. A missing
			// tenant ID becomes its type's default value.
			ClientTreeItemViewModel previousSelectedItem = _selectedItem;
			ClientTreeItem clientTreeItem = GetMigrationItems().FirstOrDefault((ClientTreeItem m) => m.ServerName.Equals(_selectedItem.Item.ServerName));
			if (clientTreeItem != null)
			{
				SelectedItem = Expand(this.GetSelectedPath(clientTreeItem));
			}
			if (IsTestingMigrationEnabled())
			{
				StartMigrationForTesting();
			}
			_messenger.Publish(new StartMigrationEvent(previousSelectedItem.ID, previousSelectedItem.Item.TenantId.GetValueOrDefault()));
		}

		/// <summary>
		/// Reads a machine-wide registry value and returns true only when it is greater than zero.
		/// A missing key gives false. Any exception, such as a value that cannot be cast to `int`,
		/// also gives false.
		/// </summary>
		private bool IsTestingMigrationEnabled()
		{
			try
			{
				string keyPath = "SOFTWARE\\G DATA\\AVK ManagementServer";
				string valueName = "EnableTestingMigration";
				using (RegistryKey registryKey = Registry.LocalMachine.OpenSubKey(keyPath))
				{
					if (registryKey != null && (int)registryKey.GetValue(valueName, 0) > 0)
					{
						return true;
					}
				}
			}
			catch
			{
			}
			return false;
		}

		private void StartMigrationForTesting()
		{
			// Sends only the selected item's ID, with no completion callback.
			IDsParam param = new IDsParam(new List<IDParam>
			{
				_selectedItem.IDParam
			});
			_adminService.InvokeAsync<IDsParam>(x => x.BeginMigrateSources, x => x.EndMigrateSources, param, null);
		}

		private void OnExpandCollapseCurrent(object ob)
		{
			// Collapsing applies to the selected node and every descendant. Expanding loads the
			// node with `Expand` as the callback.
			if (_selectedItem.IsExpanded)
			{
				_selectedItem.IsExpanded = false;
				foreach (TreeViewItemViewModel item in _selectedItem.Children.Descendants((TreeViewItemViewModel c) => c.Children))
				{
					item.IsExpanded = false;
				}
				return;
			}
			Load(_selectedItem, Expand);
			_selectedItem.IsExpanded = true;
		}

		/// <summary>
		/// `Expand` passes itself to `Load` again, so loading and expansion continue level by level
		/// for every item whose type can have children.
		/// </summary>
		private void Expand(List<TreeViewItemViewModel> items)
		{
			foreach (ClientTreeItemViewModel item in items.OfType<ClientTreeItemViewModel>())
			{
				if (item.Item.Type.CanHaveChildren())
				{
					Load(item, Expand);
					item.IsExpanded = true;
				}
			}
		}

		private void OnUnauthorize(object obj)
		{
			// Collects the selected item if it is an agent, plus every agent among its
			// descendants. The request is sent even when the list is empty.
			List<IDParam> list = new List<IDParam>();
			if (_selectedItem.Type.IsAgent())
			{
				list.Add(_selectedItem.IDParam);
			}
			list.AddRange(from item in _selectedItem.Children.Descendants((TreeViewItemViewModel c) => c.Children).Cast<ClientTreeItemViewModel>()
				where item.Type.IsAgent()
				select item.IDParam);
			IDsParam param = new IDsParam(list);
			_adminService.InvokeAsync<UpdateAuthorizationParam>(x => x.BeginUpdateAuthorization, x => x.EndUpdateAuthorization, new UpdateAuthorizationParam
			{
				NetgroupIDs = param,
				Authorize = false
			}, null);
		}

		/// <summary>
		/// Returns true if the node or any descendant is in Active Directory, searching
		/// depth-first.
		/// </summary>
		private bool HasActiveDirectoryChild(ClientTreeItemViewModel node)
		{
			if (!node.IsInActiveDirectory)
			{
				return node.Children.OfType<ClientTreeItemViewModel>().Any(HasActiveDirectoryChild);
			}
			return true;
		}

		/// <summary>
		/// Not assignable only when both the item and its parent are in Active Directory. An item
		/// with no parent view model counts as assignable.
		/// </summary>
		private bool IsAssignable()
		{
			if (_selectedItem.Item.IsInActiveDirectory)
			{
				return (_selectedItem.Parent as ClientTreeItemViewModel)?.IsInActiveDirectory != true;
			}
			return true;
		}

		/// <summary>
		/// Unbindable only when the item is in Active Directory and its parent exists and is not.
		/// Unlike `IsAssignable`, a missing parent gives false.
		/// </summary>
		private bool IsUnbindable()
		{
			if (_selectedItem.Item.IsInActiveDirectory)
			{
				ClientTreeItemViewModel clientTreeItemViewModel = _selectedItem.Parent as ClientTreeItemViewModel;
				if (clientTreeItemViewModel != null)
				{
					return !clientTreeItemViewModel.IsInActiveDirectory;
				}
				return false;
			}
			return false;
		}

		private void SetupWizardMms(object obj)
		{
			UIVisualizerService.DialogOptions options = new UIVisualizerService.DialogOptions
			{
				Buttons = null,
				Title = ResHelper<ControlsRes>.Get("ClientSetupAgentDialog.MasterTitle")
			};
			_uiVisualizer.ShowDialogModel<IServerSetupAgentDialogViewModel>(this, options);
		}

		private void SetupWizard(object obj)
		{
			UIVisualizerService.DialogOptions options = new UIVisualizerService.DialogOptions
			{
				Buttons = null,
				Title = ResHelper<ControlsRes>.Get("ClientSetupAgentDialog.lblDlgTitel"),
				Init = delegate(object o)
				{
					IClientSetupAgentDialogViewModel clientSetupAgentDialogViewModel = o as IClientSetupAgentDialogViewModel;
					if (clientSetupAgentDialogViewModel == null)
					{
						return;
					}
					// Preselects the first configured server's name, or null when no servers are
					// configured.
					string selectedServerName;
					if (_settings.ServerData.Count != 0)
					{
						List<LoginData> serverData = _settings.ServerData;
						if (serverData == null)
						{
							selectedServerName = null;
						}
						else
						{
							LoginData firstServer = serverData.First();
							selectedServerName = firstServer.Server;
						}
					}
					else
					{
						selectedServerName = null;
					}
					clientSetupAgentDialogViewModel.Init(selectedServerName);
				},
				IsGlobalScrollViewerEnabled = false
			};
			_uiVisualizer.ShowDialogModel<IClientSetupAgentDialogViewModel>(this, options);
		}

		private bool IsSuperUserLoggedIn(string servername)
		{
			// True when the cache holds an unassigned-root entry for that server that has no
			// tenant ID. Server names are compared ordinally.
			return _cachedItems.Any((ClientTreeItem item) => item.ServerName == servername && item.Type == Server.Infrastructure.Models.TabNetgroup.NetgroupType.AVK_NETGROUP_UNIT_SUPER_UNASSIGNED_ROOT && !item.TenantId.HasValue);
		}

		private void EditMasterAccount(object obj)
		{
			_uiVisualizer.ShowDialogModel<IEditMasterAccountDialogViewModel>(this, new UIVisualizerService.DialogOptions
			{
				Buttons = new UIVisualizerService.DialogButton[2]
				{
					UIVisualizerService.DialogButton.OK,
					UIVisualizerService.DialogButton.Cancel
				},
				Click = delegate(object o, UIVisualizerService.DialogButton a)
				{
					if (!a.IsCommit())
					{
						return true;
					}
					// An invalid account returns false, which is the only false in these dialog
					// handlers. If the model is not an `EditMasterAccountDialogViewModel`, the
					// null-conditional calls skip both validation and the commit.
					if ((o as EditMasterAccountDialogViewModel)?.IsValid() == false)
					{
						return false;
					}
					(o as EditMasterAccountDialogViewModel)?.CommitAccount();
					return true;
				},
				Init = delegate(object o)
				{
					(o as IEditMasterAccountDialogViewModel)?.Init(_settings.MasterAccount);
				},
				Title = ResHelper<ModuleRes>.Get("MenuControl.EditMasterAccount")
			});
		}
	}
}
