/*
 * Resolves the client tree's current selection into the flat item lists that are published to the
 * rest of the admin UI, and rebuilds tree nodes while a client search filter is active.
 * PublishSelectEvent builds a ClientTreeSelectEventParam through GetClientTreeSelectEventParam,
 * which expands the selected node with GetSelectedClientTreeItems and GetChildrenFlattened. All
 * lookups read the shared _cachedItems list and the optional _searchClientFilter, so results
 * depend on the cache being loaded. SearchChildren and FillChildrenRecursively rebuild node
 * Children from that same cache, and SearchChildren prunes containers that hold no matches.
 */
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Controls.TriggerActions;
using Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Events;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Extensions;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Netgroups;
using NetgroupType = Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabNetgroup.NetgroupType;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Default.ViewModels {
    public sealed partial class ClientsTreeViewModel : ViewModel, IClientsTreeViewModel {
        private ClientTreeSelectEventParam GetClientTreeSelectEventParam() {
            // The selected node may not appear in its own expansion, for example a filtered-out
            // leaf or an ID of zero or less. In that case its cached copy is appended so the event
            // still carries it.
            var selItems = GetSelectedClientTreeItems(_selectedItem);
            if (selItems.All(c => c.IDParam != _selectedItem.IDParam)
             && _cachedItems.Any(c => c.IDParam == _selectedItem.IDParam)) {
                selItems.Add(_cachedItems.Single(c => c.IDParam == _selectedItem.IDParam));
            }
            // If expansion found nothing, the selected node's own server is used, so the set is
            // never empty. The set ignores case, so "SRV1" and "srv1" count once.
            var srvNames = selItems.Count > 0
                               ? selItems.Select(s => s.ServerName).Distinct()
                               : new[] { _selectedItem.Item.ServerName };
            return new ClientTreeSelectEventParam(
                _selectedItem.Item,
                selItems,
                GetSelectedParents(),
                GetSelectedClientSiblings(),
                new HashSet<string>(srvNames, StringComparer.OrdinalIgnoreCase),
                GetTenantRoots(),
                GetMailProtectionItems(),
                _searchClientFilter != null);
        }

        private IEnumerable<ClientTreeItem> GetMailProtectionItems() {
            return _cachedItems.Where(i => i.Type == NetgroupType.MailProtectionGroup);
        }

        private IEnumerable<ClientTreeItem> GetMigrationItems() {
            return _cachedItems.Where(i => i.Type == NetgroupType.MigrationRoot);
        }

        private IEnumerable<ClientTreeItem> GetTenantRoots() {
            return _cachedItems.Where(i => i.Type == NetgroupType.TenantRoot);
        }

        private void PublishSelectEvent() {
            // A false _sendClientTreeSelectEvent suppresses exactly one publish: the flag is reset
            // here, so the next call publishes again.
            if (_selectedItem == null || !_sendClientTreeSelectEvent) {
                _sendClientTreeSelectEvent = true;
                return;
            }
            var selectEvent = GetClientTreeSelectEventParam();
            // The module service keeps a deep clone rather than the instance handed to the
            // messenger.
            _moduleService.SelectedClientTree = selectEvent.DeepClone();
            _messenger.Publish(new ClientTreeSelectedEvent(selectEvent), true);
            if (IsMasterAdmin) {
                if (_selectedItem != null) _messenger.Publish(new StatusVersionEvent(false, _selectedItem.Item.ServerName), false);
            } else {
                // Outside master-admin mode, the status request targets the first configured
                // server, or an empty name when none is configured.
                _messenger.Publish(new StatusVersionEvent(false, _settings.ServerData.Count > 0 ? _settings.ServerData[0].Server : string.Empty), false);
            }
        }

        private List<ClientTreeItem> GetSelectedClientTreeItems(ClientTreeItemViewModel selectedItem) {
            // The mail protection root has no direct child links. Every MailProtectionGroupMember
            // is wrapped as a child of the root and expanded through the generic branch below.
            if (selectedItem.Type == NetgroupType.MailProtectionRoot) {
                return _cachedItems.Where(item => item.Type == NetgroupType.MailProtectionGroupMember)
                    .Select(item => new ClientTreeItemViewModel(selectedItem, item))
                    .SelectMany(GetSelectedClientTreeItems)
                    .ToList();
            }
            if (selectedItem.Type == NetgroupType.VirtualServerRoot) {
                return _cachedItems.Where(item => item.Type == NetgroupType.VirtualServerGroup)
                    .Select(item => new ClientTreeItemViewModel(selectedItem, item))
                    .SelectMany(GetSelectedClientTreeItems)
                    .ToList();
            }
            // A virtual server group selects each server-type item whose ServerName matches the
            // group's under EqualsI. The search filter applies when one is set.
            if (selectedItem.Type == NetgroupType.VirtualServerGroup) {
                return _cachedItems.Where(item => item.Type.IsServer() && item.ServerName.EqualsI(selectedItem.Item.ServerName) && (_searchClientFilter?.Invoke(item) ?? true)).ToList();
            }
            var selItems = new List<ClientTreeItem>();
            var itm = selectedItem.Item;
            // A container contributes itself plus all its descendants. A leaf contributes only
            // itself, and only when its ID is positive and it passes any filter.
            if (itm.Type.CanHaveChildren()) {
                selItems.Add(itm);
                var children = GetChildrenFlattened(itm.IDParam);
                selItems.AddRange(children);
            } else if (itm.ID > 0) {
                if (_searchClientFilter?.Invoke(itm) ?? true) selItems.Add(itm);
            }
            return selItems;
        }
        
        /// <summary>
        /// Returns containers unconditionally, so empty ones are included. Agents are returned only
        /// when they pass the filter. Each level lists its direct children first, then appends each
        /// container's descendants depth-first.
        /// </summary>
        private IEnumerable<ClientTreeItem> GetChildrenFlattened(IDParam idParam) {
            var directChildren = _cachedItems
                                .Where(i => i.ParentIdParam == idParam && (i.Type.CanHaveChildren() || i.Type.IsAgent() && (_searchClientFilter?.Invoke(i) ?? true)))
                                .ToList();
            var selectedChildren = new List<ClientTreeItem>(directChildren);
            foreach (var childCan in directChildren.Where(c => c.Type.CanHaveChildren())) {
                selectedChildren.AddRange(GetChildrenFlattened(childCan.IDParam));
            }
            return selectedChildren;
        }

        /// <summary>
        /// Each listed command re-queries its CanExecute, so bound controls update after the
        /// selection changes.
        /// </summary>
        private void RefreshCommands() {
            DeleteCommand.RaiseCanExecuteChanged();
            NewGroupCommand.RaiseCanExecuteChanged();
            ActivateCommand.RaiseCanExecuteChanged();
            ClientInstallStatusCommand.RaiseCanExecuteChanged();
            EditGroupCommand.RaiseCanExecuteChanged();
            RenameGroupCommand.RaiseCanExecuteChanged();
            AssignSubnetServerToGroupCommand.RaiseCanExecuteChanged();
            AssignAdToGroupCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// This is the load-on-demand handler for a tree node. Before the cache has any items, the
        /// node's flags are reset so it stops showing progress and can request loading again later.
        /// </summary>
        private void OnLoad(object obj) {
            var treeItem = (obj as MapEventArgs)?.RadTreeViewItemItem as ClientTreeItemViewModel;
            if (treeItem == null) return;
            if (_cachedItems.Any()) Load(treeItem, null);
            else {
                treeItem.IsLoadingOnDemand = false;
                treeItem.IsLoadOnDemandEnabled = true;
            }
        }

        /// <summary>
        /// sourceItems keeps matching items and every container. Containers still have to prove
        /// they hold matches further down.
        /// </summary>
        private IEnumerable<ClientTreeItemViewModel> SearchChildren(ClientTreeItemViewModel parent) {
            var sourceItems = GetChildren(parent)
                              .Where(item => _searchClientFilter == null || _searchClientFilter(item) || item.Type.CanHaveChildren())
                              .ToList();
            parent.Children.Clear();
            // When no filter is set or the parent itself matches, its whole subtree is shown
            // unfiltered.
            if (_searchClientFilter == null || _searchClientFilter(parent.Item)) {
                FillChildrenRecursively(parent);
                return parent.Children.Cast<ClientTreeItemViewModel>();
            }
            foreach (var newItem in sourceItems.Where(item => item.Type.CanHaveChildren())) {
                var node = new ClientTreeItemViewModel(parent, newItem);
                if (_searchClientFilter == null || _searchClientFilter(newItem)) {
                    parent.Children.Add(node);
                    FillChildrenRecursively(node);
                } else if (SearchChildren(node).ToList().Count > 0) {
                    parent.Children.Add(node);
                }
            }
            // Leaves are appended after containers. They passed the filter when sourceItems was
            // built, and load on demand is disabled because they have no children.
            parent.Children.AddRange(sourceItems
                .Where(item => !item.Type.CanHaveChildren())
                .Select(item => new ClientTreeItemViewModel(parent, item) {
                    IsLoadOnDemandEnabled = false
                }));
            return parent.Children.Cast<ClientTreeItemViewModel>();
        }
        
        /// <summary>
        /// Builds the full subtree from the cache, skipping server-type items. Each level's nodes
        /// are sorted through GetSortedNodes before replacing the existing Children.
        /// </summary>
        private void FillChildrenRecursively(ClientTreeItemViewModel groupModel) {
            var addNodes = new List<ClientTreeItemViewModel>();
            addNodes.AddRange(_cachedItems
                              .Where(i => i.ParentIdParam == groupModel.IDParam && !i.Type.IsServer())
                              .Select(item => new ClientTreeItemViewModel(groupModel, item)));
            var nodes = GetSortedNodes(addNodes);
            groupModel.Children.ReplaceRange(nodes);
            foreach (var c in addNodes.Where(c => c.Item.Type.CanHaveChildren())) {
                FillChildrenRecursively(c);
            }
        }
    }
}
