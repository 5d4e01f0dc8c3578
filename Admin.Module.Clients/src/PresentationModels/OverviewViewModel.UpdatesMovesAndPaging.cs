/*
 * Runs the client overview grid's commands on the selected rows: updating program data, switching
 * automatic updates, changing reboot mode, moving clients, assigning a subnet server and deleting,
 * along with page loading. Most commands send the netgroup IDs of _selectedItems to the admin
 * service through InvokeAsync, and some also copy the new value onto the selected item view
 * models. Loading and deleting are iterators of tasks in which each step's callback stores what
 * the next step needs. OnRefresh cancels any load still tracked by _taskId before it starts a new
 * one, and DeleteTask may call OnRefresh when the service finishes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Controls.Resources;
using Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Client;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Netgroups;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Settings;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Events;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Extensions;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using UIVisualizerService = Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services.UIVisualizerService;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Module.Clients.PresentationModels;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;
using Telerik.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Clients.PresentationModels
{
	public sealed partial class OverviewViewModel : PagingGridViewModel<ClientItemViewModel>, IOverviewViewModel, IAttachable
	{
		private void OnUpdateProgramDataNowCommand(object obj)
		{
			// SetUpdate gets the selected IDs with the flag true, and the callback marks each
			// selected item as state Get with the local time, so the grid shows the request before
			// clients report back.
			_adminService.InvokeAsync((IAdminServiceAsync service) => new Func<ItemPair<IDsParam, bool>, AsyncCallback, object, IAsyncResult>(service.BeginSetUpdate), (IAdminServiceAsync service) => new Action<IAsyncResult>(service.EndSetUpdate), new ItemPair<IDsParam, bool>(new IDsParam(_selectedItems.Select((ClientItemViewModel item) => item.NetgroupIDParam)), true), delegate
			{
				foreach (ClientItemViewModel selectedItem in _selectedItems)
				{
					selectedItem.Engine2Status = TabClient.UpdateState.Get;
					selectedItem.Engine2Date = DateTime.Now;
				}
			});
		}

		private void OnUpdateProgramDataAutoCommand(object obj)
		{
			// When the command comes from a checkable menu item, its check state becomes
			// AutoUpdateProgram; otherwise the current value is sent as it is.
			if (obj is MenuItemModel menuItemModel)
			{
				AutoUpdateProgram = menuItemModel.IsChecked;
			}
			// No callback is passed, so nothing in the grid changes after this call.
			_adminService.InvokeAsync((IAdminServiceAsync service) => new Func<SetAutoUpdateParam, AsyncCallback, object, IAsyncResult>(service.BeginSetAutoUpdate), (IAdminServiceAsync service) => new Action<IAsyncResult>(service.EndSetAutoUpdate), new SetAutoUpdateParam(new IDsParam(_selectedItems.Select((ClientItemViewModel item) => item.NetgroupIDParam)), true, AutoUpdateProgram), null);
		}

		private void OnMoveClient(object obj)
		{
			// The server name and type come only from the first selected item, and First throws on
			// an empty sequence, so the command needs at least one selected row.
			string serverName = _selectedItems.First().ServerName;
			TabNetgroup.NetgroupType netgroupType = _selectedItems.First().Type;
			// Both queries are deferred LINQ over _selectedItems and are enumerated only when the
			// dialog's Update uses them.
			IEnumerable<TabNetgroup.NetgroupType> allSelectedTypes = _selectedItems.Select((ClientItemViewModel item) => item.Type).Distinct();
			IEnumerable<int> netgroupIds = _selectedItems.Select((ClientItemViewModel i) => i.NetgroupIDParam.ID);
			_uiVisualizer.ShowDialogModel<IMoveClientDialogViewModel>(this, new UIVisualizerService.DialogOptions
			{
				AllowResize = true,
				Title = ResHelper<Res>.Get("MoveClientDialog.Title"),
				Init = delegate(object o)
				{
					(o as IMoveClientDialogViewModel)?.Update(serverName, allSelectedTypes, netgroupIds);
				},
				Click = delegate(object o, UIVisualizerService.DialogButton b)
				{
					// Buttons other than commit return true at once without saving, while the
					// validation branches below show a message and return false.
					if (!b.IsCommit())
					{
						return true;
					}
					if (o is IMoveClientDialogViewModel moveDialog)
					{
						// A selection that exists but is not allowed gets an error, and a missing
						// selection gets a warning; these are checked in that order.
						if (!moveDialog.IsSelectionAllowed() && moveDialog.HasSelection())
						{
							_uiVisualizer.ShowError(ResHelper<Res>.Get("MoveClientDialog.msgSelectionNotAllowed"), null, null);
							return false;
						}
						if (!moveDialog.HasSelection())
						{
							_uiVisualizer.ShowWarning(ResHelper<Res>.Get("MoveClientDialog.msgGroupIsNotSelected"), null, null);
							return false;
						}
						// Only agent-type rows go to Save, under the first item's server name and
						// type, so other selected rows are not moved.
						moveDialog.Save(new IDsParamElem(serverName, from item in _selectedItems
							where item.Type.IsAgent()
							select item.NetgroupIDParam.ID), netgroupType, null);
					}
					return true;
				}
			});
		}

		private void OnAssignSubnetServer(object obj)
		{
			_uiVisualizer.ShowDialogModel<IAssignSubnetServerDialogViewModel>(this, new UIVisualizerService.DialogOptions
			{
				AllowResize = true,
				Title = ResHelper<Res>.Get("AssignSubnetServerDialog.Title"),
				Load = delegate(object o)
				{
					(o as IAssignSubnetServerDialogViewModel)?.UpdateView(new IDsParam(_selectedItems.Select((ClientItemViewModel item) => item.NetgroupIDParam)).First());
				},
				Click = delegate(object o, UIVisualizerService.DialogButton b)
				{
					if (!b.IsCommit())
					{
						return true;
					}
					IAssignSubnetServerDialogViewModel model = o as IAssignSubnetServerDialogViewModel;
					// The click result is Save's own result, and false when the dialog model has
					// the wrong type; the callback writes the dialog's NewServerName into each
					// selected row's SubnetMms.
					return model != null && model.Save(delegate
					{
						foreach (ClientItemViewModel selectedItem in _selectedItems)
						{
							selectedItem.SubnetMms = model.NewServerName;
						}
					});
				}
			});
		}

		private void OnChangeRebootMode(object obj)
		{
			// obj is unboxed to RebootModeType, so it must be that enum. A new value is sent to
			// the service and copied to the rows at once, without waiting for the reply.
			if (RebootMode != (RebootModeType)obj)
			{
				RebootMode = (RebootModeType)obj;
				_adminService.InvokeAsync((IAdminServiceAsync service) => new Func<ItemPair<IDsParam, RebootModeType>, AsyncCallback, object, IAsyncResult>(service.BeginSetRebootMode), (IAdminServiceAsync service) => new Action<IAsyncResult>(service.EndSetRebootMode), new ItemPair<IDsParam, RebootModeType>(new IDsParam(_selectedItems.Select((ClientItemViewModel item) => item.NetgroupIDParam)), RebootMode.Value), null);
				foreach (ClientItemViewModel selectedItem in _selectedItems)
				{
					selectedItem.RebootMode = RebootMode;
				}
			}
			else
			{
				// An unchanged value only re-checks the menu group so that the current mode stays
				// checked.
				CurrentMenu.SetCheckedGroup("RebootMode", RebootMode);
			}
		}

		protected override IEnumerable<Task> LoadNewPageTask()
		{
			// The first step's callback fills result, and the UI step reads it; result stays null
			// when no reply was given.
			GetClientOverviewResult result = null;
			yield return _adminService.InvokeAsync((IAdminServiceAsync service) => new Func<NetgroupIDSettingsContainer<GetClientsOverViewParam>, AsyncCallback, object, IAsyncResult>(service.BeginGetClientView), (IAdminServiceAsync service) => new Func<IAsyncResult, GetClientOverviewResult>(service.EndGetClientView), new NetgroupIDSettingsContainer<GetClientsOverViewParam>
			{
				Param = new GetClientsOverViewParam
				{
					PageIndex = (AutoLoadGrids ? (++_lastPageIndex) : base.PageIndex),
					PageSize = (AutoLoadGrids ? null : new int?(PageSize))
				},
				NetgroupIDs = CurrentTreeItem.SelectedClientTreeItems.Where((ClientTreeItem item) => item.Type.IsAgent()).ToIDsParam()
			}, delegate(GetClientOverviewResult r)
			{
				result = r;
			});
			yield return _uiSync.Execute(delegate
			{
				if (result != null)
				{
					if (!AutoLoadGrids || _lastPageIndex == 1)
					{
						// For example, TotalCount 45 with PageSize 20 gives a ceiling of 2.25, so
						// 3 pages, and TotalCount 0 gives 0, which Max raises to 1.
						base.PageCount = Math.Max(1, (int)Math.Ceiling((double)result.TotalCount / PageSize));
					}
					if (result.Items != null && result.Items.Any())
					{
						// Rows are appended, not replaced, which is how auto-load grows one grid
						// over several pages.
						_items.AddRange(from client in result.Items
							select new ClientItemViewModel(client));
						// The column widths go back to Auto so they fit the new content.
						SubnetWidth = GridViewLength.Auto;
						ScanServerWidth = GridViewLength.Auto;
					}
				}
			});
		}

		protected override void OnRefresh(object obj)
		{
			// Any load still running is cancelled first, so results from two loads cannot mix.
			if (_taskId != Guid.Empty)
			{
				_adminService.Cancel(_taskId);
				_taskId = Guid.Empty;
			}
			// Without any agent-type tree selection nothing is queried; the grid is emptied and
			// loading ends.
			if (CurrentTreeItem != null && CurrentTreeItem.SelectedClientTreeItems.Any((ClientTreeItem item) => item.Type.IsAgent()))
			{
				base.IsBusy = true;
				// _taskId is passed by ref so a later refresh can cancel this load; on completion,
				// busy and the ID are cleared.
				_adminService.InvokeAsync(LoadItemsTask(), ref _taskId, delegate
				{
					base.IsBusy = false;
					_taskId = Guid.Empty;
				});
			}
			else
			{
				_items.Clear();
				base.IsLoading = false;
			}
		}

		private IEnumerable<Task> DeleteTask()
		{
			bool abort = false;
			// The prompt appears only if a selected client is still uninstalling, the status
			// UninstallClientsTask sets. abort stays false otherwise, and answering No ends the delete.
			if ((from item in _selectedItems
				where item.Engine2Status == TabClient.UpdateState.Uninstall
				select item.MachineName).ToList().Count > 0)
			{
				yield return _uiVisualizer.ShowYesNo(ResHelper<Res>.Get("Common.AskDeleteUninstalling"), UIVisualizerService.CustomDialogIcons.Question, delegate(UIVisualizerService.CustomDialogResults r)
				{
					abort = r == UIVisualizerService.CustomDialogResults.No;
				}, null);
			}
			if (abort)
			{
				yield break;
			}
			// A forbidden deletion shows an error and clears IsBusy before it stops.
			if (IsRssDeletionForbidden())
			{
				yield return _uiVisualizer.ShowError(ResHelper<Res>.Get("Common.CannotDeleteRssInUse"), null, null);
				base.IsBusy = false;
				yield break;
			}
			yield return _adminService.InvokeAsync((IAdminServiceAsync service) => new Func<IDsParam, AsyncCallback, object, IAsyncResult>(service.BeginDeleteNodes), (IAdminServiceAsync service) => new Action<IAsyncResult>(service.EndDeleteNodes), new IDsParam(_selectedItems.Select((ClientItemViewModel k) => k.NetgroupIDParam)), delegate
			{
				// When more pages exist than the current index, the grid reloads through
				// OnRefresh, which clears IsBusy when its own load ends. Otherwise a tree reload
				// event is published and busy is cleared here.
				if (base.PageCount > base.PageIndex)
				{
					OnRefresh(null);
				}
				else
				{
					_messenger.Publish(new ClientTreeReloadEvent(true), false);
					base.IsBusy = false;
				}
			});
		}
	}
}
