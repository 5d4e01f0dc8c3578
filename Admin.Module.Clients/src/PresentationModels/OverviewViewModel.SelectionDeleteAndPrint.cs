/*
 * Handles the client grid's selection and the commands that act on it: delete, properties, print,
 * reset to group defaults, install status and select all, plus the predicates that enable them.
 * OnSelectionChanged refills the shared _selectedItems collection, rebuilds the context menu and
 * asks every command to re-query its CanExecute predicate, so those predicates always judge the
 * current selection. Long-running work goes through _adminService.InvokeAsync, with IsBusy set
 * before the call.
 */
using System;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows.Input;
using Dalnolio.AntiVirus.Business.Admin.Controls;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Controls.Resources;
using Dalnolio.AntiVirus.Business.Admin.Controls.TriggerActions;
using Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Netgroups;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Settings;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Events;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Extensions;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services.UIVisualizerService;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Module.Clients.ViewModels;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabClient;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabNetgroup;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Clients.PresentationModels
{
	public sealed partial class OverviewViewModel : PagingGridViewModel<ClientItemViewModel>, IOverviewViewModel, IAttachable
	{
		#region COMMANDS EXECUTION

		/// <summary>
		/// Deleting a selected RSS agent is refused unless every light agent in the tree selection
		/// that shares its ParentID is also selected. Example: RSS under parent 5 is selected,
		/// light agents A and B are also under parent 5, and only A is in _selectedItems, so B
		/// fails the All check and the result is true.
		/// </summary>
		private bool IsRssDeletionForbidden()
		{
			var forbidden = false;
			var selectedRss = _selectedItems.Where(rss => rss.Type.IsRssAgent()).ToList();
			// With no RSS agent selected there is nothing to protect, so deletion is allowed.
			if (!selectedRss.Any())
			{
				return false;
			}

			var laClients = CurrentTreeItem.SelectedClientTreeItems.Where(client => client.Type.IsLightAgent()).ToList();
			foreach (var rss in CurrentTreeItem.SelectedClientTreeItems.Where(r => selectedRss.Any(r2 => r2.NetgroupIDParam.ID == r.ID)))
			{
				if (!laClients.Where(la => la.ParentID == rss.ParentID).All(laRss => _selectedItems.Any(selectedItem => selectedItem.NetgroupIDParam.ID == laRss.ID)))
				{
					forbidden = true;
					break;
				}
			}

			return forbidden;
		}

		private void OnDelete(object obj)
		{
			// Only keyboard events are filtered by key; a non-keyboard argument, such as a menu or
			// toolbar invocation, goes straight to the confirmation.
			if (obj is MapKeyboardEventArgs mapKeyboardEventArgs && mapKeyboardEventArgs.Key != System.Windows.Input.Key.Delete)
			{
				return;
			}

			_uiVisualizer.ShowYesNo(
				(_selectedItems.Count == 1
					? string.Format(ResHelper<Res>.Get("Common.ConfirmDeleteSingle"), _selectedItems.SingleOrDefault()?.DisplayName)
					: ResHelper<Res>.Get("Common.ConfirmDelete")), CustomDialogIcons.Help, result =>
				{
					// The completion callback is empty, so IsBusy stays set after this call and is
					// not cleared by this method.
					if (result == CustomDialogResults.Yes)
					{
						IsBusy = true;
						_adminService.InvokeAsync(DeleteTask(), delegate { });
					}
				});
		}

		private void OnPropertiesCommand(object obj)
		{
			// First throws on an empty selection; CanExecuteShowProperties enables the command
			// only when exactly one item is selected.
			var selectedItem = _selectedItems.First();
			_uiVisualizer.ShowDialogModel<IClientDetailsDialogViewModel>(this, new DialogOptions
			{
				AllowResize = true,
				Title = selectedItem.DisplayName,
				// The dialog loads the details of the selected client itself.
				Init = re => (re as ClientDetailsDialogViewModel)?.Update(selectedItem.NetgroupIDParam),
				Click = (re, b) =>
				{
					// Returns true for every button, the same value OnPrint's handler gives for
					// Cancel.
					return true;
				}
			});
		}

		#endregion

		#region COMMANDS HANDLING

		private void OnSelectionChanged(object obj)
		{
			// Other argument types keep the existing selection but still refresh the menu and
			// command states below.
			if (obj is MapSelectorEventArgs mapSelectorEventArgs)
			{
				_selectedItems.ReplaceRange(mapSelectorEventArgs.SelectedItems.Cast<ClientItemViewModel>());
			}

			// The menu must be rebuilt before the checked tags and reboot group are applied, or
			// they would be set on the old menu.
			CreateCurrentMenu();
			NotifyPropertyChanged(nameof(AutoUpdateSigs));
			NotifyPropertyChanged(nameof(AutoUpdateProgram));
			CurrentMenu.SetCheckedTag("AutoUpdateProgram", AutoUpdateProgram);
			CurrentMenu.SetCheckedTag("AutoUpdateSigs", AutoUpdateSigs);
			CurrentMenu.SetCheckedGroup("RebootMode", RebootMode);
			InstallClientCommand.RaiseCanExecuteChanged();
			InstallLinuxClientCommand.RaiseCanExecuteChanged();
			UninstallClientCommand.RaiseCanExecuteChanged();
			UpdateSignaturesNowCommand.RaiseCanExecuteChanged();
			UpdateSignaturesAutoCommand.RaiseCanExecuteChanged();
			UpdateProgramDataNowCommand.RaiseCanExecuteChanged();
			UpdateProgramDataAutoCommand.RaiseCanExecuteChanged();
			DeleteCommand.RaiseCanExecuteChanged();
			MoveClientCommand.RaiseCanExecuteChanged();
			AssignSubnetServerCommand.RaiseCanExecuteChanged();
			PropertiesCommand.RaiseCanExecuteChanged();
			ChangeRebootModeCommand.RaiseCanExecuteChanged();
			// The published count falls back to 0 if the selection collection is null.
			_messenger.Publish(new ItemsEvent(_selectedItems?.Count ?? 0, null), false);
		}

		private bool SelectedIsInAdGroup()
		{
			// False when the AD group list is null or empty; otherwise true if any selected
			// machine name appears in it.
			return _clientsInAdGroup != null && _clientsInAdGroup.Count > 0 && _selectedItems.Any(item => _clientsInAdGroup.Contains(item.MachineName));
		}

		private void OnResetToGroupDefaults(object obj)
		{
			IsBusy = true;
			// Each selected client is sent as its server name paired with its netgroup ID; only
			// the End callback clears IsBusy.
			_adminService.InvokeAsync<IDsParam>(x => x.BeginResetToDefault, x => x.EndResetToDefault, new IDsParam(_selectedItems.Select(item => new IDParam(item.ServerName, item.ClientViewItem.NetgroupID))), () => {
				IsBusy = false;
			});
		}

		private void OnShowClientInstallStatus(object obj)
		{
			var installHelper = CompositionResolver.Instance.Resolve<InstallHelper>();
			_adminService.InvokeAsync(installHelper.GetInstallStatusTask(this), delegate { });
		}

		public void SetGridView(RadGridView lv)
		{
			_gridView = lv;
		}

		private void OnSelectAll(object obj)
		{
			// Does nothing until SetGridView has supplied a grid.
			_gridView?.SelectAll();
		}

		private void OnPrint(object obj)
		{
			// Preview and OK print the selection, or all loaded clients, from the dialog's choices.
			_uiVisualizer.ShowDialogModel<IPrintClientsDialogViewModel>(this, new DialogOptions
			{
				Title = ResHelper<Res>.Get("Common.ClientsTitle"),
				Buttons = new[] { DialogButton.Preview, DialogButton.OK, DialogButton.Cancel },
				Init = o => (o as PrintClientsDialogViewModel)?.Init(new IDsParam(_selectedItems.Select(i => i.NetgroupIDParam)), new IDsParam(_items.Select(i => i.NetgroupIDParam))),
				Click = (o, b) => b == DialogButton.Cancel || ((PrintClientsDialogViewModel)o).Print(b == DialogButton.Preview)
			});
		}

		#endregion

		#region CAN EXECUTE

		private bool CanExecuteInstallAndRestartMenuItem(object o)
		{
			return IsInstallComandEnabled;
		}

		private bool CanExecuteInstall(object a)
		{
			// Same rule as the update and delete predicates below, but server-type entries are
			// also excluded.
			return _selectedItems.Any() &&
			       _selectedItems.All(s => IsWriteMode(s.ServerName) && s.Type != NetgroupType.Server && !string.IsNullOrEmpty(s.ProgramVersion));
		}

		private bool CanExecuteClientUpdateActions(object a)
		{
			return _selectedItems.Any() &&
			       _selectedItems.All(s => IsWriteMode(s.ServerName) && !string.IsNullOrEmpty(s.ProgramVersion));
		}

		private bool CanExecuteSignatureUpdates(object a)
		{
			return _selectedItems.Any() &&
			       _selectedItems.All(s => IsWriteMode(s.ServerName) && !string.IsNullOrEmpty(s.ProgramVersion));
		}

		private bool CanExecuteProgramUpdates(object a)
		{
			return _selectedItems.Any() &&
			       _selectedItems.All(s => IsWriteMode(s.ServerName) && !string.IsNullOrEmpty(s.ProgramVersion));
		}

		private bool CanExecuteDeleteClient(object a)
		{
			return _selectedItems.Any() &&
			       _selectedItems.All(s => IsWriteMode(s.ServerName) && !string.IsNullOrEmpty(s.ProgramVersion));
		}

		private bool CanExecuteRename(object a)
		{
			// Renaming needs Windows agents only, all from one server: servers A and B give two
			// distinct names, so the result is false.
			if (_selectedItems.Any() && _selectedItems.All(s => IsWriteMode(s.ServerName) && s.Type.IsWindowsAgent()))
			{
				return _selectedItems.Select(item => item.ServerName).Distinct().Count() == 1;
			}

			return false;
		}

		private bool CanExecute(object a)
		{
			return _selectedItems.Any() && _selectedItems.All(s => IsWriteMode(s.ServerName));
		}

		private bool CanExecuteResetToGroup(object a)
		{
			return _selectedItems.Any() && _selectedItems.All(s => IsWriteMode(s.ServerName));
		}

		private bool _CanExecuteResetToGroup(object a)
		{
			// SelectedIsInAdGroup looks at the whole selection, so one selected client in the AD
			// group disables this for all.
			return _selectedItems.Any() && _selectedItems.All(s => IsWriteMode(s.ServerName) && !SelectedIsInAdGroup());
		}

		private bool CanExecuteShowProperties(object a)
		{
			// Exactly one item is required because the properties dialog shows a single client.
			return _selectedItems != null && _selectedItems.Count == 1;
		}

		private bool CanExecuteCreateClient(object a)
		{
			if (CurrentTreeItem != null)
			{
				// Clients can be created only under an area or group node that carries no tenant
				// ID.
				if (CurrentTreeItem.Current.Type == NetgroupType.Area || CurrentTreeItem.Current.Type == NetgroupType.Group)
				{
					return !CurrentTreeItem.Current.TenantId.HasValue;
				}
			}

			return false;
		}

		private bool CanExecuteActivate(object a)
		{
			// The null check comes first so Authorized is read only when SecurityState exists;
			// every selected item must be unauthorized.
			return _selectedItems.Any() && _selectedItems.All(item => item.SecurityState != null && IsWriteMode(item.ServerName) && !item.SecurityState.Authorized);
		}

		private bool CanExecuteDeactivate(object a)
		{
			// The reverse of activation: every item must be an agent and already authorized.
			return _selectedItems.Any() && _selectedItems.All(item => item.SecurityState != null && IsWriteMode(item.ServerName) && item.Type.IsAgent() && item.SecurityState.Authorized);
		}

		#endregion

		#region OVERRIDES
		private void OnTaskCompleted()
		{
			IsBusy = false;
			// Clearing the task ID to Guid.Empty marks that no task is being tracked.
			_taskId = Guid.Empty;
		}
		#endregion
	}
}
