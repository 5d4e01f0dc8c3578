/*
 * Two step sequences of the clients tree view model, each yielding tasks in order for a runner to
 * await. DeleteTask confirms with the user, asks the admin service about CloseGapAv clients and
 * in-use RSS servers, then deletes the chosen node. EnableConnectionTask clears stored server
 * errors, refreshes the tree and hands over to AddConnectionsTask. Flags set by dialog and service
 * callbacks are read after the yield that produced them, so each task must complete before the
 * sequence advances.
 */
using Dalnolio.AntiVirus.Business.Admin.Controls;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Client;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Netgroups;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Module.Default.Resources;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;
using UIVisualizerService = Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services.UIVisualizerService;

using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Default.ViewModels
{
	public sealed partial class ClientsTreeViewModel : ViewModel, IClientsTreeViewModel
	{
		private IEnumerable<Task> DeleteTask()
		{
			if (_selectedItem == null)
			{
				yield break;
			}

			var message = string.Format(CultureInfo.CurrentCulture, ResHelper<Res>.Get("ClientsTree.DeleteMessage"), _selectedItem.DisplayName);

			var stop = false;

			// Any answer other than Yes, including closing the dialog, sets stop and ends the
			// sequence.
			yield return _uiVisualizer.ShowYesNo(message, UIVisualizerService.CustomDialogIcons.Warning, (x) => stop = x != UIVisualizerService.CustomDialogResults.Yes, ResHelper<Res>.Get("ClientsTree.ConfirmDeleteTitle"));

			if (stop)
			{
				yield break;
			}

			bool result = false;
			// The service reports whether these selected clients include CloseGapAv clients; if
			// so, a second warning is shown, worded for one client or for several.
			List<ClientTreeItem> clients = this.GetSelectedClientTreeItems(_selectedItem);
			yield return this._adminService.InvokeAsync<IDsParam, bool>(
				service => service.BeginContainsCloseGapAvClients,
				service => service.EndContainsCloseGapAvClients,
				clients.ToIDsParam(),
				(value) => result = value);

			if (result)
			{
				yield return _uiVisualizer.ShowYesNo(
					clients.Count == 1
						? ResHelper<Controls.Resources.Res>.Get("Common.AskDeleteUninstallingSingle")
						: ResHelper<Controls.Resources.Res>.Get("Common.AskDeleteUninstalling"),
					UIVisualizerService.CustomDialogIcons.Warning,
					x =>
					{
						stop = x != UIVisualizerService.CustomDialogResults.Yes;
					});
			}

			if (stop)
			{
				yield break;
			}

			// RSS and RSSGroup nodes are deleted by their own IDParam and skip the in-use and
			// group checks below.
			if (_selectedItem.Type == TabNetgroup.NetgroupType.RSS ||
				_selectedItem.Type == TabNetgroup.NetgroupType.RSSGroup)
			{
				yield return this._adminService.InvokeAsync<IDsParam>(
					service => service.BeginDeleteNodes,
					service => service.EndDeleteNodes,
					new IDsParam(this._selectedItem.Item.IDParam));

				yield return _uiSync.Execute(() => { });
				yield break;
			}

			// post rss agent 일 때 rss가 사용중인지 검사
			if (_selectedItem.Type.IsRssAgent())
			{
				bool isUsedRss = false;
				// Only the first returned value is checked: a positive number means the RSS is in
				// use, so an error is shown and nothing is deleted.
				yield return this._adminService.InvokeAsync<string, List<int>>(
					service => service.BeginGetIdsOfUsedRssAndTheContainingGroups,
					service => service.EndGetIdsOfUsedRssAndTheContainingGroups,
					this.SelectedItem.Item.ServerName,
					(value) => isUsedRss = value[0] > 0);

				if (isUsedRss)
				{
					yield return _uiVisualizer.ShowError(ResHelper<Controls.Resources.Res>.Get("Common.CannotDeleteRssInUse"));
					yield break;
				}
			}

			var id = _selectedItem.Item.IDParam;
			if (_selectedItem.Type.IsRssGroup())
			{
				var abortDeleteGroup = false;
				yield return _uiVisualizer.ShowYesNo(
					ResHelper<Controls.Resources.Res>.Get("Common.AskDeleteRssGroup"),
					UIVisualizerService.CustomDialogIcons.Warning,
					_ =>
					{
						abortDeleteGroup = _ != UIVisualizerService.CustomDialogResults.Yes;
						return;
					});

				if (abortDeleteGroup)
				{
					yield break;
				}

				// For an RSS group the delete targets the first cached node of type RSS instead of
				// the selected item's own id.
				id = this._cachedItems.First(c => c.Type == TabNetgroup.NetgroupType.RSS).IDParam;
			}

			yield return this._adminService.InvokeAsync<IDsParam>(
				service => service.BeginDeleteNodes,
				service => service.EndDeleteNodes,
				id);

			yield return _uiSync.Execute(() => { });
		}

		private IEnumerable<Task> EnableConnectionTask(LoginData server)
		{
			if (server == null)
			{
				yield break;
			}

			// ToList takes a snapshot of every child item under the top-level clients before
			// errors are reset; the Items change is raised on the UI thread once per child.
			foreach (var item in this.Clients.SelectMany(c => c.Children.Cast<ClientTreeItemViewModel>()).ToList())
			{
				// 연결 재시도시 연결 끊김 상태로 인식되지 않도록 모든 에러를 초기화
				if (_serviceSettings.Server.ContainsKey(item.Item.ServerName))
				{
					this._serviceSettings.Server[item.Item.ServerName].Error = MmsRequestError.Ok;
				}

				yield return this._uiSync.Execute(() =>
				{
					this.NotifyPropertyChanged(nameof(Items));
				});
			}

			// The single server is handed to AddConnectionsTask with true, and its tasks are
			// passed through one by one.
			foreach (var task in this.AddConnectionsTask(new[] { server }, true))
			{
				yield return task;
			}
		}
	}
}
