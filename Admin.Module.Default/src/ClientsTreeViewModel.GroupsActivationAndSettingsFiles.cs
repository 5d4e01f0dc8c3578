/*
 * Command handlers for the clients tree: creating a group under the selected node, activating
 * clients by name into a group or tenant, managing install packages, importing and exporting
 * settings files, and showing install status. Each handler opens a dialog through _uiVisualizer,
 * then makes Begin/End server calls through _adminService.InvokeAsync and handles the result in a
 * callback. The handlers share the selected node (_selectedItem), the flat cache of tree items
 * (_cachedItems) and busy state, set either through IsBusy or through GlobalBusyEvent messages.
 * Activation runs as an iterator of tasks whose later steps read locals filled in by earlier ones,
 * such as the dialog text and the created stubs.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Dalnolio.AntiVirus.Business.Admin.Controls.Converters;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Netgroups;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Events;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Extensions;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services.UIVisualizerService;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Module.Default.Resources;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabNetgroup;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Default.ViewModels
{
    public sealed partial class ClientsTreeViewModel : ViewModel, IClientsTreeViewModel
    {
        #region Event Handlers

        /// <summary>
        /// Opens the new-group dialog. The Click handler returns false when the input is invalid,
        /// no node is selected or the name clashes, and true otherwise.
        /// </summary>
        public void OnNewGroup(object obj)
        {
            _uiVisualizer.ShowDialogModel<INewGroupDialogViewModel>(this, new DialogOptions
            {
                Title = ResHelper<Res>.Get("NewGroupDialog.Title"),
                Buttons = new[] {DialogButton.OK, DialogButton.Cancel},
                Click = (o, b) =>
                {
                    // Any button other than a commit button returns true at once and adds nothing.
                    if (!b.IsCommit()) return true;
                    var dialog = o as NewGroupDialogViewModel;
                    if (dialog == null || !dialog.IsValid() || _selectedItem?.Item == null) return false;
                    var item = new ClientTreeItem
                    {
                        Name = dialog.GroupName,
                        ParentID = _selectedItem.Item.ID,
                        Type = NetgroupType.GROUP,
                        ServerName = _selectedItem.Item.ServerName
                    };
                    // Only sibling groups are checked, compared with EqualsI, so a client with the
                    // same name under this node does not block the new group.
                    if (_selectedItem.Children.Cast<ClientTreeItemViewModel>()
                        .Any(c => c.Item.Type.IsGroup() && c.Name.EqualsI(item.Name)))
                    {
                        _uiVisualizer.ShowError(ResHelper<Res>.Get("ClientsTree.ItemExists"));
                        return false;
                    }
                    IsBusy = true;
                    // IsBusy is set before the call and cleared first thing in the callback. The
                    // parent is sent as the selected node's IDParam, and AssignParentSettings is
                    // taken from the dialog.
                    _adminService.InvokeAsync<AddGroupParam, int>(s => s.BeginAddGroup,
                        s => s.EndAddGroup, new AddGroupParam
                        {
                            Name = item.Name,
                            ParentID = _selectedItem.Item.IDParam,
                            AssignParentSettings = dialog.AssignParentSettings
                        }, id =>
                        {
                            IsBusy = false;
                            // A positive id means the server created the group. The children are
                            // cleared and load-on-demand is re-enabled before OnRefresh, so the
                            // node's old child list is not kept. Zero or a negative id only shows
                            // a warning.
                            if (id > 0)
                            {
                                item.ID = id;
                                _cachedItems.Add(item);
                                _selectedItem.Children.Clear();
                                _selectedItem.IsLoadOnDemandEnabled = true;
                                OnRefresh(null);
                            }
                            else _uiVisualizer.ShowWarning(ResHelper<Res>.Get("ClientsTree.CouldNotAddGroup"));
                        });
                    // Returns true as soon as the call has started, before the server answers.
                    return true;
                }
            });
        }

        /// <summary>
        /// The selected node is captured at the start, so every later step adds stubs to that node
        /// even if the selection changes while a step is pending.
        /// </summary>
        private IEnumerable<Task> ActivateClientsTask(long? tenantId)
        {
            var currentItem = _selectedItem;
            var text = string.Empty;
            var name = ClientTreeItemToDisplayNameConverter.Convert(currentItem.Item);
            yield return
                _uiVisualizer.ShowDialogModel<IActivateClientsDialogViewModel>(this, new DialogOptions
                {
                    Buttons = new[] {DialogButton.OK, DialogButton.Cancel},
                    Title =
                        string.Format(CultureInfo.CurrentCulture, ResHelper<Res>.Get("ClientsTree.ActivateInGroup"),
                            name),
                    Click = (o, button) =>
                    {
                        // Cancel, or a dialog that is not IActivateClientsDialogViewModel, leaves
                        // the text empty or null, and the check below ends the sequence.
                        text = button == DialogButton.Cancel
                            ? string.Empty
                            : (o as IActivateClientsDialogViewModel)?.Text;
                        return true;
                    }
                });
            if (string.IsNullOrWhiteSpace(text))
                yield break;
            yield return _uiSync.Execute(() => IsBusy = true);
            var existingNames = new List<string>();
            var newClientNames = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            // Names may be separated by line breaks, spaces, commas or semicolons. For "pc1,
            // pc2;PC1" the tokens are pc1, pc2 and PC1. The set ignores case, so only pc1 and pc2
            // are kept. Trim still removes tabs and other whitespace that is not in the separator
            // list.
            var names = text.Split(new[] {'\r', '\n', ' ', ',', ';'}, StringSplitOptions.RemoveEmptyEntries);
            foreach (var clientName in names)
            {
                var trimmed = clientName.Trim();
                if (string.IsNullOrEmpty(trimmed)) continue;
                // Names that already belong to an active agent go to the list shown to the user. A
                // name that repeats in the input is listed once for each repeat.
                if (IsClientWithSameNameInSubTree(trimmed))
                    existingNames.Add(trimmed);
                else
                    newClientNames.Add(trimmed);
            }
            var newItems = new List<ClientTreeItem>();
            // The server is called only when at least one new name remains. Otherwise newItems
            // stays empty and only the existing-name message is shown.
            if (newClientNames.Count > 0)
            {
                var parentId = currentItem.Item.IDParam;
                yield return
                    _adminService.InvokeAsync<CollectionItemPair<string, IDParam>, List<ItemPair<string, int>>>(
                        s => s.BeginActivateClients,
                        s => s.EndActivateClients,
                        new CollectionItemPair<string, IDParam>(newClientNames, parentId),
                        result =>
                        {
                            // A null result adds no stubs. Each returned pair gives the client
                            // name (Key) and the new ID (Value), and becomes a STUB_CLIENT under
                            // the captured parent with the tenant passed in.
                            if (result == null) return;
                            var addItems = result.Select(r => new ClientTreeItem
                            {
                                ID = r.Value,
                                Name = r.Key,
                                ParentID = parentId.ID,
                                ServerName = parentId.ServerName,
                                Type = NetgroupType.STUB_CLIENT,
                                TenantId = tenantId
                            });
                            newItems.AddRange(addItems);
                        });
            }
            yield return _uiSync.Execute(() =>
            {
                // One existing name shows the single-item message without the name. Two or more
                // show the plural message followed by the names joined with ", ".
                if (existingNames.Count == 1)
                    _uiVisualizer.ShowInformation(ResHelper<Res>.Get("ClientsTree.ItemExists"));
                else if (existingNames.Count > 1)
                    _uiVisualizer.ShowInformation(ResHelper<Res>.Get("ClientsTree.ItemsExist") + " " +
                                                  existingNames.Join(", "));
                _cachedItems.AddRange(newItems);
                // New stubs are added to the cache and merged into the node's children. The list
                // is then reordered: descending on IsGroup puts groups before clients, and each
                // part is sorted by name.
                currentItem.Children.ReplaceRange(
                    currentItem.Children.Union(newItems.Select(item =>
                        new ClientTreeItemViewModel(currentItem, item) {IsLoadOnDemandEnabled = false}))
                        .Cast<ClientTreeItemViewModel>()
                        .OrderByDescending(i => i.Type.IsGroup())
                        .ThenBy(item => item.Name)
                        .ToList());
                PublishSelectEvent();
            });
        }

        /// <summary>
        /// A name counts as taken only when a cached item has a positive ID and is an agent type
        /// other than INACTIVE_CLIENT, with the same tenant and server as the selected node. For
        /// example, an inactive client named pc1 does not match, so pc1 is sent for activation
        /// again.
        /// </summary>
        private bool IsClientWithSameNameInSubTree(string clientName)
        {
            return _cachedItems.Any(c => c.Name.EqualsI(clientName) && c.ID > 0 &&
                                         c.TenantId == _selectedItem.Item.TenantId && c.Type.IsAgent() &&
                                         c.Type != NetgroupType.INACTIVE_CLIENT &&
                                         c.ServerName.EqualsI(_selectedItem.Item.ServerName));
        }

        /// <summary>
        /// The dialog is initialised only with the cached ROOT items.
        /// </summary>
        private void OnManageInstallationPackages(object obj)
        {
            _uiVisualizer.ShowDialogModel<IManageInstallPackagesDialogViewModel>(this, new DialogOptions
            {
                Buttons = new[] {DialogButton.OK},
                Title = ResHelper<Res>.Get("ClientsTree.ManageInstallPackages"),
                Init = o => (o as IManageInstallPackagesDialogViewModel)?.Init(
                    _cachedItems.Where(item => item.Type == NetgroupType.ROOT)),
                AllowResize = false
            });
        }

        /// <summary>
        /// On a commit button, starts the import for the selected node using the import type and
        /// recursion flag chosen in the dialog.
        /// </summary>
        private void OnImportSettings(object obj)
        {
            _uiVisualizer.ShowDialogModel<Controls.ViewModels.IImportDialogViewModel>(this, new DialogOptions
            {
                Title = ResHelper<Res>.Get("ClientsTree.ImportSettingsTitle"),
                Click = (o, b) =>
                {
                    var dialog = o as Controls.ViewModels.ImportDialogViewModel;
                    if (!b.IsCommit()) return true;
                    Import(_selectedItem.ID, _selectedItem.Item.ServerName, dialog.ImportType,
                        dialog.ApplyRecursive);
                    return true;
                }
            });
        }

        /// <summary>
        /// Asks for a .dbdat file and reads it whole into memory. Then it sends the file to the
        /// server for the node given by id and serverName.
        /// </summary>
        private void Import(int id, string serverName, ImportType importType, bool applyRecursive)
        {
            _uiVisualizer.ShowOpenFileDialog(this, new FileDialogOptions
            {
                Title = ResHelper<Controls.Resources.Res>.Get("Common.Import"),
                DefaultExt = ".dbdat",
                Filter = ResHelper<Controls.Resources.Res>.Get("Common.dbdat") + "(.dbdat)|*.dbdat"
            }, (file, error) =>
            {
                byte[] content = null;
                try
                {
                    if (file != null)
                        using (var stream = file.OpenRead())
                        {
                            content = new byte[stream.Length];
                            stream.Read(content, 0, content.Length);
                        }
                }
                catch (Exception ex)
                {
                    // A read failure is stored in the same error variable as an error from the
                    // file dialog, so both are shown the same way below.
                    error = ex.Message;
                }
                if (!string.IsNullOrEmpty(error))
                {
                    _uiVisualizer.ShowError(error);
                    return;
                }
                // When no file was chosen and there is no error, content stays null and nothing is
                // sent.
                if (content != null)
                {
                    // GlobalBusyEvent(true) is paired with GlobalBusyEvent(false) in the callback,
                    // which is published before any error is shown.
                    _messenger.Publish(new GlobalBusyEvent(true));
                    _adminService.InvokeAsync<ImportParam, bool>(
                        s => s.BeginImport, s => s.EndImport,
                        new ImportParam
                        {
                            ImportType = importType,
                            File = content,
                            ServerName = serverName,
                            NetgroupId = id,
                            ApplyRecursive = applyRecursive
                        }, b =>
                        {
                            _messenger.Publish(new GlobalBusyEvent(false));
                            if (!b)
                                _uiVisualizer.ShowError(ResHelper<Controls.Resources.Res>.Get("Common.ImportError"));
                            // The select event is published whether or not the import succeeded.
                            PublishSelectEvent();
                        });
                }
            });
        }

        /// <summary>
        /// Asks for a save location, then exports all settings of the selected node and writes the
        /// returned bytes to the chosen stream.
        /// </summary>
        private void OnExportSettings(object obj)
        {
            _uiVisualizer.ShowSaveFileDialog(this, new FileDialogOptions
            {
                Title = ResHelper<Res>.Get("ClientsTree.ExportSettingsTitle"),
                DefaultExt = ".dbdat",
                Filter = ResHelper<Controls.Resources.Res>.Get("Common.dbdat") + "(.dbdat)|*.dbdat"
            }, (stream, name, error) =>
            {
                if (!string.IsNullOrEmpty(error))
                {
                    _uiVisualizer.ShowError(error);
                    return;
                }

                if (stream != null)
                {
                    _messenger.Publish(new GlobalBusyEvent(true));
                    _adminService.InvokeAsync<ExportParam, byte[]>(
                        s => s.BeginExport, s => s.EndExport,
                        new ExportParam
                        {
                            ExportType = ExportType.All,
                            NetgroupID = _selectedItem.Item.IDParam
                        }, data =>
                        {
                            try
                            {
                                // The stream is disposed in the callback after the server answers.
                                // A null or empty result leaves the file empty, and write failures
                                // are shown as errors.
                                using (stream)
                                {
                                    if (data != null && data.Length != 0)
                                        stream.Write(data, 0, data.Length);
                                }
                            }
                            catch (Exception ex)
                            {
                                error = ex.Message;
                            }
                            if (!string.IsNullOrEmpty(error))
                                _uiVisualizer.ShowError(error);
                            // The busy state is cleared last, after any error message.
                            _messenger.Publish(new GlobalBusyEvent(false));
                        });
                }
            });
        }

        /// <summary>
        /// The target is the ClientTreeItem passed in or, when obj is null, the selected item. Only
        /// GROUP and TENANT nodes can be activated.
        /// </summary>
        private void OnActivate(object obj)
        {
            var currentItem = obj != null ? obj as ClientTreeItem : _selectedItem?.Item;
            if (currentItem == null || currentItem.Type != NetgroupType.GROUP &&
                currentItem.Type != NetgroupType.TENANT) return;
            // The activation sequence creates and shows the stubs under the selected node, so it
            // runs only when that node is the requested group.
            if (_selectedItem?.Item == null || _selectedItem.Item.ID != currentItem.ID ||
                !string.Equals(_selectedItem.Item.ServerName, currentItem.ServerName,
                    StringComparison.OrdinalIgnoreCase)) return;
            // IsBusy is cleared by the completion callback once the whole activation sequence has
            // ended. The target's TenantId is passed on so the new stubs carry it.
            IsBusy = true;
            _adminService.InvokeAsync(ActivateClientsTask(currentItem.TenantId), () => { IsBusy = false; });
        }

        /// <summary>
        /// Status is fetched by an InstallHelper resolved from CompositionResolver at each call,
        /// and the completion callback does nothing.
        /// </summary>
        private void OnClientInstallStatus(object obj)
        {
            var installHelper = CompositionResolver.Instance.Resolve<InstallHelper>();
            _adminService.InvokeAsync(installHelper.GetInstallStatusTask(this), () => { });
        }

        #endregion
    }
}
