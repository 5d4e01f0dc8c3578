/*
 * Builds the lazily loaded children of the client tree from the cached item list. Load fills a
 * node only once: GetChildren picks that node's children from _cachedItems by node type and orders
 * them, and Load then moves self-activated and All groups to the front, hides items whose type
 * IsSubOrSecServer unless in super user mode, and wraps each item in a child view model.
 * GetSortedNodes orders already built view models by picking a sort scheme from the kinds of nodes
 * present.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Netgroups;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Default.ViewModels
{
  public sealed partial class ClientsTreeViewModel : ViewModel, IClientsTreeViewModel
  {
    /// <summary>
    /// Tries one scheme after another: tenant roots, then tech roots, then agents and groups, each
    /// applied only when the earlier scheme matched nothing.
    /// </summary>
    private IEnumerable<ClientTreeItemViewModel> GetSortedNodes(List<ClientTreeItemViewModel> children)
    {
      var sortedResult = new List<ClientTreeItemViewModel>();
      sortedResult = children.Where(t => t.Type.IsTenantRoot())
        .OrderByDescending(item => !item.Item.TenantId.HasValue)
        .ThenBy(item => item.Name)
        .ToList();

      sortedResult = sortedResult.Any()
        ? sortedResult
        : children.Where(t => t.Type.IsTechRoot()).OrderBy(n => n.Name).ToList();

      // The second OrderByDescending starts a new sort, but LINQ sorting is stable, so
      // group-then-name order survives inside the self-activated/All and other buckets.
      sortedResult = sortedResult.Any()
        ? sortedResult
        : children.Where(t => t.Type.IsAgent() || t.Type.IsGroup())
          .OrderByDescending(t => t.Type.IsGroup())
          .ThenBy(t => t.Name)
          .OrderByDescending(item => item.Type.IsSelfActivatedGroup() || item.Type == TabNetgroup.NetgroupType.All)
          .ToList();

      // If the chosen scheme matched only part of the list, e.g. 3 tenant roots among 5 children,
      // the counts differ and all children fall back to groups first, then by name.
      return sortedResult.Any() == false || sortedResult.Count != children.Count
        ? children.OrderByDescending(m => m.Type.IsGroup()).ThenBy(t => t.Name)
        : sortedResult;
    }

    private IEnumerable<ClientTreeItem> GetChildren(ClientTreeItemViewModel itemToExpand)
    {
      IEnumerable<ClientTreeItem> children = new ClientTreeItem[] { };
      var orderByDelegate = new Func<ClientTreeItem, string>(item => item.Name);

      switch (itemToExpand.Type)
      {
        case TabNetgroup.NetgroupType.Root:
          // Outside super user mode a Root node gets no children.
          if (IsSuperUserMode)
          {
            children = _cachedItems
              .Where(item => item.Type == TabNetgroup.NetgroupType.SubServer || item.Type == TabNetgroup.NetgroupType.Provider)
              .Where(item => item.ServerName.EqualsI(itemToExpand.Item.ServerName));
          }

          break;

        case TabNetgroup.NetgroupType.Server:
          // Returns directly, so server children skip the shared group-first ordering below and
          // list items with no TenantId first.
          return _cachedItems
            .Where(item =>
              item.ParentIdParam.ID > 0 &&
              item.ParentIdParam == itemToExpand.IDParam &&
              !item.Type.IsServer())
            .OrderByDescending(item => !item.TenantId.HasValue)
            .ThenBy(item => item.Name);

        case TabNetgroup.NetgroupType.Tenant:
          // && binds tighter than ||, so the server name test guards only the tenant-root branch
          // (ID 0, and only for a tenant without TenantId); the parent-match branch applies on any
          // server, and the server exclusion applies to both.
          children = _cachedItems
            .Where(item => (string.Equals(
                              item.IDParam.ServerName,
                              itemToExpand.Item.ServerName,
                              StringComparison.OrdinalIgnoreCase) &&
                            (item.IDParam.ID == 0 &&
                             item.Type == TabNetgroup.NetgroupType.TenantRoot &&
                             !itemToExpand.Item.TenantId.HasValue) ||
                            (item.ParentIdParam.ID > 0 && item.ParentIdParam == itemToExpand.IDParam)) &&
                           !item.Type.IsServer());

          break;

        case TabNetgroup.NetgroupType.Group:
          children = _cachedItems
            .Where(item =>
              item.ParentIdParam.ID > 0 &&
              item.ParentIdParam == itemToExpand.IDParam &&
              !item.Type.IsServer());
          break;

        case TabNetgroup.NetgroupType.RootList:
          // Besides cached roots, adds a placeholder root for each configured server whose Error
          // is non-zero, named after its key.
          children = _cachedItems
            .Where(item => item.Type == TabNetgroup.NetgroupType.Root)
            .Union(_serviceSettings.Server
              .Where(item => item.Value.Error != 0)
              .Select(item => new ClientTreeItem
              {
                Type = TabNetgroup.NetgroupType.Root,
                ServerName = item.Key,
                Name = item.Key
              }));
          break;

        case TabNetgroup.NetgroupType.ServerList:
          children = _cachedItems
            .Where(item => item.Type == TabNetgroup.NetgroupType.Server)
            .Union(_serviceSettings.Server
              .Where(item => item.Value.Error != 0)
              .Select(item => new ClientTreeItem
              {
                Type = TabNetgroup.NetgroupType.Server,
                ServerName = item.Key,
                Name = item.Key
              }));
          break;

        default:
          children = _cachedItems.Where(item =>
            item.ParentIdParam.ID > 0 && item.ParentIdParam == itemToExpand.IDParam && !item.Type.IsServer());

          // Agent tabs sort by DisplayName instead of Name after the group-first key.
          if (itemToExpand.Type == TabNetgroup.NetgroupType.TabAgents)
          {
            orderByDelegate = item => item.DisplayName;
          }

          break;
      }

      return children
        .OrderByDescending(item => item.Type.IsGroup())
        .ThenBy(orderByDelegate);
    }

    private void Load(
      ClientTreeItemViewModel itemToExpand,
      System.Action<List<TreeViewItemViewModel>> action = null)
    {
      // Once children are built the flag is cleared below, so later calls skip rebuilding and only
      // pass the existing children to the callback.
      if (itemToExpand.IsLoadOnDemandEnabled)
      {
        itemToExpand.Children.Clear();
        foreach (ClientTreeItem item in GetChildren(itemToExpand)
          .OrderByDescending(item => item.Type.IsSelfActivatedGroup() || item.Type == TabNetgroup.NetgroupType.All))
        {
          if (IsSuperUserMode || !item.Type.IsSubOrSecServer())
          {
            itemToExpand.Children.Add(new ClientTreeItemViewModel(itemToExpand, item)
            {
              IsLoadOnDemandEnabled = item.Type.CanHaveChildren()
            });
          }
        }

        itemToExpand.IsLoadOnDemandEnabled = false;
      }
      // Runs whether or not children were rebuilt; the list is a snapshot, so later changes to
      // Children don't reach the callback.
      action?.Invoke(itemToExpand.Children.ToList());
    }
  }
}
