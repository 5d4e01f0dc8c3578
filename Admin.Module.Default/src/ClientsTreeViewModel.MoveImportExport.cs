/*
 * Sends move, tenant-check, import, export, rename, directory-sync and unbind requests to the
 * remote service, each through _service.BeginExec with a Begin/End method pair, a parameter object
 * and completion callbacks. The move and rename paths publish a busy event and push follow-up work
 * onto _actions before the request starts. On success they call EndInitJob with an ID and a parent
 * item. SelectTreeViewItem expands collapsed ancestors of a tree item, and
 * ExportSelectedDefinition saves an exported definition to a file the user picks.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using System.Windows;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Controls.Resources;
using Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Netgroups;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Events;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services.UIVisualizerService;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;
using Newtonsoft.Json;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Default.ViewModels
{
    public sealed partial class ClientsTreeViewModel : ViewModel, IClientsTreeViewModel
    {
        /// <summary>
        /// The wait cursor is set through _uiSync, then busy is published and EndInitJob is pushed,
        /// all before the request. When it completes, EndInitJob gets the target's ID and the
        /// source's Parent, read at completion time.
        /// </summary>
        private void MoveGroup(ClientTreeItemViewModel modelSource, ClientTreeItemViewModel modelTarget)
        {
            _uiSync.Execute(() => CursorOverride.Value.Override(CursorType.Wait, ResHelper<Res>.Get("Common.WaitForOperationFinish")));

            _messenger.Publish(new GlobalBusyEvent(true));
            _actions.Push(EndInitJob);

            var param = new MoveGroupParam(modelSource.Item, modelTarget.Item);

            _service.BeginExec(
                s => s.BeginMoveGroup,
                s => s.EndMoveGroup,
                param,
                () => EndInitJob(modelTarget.Item.ID, modelSource.Parent));
        }

        /// <summary>
        /// Follows the same sequence as MoveGroup. The two flags are only carried to the service in
        /// MoveClientParam.
        /// </summary>
        private void MoveClient(ClientTreeItemViewModel modelSource, ClientTreeItemViewModel modelTarget, bool preserveJobs, bool preserveExclusions)
        {
            _uiSync.Execute(() => CursorOverride.Value.Override(CursorType.Wait, ResHelper<Res>.Get("Common.WaitForOperationFinish")));

            _messenger.Publish(new GlobalBusyEvent(true));
            _actions.Push(EndInitJob);

            var param = new MoveClientParam(modelSource.Item, modelTarget.Item, preserveJobs, preserveExclusions);

            _service.BeginExec(
                s => s.BeginMoveClient,
                s => s.EndMoveClient,
                param,
                () => EndInitJob(modelTarget.Item.ID, modelSource.Parent));
        }

        /// <summary>
        /// Wraps the single id in a one-element list for IDsParam. OnError defaults to null when
        /// the caller gives no error handler.
        /// </summary>
        private void CanBeMovedToOtherTenant(int id, Action<bool> OnResult, Action<Exception> OnError = null)
        {
            _service.BeginExec(
                s => s.BeginCanBeMovedToOtherTenant,
                s => s.EndCanBeMovedToOtherTenant,
                new IDsParam(new List<int> { id }),
                OnResult,
                OnError);
        }

        /// <summary>
        /// Same as the three-argument overload with setParent false, so Parent is left unchanged.
        /// </summary>
        private void SetValuesForViewModel(ClientTreeItemViewModel viewModel, ClientTreeItemViewModel newViewModel)
        {
            this.SetValuesForViewModel(viewModel, newViewModel, false);
        }

        /// <summary>
        /// ID is always copied from newViewModel.
        /// </summary>
        private void SetValuesForViewModel(ClientTreeItemViewModel viewModel, ClientTreeItemViewModel newViewModel,
            bool setParent)
        {
            viewModel.ID = newViewModel.ID;

            // Name and DisplayName are copied only when the current name is null, empty or
            // whitespace, so an existing name is kept.
            if (string.IsNullOrWhiteSpace(viewModel.Name))
            {
                viewModel.Name = newViewModel.Name;
                viewModel.DisplayName = newViewModel.DisplayName;
            }

            if (setParent)
            {
                viewModel.Parent = newViewModel.Parent;
            }
        }

        /// <summary>
        /// Expands every collapsed ancestor of toSelect from the root down; the item itself is
        /// never expanded.
        /// </summary>
        private void SelectTreeViewItem(ClientTreeItemViewModel toSelect)
        {
            var toExpand = new List<TreeViewItemViewModel>();

            toExpand.Add(toSelect);

            var current = toSelect.Parent;

            while (current != null)
            {
                toExpand.Add(current);
                current = current.Parent;
            }

            // The list is built from the item upward, so reversing it puts it in root-first order.
            toExpand.Reverse();

            TreeViewItemViewModel toExpandItem = null;

            foreach (var item in toExpand)
            {
                if (item.Expanded || item == toSelect)
                {
                    continue;
                }

                // The first collapsed node is used directly; each later one is looked up in the
                // previous expanded node's Children. For example, with collapsed root R and
                // collapsed group G holding C, the order is [R, G, C]: R is expanded, G is found
                // in R.Children and expanded, and C is skipped. First throws if the node is not a
                // child.
                toExpandItem = toExpandItem == null ? item : toExpandItem.Children.First(c => c == item);
                toExpandItem.Expanded = true;
            }
        }

        private void Import(byte[] bytes, Action<bool> onSuccess, Action<Exception> onError = null, bool isXml = false)
        {
            _service.BeginExec(
                s => s.BeginImport,
                s => s.EndImport,
                new ImportParam(bytes, isXml),
                onSuccess,
                onError);
        }

        private void ExportSelectedDefinition()
        {
            var item =
                BackupJobDefinitionsForBackupJobList.SelectedItem.ToObject<BackupJobDefinitionItemViewModel>();

            // Nothing is exported when the selection does not convert to a definition item.
            if (item == null)
            {
                return;
            }

            // The default file name comes from the item name. The export is requested as XML with
            // an empty path, and the returned bytes are written to the chosen file.
            _dialogs.Save(ResHelper<Res>.Get("SaveFileDialog.FileFilterXml"), ".xml", $"{item.Name}.xml",
                fileName => Export(item.IDParam.ID, result => File.WriteAllBytes(fileName, result), string.Empty, true));
        }

        private void Export(int id, Action<byte[]> onSuccess, string path = "", bool isXml = false)
        {
            _service.BeginExec(
                s => s.BeginExport,
                s => s.EndExport,
                new ExportParam
                {
                    ID = id,
                    Path = path,
                    IsXml = isXml
                },
                onSuccess);
        }

        private void Rename(ClientTreeItemViewModel vm, string name, Action onSuccess)
        {
            // The Init and OnInit follow-up is queued before busy is published and before the
            // request starts.
            _actions.Push(() => Init(this, true), () => OnInit(this));
            _messenger.Publish(new GlobalBusyEvent(true));

            _service.BeginExec(
                s => s.BeginRenameGroup,
                s => s.EndRenameGroup,
                new ItemPair<IDParam, string>(vm.IDParam, name),
                () =>
                {
                    // The local name changes only after the service confirms the rename, and
                    // before EndInitJob and onSuccess run.
                    vm.Name = name;
                    EndInitJob(vm.ID, vm.Parent);
                    onSuccess?.Invoke();
                });
        }

        private void SyncAd(ClientTreeItemViewModel vm, Action<byte[]> onSuccess)
        {
            // Busy is set here and cleared only in the success callback.
            _messenger.Publish(new GlobalBusyEvent(true));

            _service.BeginExec(
                s => s.BeginSyncAd,
                s => s.EndSyncAd,
                new SyncAdParam(Login.Server, Login.Token, vm.IDParam.ID, vm.DisplayName, vm.Name, string.Empty),
                () =>
                {
                    _messenger.Publish(new GlobalBusyEvent(false));
                    _messenger.Publish(new InitialiseConfigurationTreeEvent());
                    // The callback gets null instead of data.
                    onSuccess?.Invoke(null);
                });
        }

        private void UnbindNetgroupActiveDirectory(int id, Action onSuccess)
        {
            _service.BeginExec(
                s => s.BeginUnbindNetgroupActiveDirectory,
                s => s.EndUnbindNetgroupActiveDirectory,
                new IDParam { ID = id },
                () =>
                {
                    // Busy is cleared on success, though this method never sets it.
                    _messenger.Publish(new GlobalBusyEvent(false));
                    onSuccess?.Invoke();
                });
        }
    }
}
