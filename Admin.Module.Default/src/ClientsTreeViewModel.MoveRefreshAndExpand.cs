/*
 * Handles moving clients and groups between tenants in the clients tree, refreshing the whole
 * tree, re-expanding nodes from saved paths, and deleting the selected node. Moves and deletes
 * call the admin service asynchronously with IsBusy set, and their completion callbacks either
 * patch the local tree or trigger a full refresh. Refresh saves the expanded and selected paths,
 * clears Clients and Servers, reloads the connections, and then restores the selection and
 * expansion or reapplies the search filter. The two Expand overloads walk a path one level at a
 * time, loading and expanding each node they find.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Netgroups;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services.UIVisualizerService;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Module.Default.Resources;
using Dalnolio.AntiVirus.Business.Admin.Module.Default.Views;
using Newtonsoft.Json;
using Telerik.Windows.Controls;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabNetgroup;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Default.ViewModels
{
    /// <summary>
    /// ViewModel of Clients Tree View
    /// </summary>
    public sealed partial class ClientsTreeViewModel : ViewModel, IClientsTreeViewModel
    {
        #region Select

        /// <summary>
        /// Moves client from one Tenant to another one
        /// </summary>
        private void MoveClient(ClientTreeItemViewModel modelSource, ClientTreeItemViewModel modelTarget, bool preserveJobs, bool preserveExclusions)
        {
            // IsBusy is set before the service call and reset at the start of the completion
            // callback.
            IsBusy = true;
            _adminService.InvokeAsync(s => s.BeginMoveClient, s => s.EndMoveClient, new MoveClientParam
            {
                PreserveClientJobs = preserveJobs,
                PreserveClientExclusions = preserveExclusions,
                TargetNetgroupID = modelTarget.Item.IDParam,
                NetgroupIDs = new IDsParamElem(modelSource.Item.ServerName, new[] { modelSource.Item.ID })
            }, () =>
            {
                IsBusy = false;
                // The client is detached from its old parent's children before its ParentID is
                // pointed at the target.
                modelSource.Parent.Children.Remove(modelSource);
                modelSource.Item.ParentID = modelTarget.Item.ID;
                // When the target loads on demand, its children are reloaded instead, and the
                // moved model is neither added to it nor reparented here.
                if (modelTarget.IsLoadOnDemandEnabled)
                {
                    Load(modelTarget);
                }
                // update client model in the local tree
                else
                {
                    modelTarget.Children.Add(modelSource);
                    // With two or more children, they are resorted with groups first (descending
                    // order puts true before false) and then by name; for example, client "b",
                    // group "z", client "a" become group "z", client "a", client "b".
                    if (modelTarget.Children.Count > 1)
                    {
                        var list = new List<TreeViewItemViewModel>();
                        list.AddRange(modelTarget.Children.Cast<ClientTreeItemViewModel>()
                            .OrderByDescending(i => i.Type.IsGroup())
                            .ThenBy(item => item.Name));
                        // The sorted list replaces the children in a single call rather than being
                        // reinserted one item at a time.
                        modelTarget.Children.ReplaceRange(list);
                    }

                    // set new parent for the moved client
                    modelSource.SetParent(modelTarget);
                }

                // update TenantId for the moved node and its descendants
                UpdateTenantId(modelSource, modelTarget.Item.TenantId);

                // The select event is published only after the tree and the tenant ids reflect the
                // move.
                PublishSelectEvent();
            });
        }

        /// <summary>
        /// Moves group from one tenant to another one
        /// </summary>
        private void MoveGroup(ClientTreeItemViewModel modelSource, ClientTreeItemViewModel modelTarget)
        {
            _uiSync.Execute(() =>
            {
                // The target's children are loaded first so that the duplicate-name check sees its
                // current content.
                Load(modelTarget, children =>
                {
                    // If the callback gets null children, the duplicate check is skipped and the
                    // move goes ahead.
                    if (children != null)
                    {
                        // Only group children are compared, by name with EqualsI; a client with
                        // the same name does not block the move.
                        bool exists = children.Cast<ClientTreeItemViewModel>().Any(c =>
                            c.Item.Type.IsGroup() && c.Name.EqualsI(modelSource.Name));

                        if (exists)
                        {
                            // On a duplicate name an error is shown and no service call is made.
                            _uiVisualizer.ShowError(ResHelper<Res>.Get("ClientsTree.ItemExists"));
                            return;
                        }
                    }

                    IsBusy = true;
                    _adminService.InvokeAsync(s => s.BeginMoveGroup, s => s.EndMoveGroup, new MoveGroupParam
                    {
                        ServerName = modelSource.Item.ServerName,
                        SourceNetgroupId = modelSource.ID,
                        TargetNetgroupId = modelTarget.ID
                    }, () =>
                    {
                        // IsBusy must be cleared before OnRefresh, which returns at once while
                        // IsBusy is true.
                        IsBusy = false;
                        // After a group move the whole tree is rebuilt instead of being patched
                        // locally.
                        OnRefresh(null);
                    });
                });
            });
        }

        /// <summary>
        /// Changes model parent and executes the task to physically move
        /// the tenant/agent object
        /// </summary>
        public void CompleteDragOperation(ClientTreeItemViewModel modelSource, ClientTreeItemViewModel modelTarget)
        {
            // The completion callback is empty, so nothing in the tree changes here once the task
            // finishes.
            _adminService.InvokeAsync(CompleteDragOperationTask(modelSource, modelTarget), () =>
            {
            });
        }

        /// <summary>
        /// Changes TenantId and all descendants recursively with this value.
        /// </summary>
        /// <param name="node">starting node</param>
        /// <param name="newTenantId">new TenantId value</param>
        private static void UpdateTenantId(ClientTreeItemViewModel node, long? newTenantId)
        {
            node.Item.TenantId = newTenantId;
            // Every descendant reached through Children gets the same tenant id as the node
            // itself.
            foreach (var model in node.Children.Descendants(c => c.Children).Cast<ClientTreeItemViewModel>())
            {
                model.Item.TenantId = newTenantId;
            }
        }

        /// <summary>
        /// Returns <c>True</c>, if node with same name already exists in target tenant.
        /// </summary>
        /// <param name="modelSource">node being moved</param>
        /// <param name="modelTarget">destination node</param>
        private bool IsNodeWithSameNameExistInTargetTenant(ClientTreeItem modelSource, ClientTreeItem modelTarget)
        {
            var destTenantId = modelTarget.TenantId;

            // clients
            if (modelSource.Type.IsAgent())
            {
                // An agent conflicts with a cached agent in the target tenant when the names match
                // with EqualsI and both or neither are distribution servers. For example, a normal
                // agent "PC1" does not conflict with a distribution server "PC1".
                return _cachedItems.Any(item =>
                    item.TenantId == destTenantId &&
                    item.Type.IsAgent() &&
                    IsAllOrNoneClientsOfType(NetgroupType.DistributionServer, modelSource, item) &&
                    item.Name.EqualsI(modelSource.Name));
            }

            // tenants
            if (!modelSource.Type.IsGroup())
                return false;

            // For a group, its own name is not checked; the method recurses into the cached items
            // whose ParentID is the group's ID, which covers nested groups and their agents. Any
            // other node type returns false.
            var itemsInSourceTenant = _cachedItems.Where(item => item.ParentID == modelSource.ID);
            return itemsInSourceTenant.Any(item => IsNodeWithSameNameExistInTargetTenant(item, modelTarget));
        }

        /// <summary>
        /// Returns <c>True</c>, if all clients have the same type
        /// </summary>
        private static bool IsAllOrNoneClientsOfType(NetgroupType type, params ClientTreeItem[] items)
        {
            // True when every item has the type or none has it; for two items this means both
            // sides fall in the same class. An empty array returns true.
            return items.All(item => item.Type == type) ||
                   items.All(item => item.Type != type);
        }

        #endregion

        #region Commands

        /// <summary>
        /// Executes Refresh command operation
        /// </summary>
        private void OnRefresh(object obj)
        {
            // Guards against re-entry while another operation or refresh is running.
            if (IsBusy)
                return;

            IsBusy = true;

            // Paths are captured before clearing, because Clear discards the node models they come
            // from.
            var expandedPaths = GetExpandedPaths();
            var selectedPath = GetSelectedPath(_selectedItem);

            Clients.Clear();
            Servers.Clear();

            _adminService.InvokeAsync(AddConnectionsTask(_settings.ServerData, false), () =>
            {
                // Selection is restored first, which also expands the nodes along the selected
                // path.
                if (!string.IsNullOrEmpty(selectedPath))
                {
                    SelectedItem = Expand(selectedPath);
                }

                // With a search filter active, load on demand is turned off for the top-level
                // items and the filter is reapplied; the saved expanded paths are not restored in
                // this branch.
                if (_searchClientFilter != null)
                {
                    foreach (var item in Items)
                        item.IsLoadOnDemandEnabled = false;

                    ApplyFilter();
                }
                else
                {
                    foreach (var path in expandedPaths)
                        Expand(path);

                    View.BringItemIntoView(SelectedItem);
                }

                // When nothing could be restored, the first top-level item is selected if one
                // exists.
                if (SelectedItem == null && Items.Any())
                    SelectedItem = Items.First();

                // IsBusy is cleared only after the selection and expansion have been restored.
                IsBusy = false;
            });
        }

        /// <summary>
        /// Set selected item to an item with same id in tree
        /// </summary>
        private void SetSelectedItem()
        {
            // Flattens the tree with Descendants so that an item can be matched by ID at any
            // depth.
            var allChildren = Items.Descendants(item => item.Children.Cast<ClientTreeItemViewModel>()).ToList();

            if (SelectedItem != null && allChildren.Any(i => i.ID == SelectedItem.ID))
            {
                SelectedItem = allChildren.First(i => i.ID == SelectedItem.ID);
                return;
            }

            // Needs at least one node, because First throws InvalidOperationException on an empty
            // sequence.
            SelectedItem = allChildren.First();
        }

        /// <summary>
        /// Selects item by path
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        private ClientTreeItemViewModel Expand(string path)
        {
            // Segments are separated by '|'. For example, a non-super-user with
            // "Root|Tenant|Group" drops "Root", matches "Tenant" among the top-level items while
            // ignoring case, and then matches "Group" among its children with case-sensitive ==.
            var items = new Queue<string>(path.Split('|'));

            // no items
            if (!Items.Any() || items.Count == 0)
                return null;

            // yo not super-user
            if (!IsSuperUserMode && items.Count <= 1)
                return null;

            // skip the first item - it's a root tenant.
            // we don't care about it. we need the 2nd level.
            if (!IsSuperUserMode)
                items.Dequeue();

            if (items.Any())
            {
                var name = items.Dequeue();

                var found = Items.FirstOrDefault(item => String.Equals(item?.Name,
                                                                       name,
                                                                       StringComparison.OrdinalIgnoreCase));

                // Each node found is loaded and expanded before its children are searched; null is
                // returned as soon as a segment has no match.
                while (found != null)
                {
                    Load(found);
                    found.IsExpanded = true;

                    if (items.Count > 0)
                    {
                        name = items.Dequeue();
                        found = found.Children.Find(item => (item as ClientTreeItemViewModel)?.Item.Name == name) as ClientTreeItemViewModel;
                    }
                    else
                        return found;
                }
            }
            return null;
        }

        /// <summary>
        /// Selects item by a path of tree items.
        /// </summary>
        /// <param name="items"></param>
        /// <returns></returns>
        private ClientTreeItemViewModel Expand(Stack<ClientTreeItem> items)
        {
            // Needs a non-empty stack, because Pop throws on an empty one. The top item is
            // searched across the whole tree by IDParam, and the later items only among the direct
            // children of the previous match.
            ClientTreeItem current = items.Pop();
            ClientTreeItemViewModel found = Items.Descendants(item => item.Children.Cast<ClientTreeItemViewModel>())
                                                 .Find(item => item.Item.IDParam == current.IDParam);

            while (found != null)
            {
                Load(found);
                found.IsExpanded = true;

                if (items.Count > 0)
                {
                    current = items.Pop();
                    found = found.Children.Cast<ClientTreeItemViewModel>().Find(item => item.Item.IDParam == current.IDParam);
                }
                else
                    return found;
            }

            return null;
        }

        /// <summary>
        /// Executes Delete command operation
        /// </summary>
        private void OnDelete(object obj)
        {
            // Server nodes are removed as connections instead of being deleted through the
            // service.
            if (_selectedItem.Type == NetgroupType.Server)
            {
                OnRemoveConnection();
                return;
            }

            IsBusy = true;
            _adminService.InvokeAsync(DeleteTask(), () =>
            {
                IsBusy = false;
            });
        }
        #endregion
    }
}
