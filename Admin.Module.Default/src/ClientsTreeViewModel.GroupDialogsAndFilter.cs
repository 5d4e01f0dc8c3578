/*
 * Command handlers for the clients tree that open dialogs for group tasks (subnet server, members,
 * renaming, Active Directory binding, activation settings, computer search) and run the text
 * search filter. Each dialog handler feeds `_selectedItem` or `_cachedItems` into the dialog
 * through its Load or Init callback and acts on the pressed button in the Click callback, often
 * calling `OnRefresh` afterwards to reload the tree. Search text goes from `OnSearchClient` to
 * `RefreshFilter`, which stores a predicate in `_searchClientFilter`, and `ApplyFilter` then walks
 * the root items and chooses the selection. Renaming, AD sync and unbinding go to the server
 * through `_adminService.InvokeAsync` with Begin/End method pairs.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Module.Default.ViewModels
{
    using MapEventArgs = Dalnolio.AntiVirus.Business.Admin.Controls.TriggerActions.MapEventArgs;
    using Res = Dalnolio.AntiVirus.Business.Admin.Module.Default.Resources.Res;
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Windows;
    using Dalnolio.AntiVirus.Business.Admin.Controls.Converters;
    using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
    using Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels;
    using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
    using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
    using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Netgroups;
    using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Extensions;
    using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
    using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services.UIVisualizerService;
    using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
    using Dalnolio.AntiVirus.Business.Admin.Module.Default.ViewModels;
    using Dalnolio.AntiVirus.Business.Admin.Module.Default.Views;
    using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;
    using Telerik.Windows.Controls;
    using System.ComponentModel.Composition;

    public sealed partial class ClientsTreeViewModel : ViewModel, IClientsTreeViewModel
    {
        #region Commands

        private void OnAssignSubnetServerToGroup(object obj)
        {
            this._uiVisualizer.ShowDialogModel<IAssignSubnetServerDialogViewModel>(
                this,
                new DialogOptions
                {
                    Title = ResHelper<Controls.Resources.Res>.Get("AssignSubnetServerDialog.Title"),
                    Load = o =>
                    {
                        // Collects the `IDParam` of every selected tree item, but only the first
                        // ID reaches the dialog's `UpdateView`.
                        var param = new IDsParam(
                            GetSelectedClientTreeItems(this._selectedItem).Select(item => item.IDParam));
                        (o as IAssignSubnetServerDialogViewModel)?.UpdateView(new IDsParam(param).First());
                    },

                    Click = (o, b) =>
                    {
                        var dialogViewModel = o as IAssignSubnetServerDialogViewModel;
                        // Buttons that are not a commit return true without saving. On commit, the
                        // result of the dialog's `Save` is returned instead.
                        if (!b.IsCommit())
                        {
                            return true;
                        }

                        return dialogViewModel.Save(null);
                    }
                });
        }

        private void OnEditGroup(object obj)
        {
            // The group's `IDParam` supplies the server name that limits the candidate agents
            // below.
            var groupId = this._selectedItem.Item.IDParam;
    
            // Current members are the selected items that are agents but not RSS agents.
            IEnumerable<ClientTreeItem> groupItems = GetSelectedClientTreeItems(this._selectedItem).Where(item => item.Type.IsAgent() && !item.Type.IsRssAgent());
        
            // This query is lazy and runs only when Init enumerates it. For an RSS group it keeps
            // only light agents, and for any other group only non-light agents, so the two kinds
            // never mix.
            var filteredCache = this._cachedItems.Where(
                item => this._selectedItem.Item.Type.IsRssGroup() && item.Type.IsLightAgent()
                        || !this._selectedItem.Item.Type.IsRssGroup() && !item.Type.IsLightAgent());

            // Candidates must share the group's server and tenant, be agents but not RSS agents,
            // have a type compatible with the group, and not be bound to Active Directory.
            // `Except` removes the current members from them. The last argument is true only for
            // groups that are not RSS groups.
            this._uiVisualizer.ShowDialogModel<IEditGroupDialogViewModel>(this, new DialogOptions
            {
                Init = o =>
                {
                    (o as Dalnolio.AntiVirus.Business.Admin.Module.Default.ViewModels.EditGroupDialogViewModel)?.UpdateView(this._selectedItem.Item.Name,
                        groupItems,
                        filteredCache.Where(
                            item => item.ServerName == groupId.ServerName
                                    && item.TenantId == this._selectedItem.Item.TenantId
                                    && item.Type.IsAgent() && !item.Type.IsRssAgent()
                                    && this._selectedItem.Type.IsCompatibleType(item.Type)
                                    && !item.IsInActiveDirectory
                        ).Except(groupItems),
                        !this._selectedItem.Item.Type.IsRssGroup());
                },
                Title = ResHelper<Res>.Get("EditGroupDialog.Title"),
                Click = (o, btn) =>
                {
                    // Non-commit buttons return true without saving. A commit passes `OnRefresh`
                    // to `Save` as its callback, so the tree reloads through that callback.
                    if (!btn.IsCommit())
                    {
                        return true;
                    }

                    (o as EditGroupDialogViewModel)?.Save(this.SelectedItem, () => { OnRefresh(null); });

                    return true;
                }
            });
        }

        private void OnRenameGroup(object obj)
        {
            // The item is captured before the input dialog opens. The name check and the rename
            // therefore use this item even if the selection changes later.
            var item = this._selectedItem.Item;
            this._uiVisualizer.ShowInputDialog(
                this,
                ResHelper<Res>.Get("ClientsTree.RenameGroupTitle"),
                ResHelper<Res>.Get("ClientsTree.RenameGroupInfo"),
                item.Name,
                r =>
                {
                    // Rejects the new name `r` if another group with the same parent on the same
                    // server already has a name matching `r` by `EqualsI`. The item's own ID is
                    // excluded, so re-entering its current name does not count as a duplicate.
                    if (this._cachedItems.Any(
                        c => c.ParentID == item.ParentID
                             && c.ID != item.ID
                             && c.ServerName == item.ServerName
                             && c.Type.IsGroup()
                             && c.Name.EqualsI(r)))
                    {
                        this._uiVisualizer.ShowError(
                            ResHelper<Res>.Get("ClientsTree.ItemExists"), null, null);
                        // On a duplicate the error is shown and no server call is made.
                        return;
                    }

                    // Sends the item's ID and the new name as one pair. The local node name
                    // changes only in the completion callback, so the tree shows the new name only
                    // after this call runs that callback.
                    this._adminService.InvokeAsync(
                        p => p.BeginRenameGroup,
                        p => p.EndRenameGroup,
                        new ItemPair<IDParam, string>(item.IDParam, r),
                        () => { this._selectedItem.Name = r; });
                },
                null);
        }

        private void OnSearchClient(object obj)
        {
            // Anything other than a `MapEventArgs` is ignored.
            if (!(obj is MapEventArgs e))
            {
                return;
            }

            var args = e.EventArgs as RoutedPropertyChangedEventArgs<string>;

            // A non-empty search first clears the selected path, so the selection can be set from
            // the matches. Empty text only clears the filter.
            if (!string.IsNullOrEmpty(args.NewValue))
            {
                this.ResetSelectedPath();
            }
            this.RefreshFilter(args.NewValue);
        }

        private void RefreshFilter(string searchString)
        {
            if (string.IsNullOrEmpty(searchString))
            {
                // Filter must first be reset to nothing. Because only this way the tree
                // can be (re)storted correctly.
                this._searchClientFilter = null;
                foreach (var item in this.Items)
                {
                    // With the filter cleared, load-on-demand is turned back on only for tenant
                    // nodes, and only in super user mode. All other root items get false.
                    item.IsLoadOnDemandEnabled = item.Type == TabNetgroup.NetgroupType.Tenant && this.IsSuperUserMode;
                }
            }
            else
            {
                // Matches any item that is not a default group and whose displayed name contains
                // the search text, ignoring case. For example, "lab" matches "Lab-PC01". The
                // predicate captures `searchString`, so it stays fixed until the next call.
                this._searchClientFilter = item => !item.Type.IsDefaultGroup()
                                                   && ClientTreeItemToDisplayNameConverter
                                                       .Convert(item)
                                                       .Contains(
                                                           searchString, StringComparison.OrdinalIgnoreCase);
            }

            this.ApplyFilter();
        }

        private void ApplyFilter()
        {
            // Every root item is searched first, so the children reflect the current filter before
            // any selection is made.
            foreach (var item in this.Items)
            {
                this.SearchChildren(item);
            }

            // An empty tree leaves nothing to select or expand.
            if (!this.Items.Any())
            {
                return;
            }
            // While a filter is active, a selection is set and the whole tree is expanded so the
            // matches are visible. Without a filter, the initial item is selected again.
            if (this._searchClientFilter != null)
            {
                this.SetSelectedItem();
                this.View.ExpandAll();
            }
            else
            {
                this.SelectInitialTreeItem();
            }
        }

        private void OnAssignADToGroup(object obj)
        {
            this._uiVisualizer.ShowDialogModel<ISelectAdDialogViewModel>(
                this,
                new DialogOptions
                {
                    Buttons = new[] { DialogButton.Ok, DialogButton.Cancel },

                    Title = string.Format(
                        CultureInfo.CurrentCulture,
                        ResHelper<Res>.Get("SelectAdDialog.SelectAdDialogTitle"), this._selectedItem.Item.Name),

                    Init = o => (o as SelectAdDialogViewModel)?.Init(this._selectedItem),

                    Click = (o, b) =>
                    {
                        // If the dialog's view model has an unexpected type, the callback returns
                        // false and does nothing else.
                        if (!(o is ISelectAdDialogViewModel dialogViewModel))
                        {
                            return false;
                        }

                        if (b == DialogButton.Ok)
                        {
                            dialogViewModel.OnOk();
                            // After OK, raising a change on "Item" makes bindings on the selected
                            // node read the item again.
                            this._selectedItem.NotifyPropertyChanged("Item");
                        }

                        if (b == DialogButton.Cancel)
                        {
                            dialogViewModel.OnCancel();
                        }
                        // The refresh runs for every button, Cancel included.
                        this.OnRefresh(null);
                        return true;
                    }
                });
        }

        private void OnClientActivationSettings(object obj)
        {
            this._uiVisualizer.ShowDialogModel<IClientActivationSettingsDialogViewModel>(
                this,
                new DialogOptions
                {
                    AllowResize = true,
                    Title = ResHelper<Res>.Get("ClientActivationSettingsDialog.Title"),
                    Init = o => (o as ClientActivationSettingsDialogViewModel)?.Init(),
                    Click = (o, b) =>
                    {
                        var vm = o as ClientActivationSettingsDialogViewModel;
                        // Only a commit saves. Through `vm?.Save()`, a view model of another type
                        // saves nothing, and the callback still returns true.
                        if (!b.IsCommit())
                        {
                            return true;
                        }

                        vm?.Save();
                        return true;
                    }
                });
        }

        private void OnSearchComputers(object obj)
        {
            this._uiVisualizer.ShowDialogModel<ISearchComputerDialogViewModel>(
                this,
                new DialogOptions
                {
                    AllowResize = true,
                    Title = ResHelper<Res>.Get("SearchComputerDialog.Ttitle"),
                    Buttons = null,
                    Init = o => (o as SearchComputerDialogViewModel)?.Init(),
                    // The dialog has no buttons; closing it reaches this callback, which reloads
                    // the tree when the search changed clients.
                    Click = UiVisualizer_ClosingCallback
                });
        }

        private void OnUpdateAD(object obj)
        {
            // The sync request names the selected group by server name and netgroup ID.
            var param = new SyncAdParam { ServerName = this._selectedItem.Item.ServerName, NetgroupId = this._selectedItem.Item.ID };

            // No completion callback is passed, so this handler does not refresh the tree after
            // the sync.
            this._adminService.InvokeAsync(
                s => s.BeginSyncAd,
                s => s.EndSyncAd,
                param,
                null);
        }

        private void OnUnbindAD(object obj)
        {
            // Unbinds the selected group from Active Directory by its `IDParam`. The tree is
            // reloaded once the call completes.
            this._adminService.InvokeAsync(
                s => s.BeginUnbindNetgroupActiveDirectory,
                s => s.EndUnbindNetgroupActiveDirectory,
                this._selectedItem.Item.IDParam,
                () => { this.OnRefresh(null); });
        }

        #endregion
    }
}
