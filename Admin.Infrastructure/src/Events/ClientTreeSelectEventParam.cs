/*
 * Captures one state of the client tree selection: the current item, the selected items, their
 * parents and siblings, server names, tenant roots and mail protection roots. The main constructor
 * copies each sequence into a list of its own. The typed properties filter the selected items by
 * node type each time they are enumerated. DeepClone rebuilds the object through the
 * single-argument constructor and an object initializer. Because that constructor leaves the other
 * lists null, it is only complete once the initializer has run.
 */
using System.Collections.Generic;
using System.Linq;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Netgroups;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Resource;
using Tenant = Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Tenant;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;

namespace Dalnolio.AntiVirus.Business.Admin.Infrastructure.Events
{
    public sealed class ClientTreeSelectEventParam : IDeepCloneable<ClientTreeSelectEventParam>
    {
        /// <summary>
        /// Read only through HasMultipleTenants and passed on unchanged when the object is cloned.
        /// </summary>
        private readonly List<ClientTreeItem> _allTenantRoots;

        public ClientTreeSelectEventParam(ClientTreeItem current, IEnumerable<ClientTreeItem> clients, IEnumerable<ClientTreeItem> parents,
            IEnumerable<ClientTreeItem> clientSiblings, IEnumerable<string> serverNames, IEnumerable<ClientTreeItem> allTenantRoots,
            IEnumerable<ClientTreeItem> mailProtectionRoots, bool treeFiltered)
        {
            Current = current;
            // ToList takes a snapshot, so later changes to the caller's sequences do not reach
            // this object; a null sequence throws ArgumentNullException.
            _allTenantRoots = allTenantRoots.ToList();
            SelectedClientTreeItems = clients.ToList();
            Parents = parents.ToList();
            ClientSiblings = clientSiblings.ToList();
            ServerNames = serverNames.ToList();
            TreeFiltered = treeFiltered;
            MailProtectionRoots = mailProtectionRoots.ToList();
        }

        /// <summary>
        /// Sets only the tenant roots; Current and the other lists stay null until they are
        /// assigned, as DeepClone does through its initializer.
        /// </summary>
        public ClientTreeSelectEventParam(IEnumerable<ClientTreeItem> allTenantRoots)
        {
            _allTenantRoots = allTenantRoots.ToList();
        }

        public ClientTreeItem Current { get; private set; }

        public List<ClientTreeItem> SelectedClientTreeItems { get; private set; }

        public List<string> ServerNames { get; private set; }

        public List<ClientTreeItem> Parents { get; private set; }

        /// <summary>
        /// This and the following filters are deferred LINQ queries, so each enumeration re-reads
        /// SelectedClientTreeItems.
        /// </summary>
        public IEnumerable<ClientTreeItem> SelectedWindowsLinuxMacNodes => SelectedClientTreeItems.Where(c => c.Type.IsOnWindowsLinuxMacPath());

        public IEnumerable<ClientTreeItem> SelectedWindowsNodes => SelectedClientTreeItems.Where(c => c.Type.IsOnWindowsPath());

        /// <summary>
        /// Same as SelectedWindowsNodes, except that UnknownAgent nodes are also included.
        /// </summary>
        public IEnumerable<ClientTreeItem> SelectedWindowsNodesOrUnknownAgent => SelectedClientTreeItems.Where(
            c => c.Type.IsOnWindowsPath() || c.Type == TabNetgroup.NetgroupType.UnknownAgent);

        public IEnumerable<ClientTreeItem> SelectedWindowsClients => SelectedClientTreeItems.Where(c => c.Type.IsWindowsAgent());

        public IEnumerable<ClientTreeItem> SelectedServerNodes => SelectedClientTreeItems.Where(c => c.Type.IsServer());

        public IEnumerable<ClientTreeItem> SelectedExchangeNodes => SelectedClientTreeItems.Where(c => c.Type.IsExchangeNode());

        public IEnumerable<ClientTreeItem> SelectedExchangeClients => SelectedClientTreeItems.Where(c => c.Type == TabNetgroup.NetgroupType.ExchangeServer);

        public IEnumerable<ClientTreeItem> SelectedPostfixNodes => SelectedClientTreeItems.Where(c => c.Type.IsOnPostfixPath());

        public IEnumerable<ClientTreeItem> SelectedSquidNodes => SelectedClientTreeItems.Where(c => c.Type.IsOnSquidPath());

        public IEnumerable<ClientTreeItem> SelectedAndroidNodes => SelectedClientTreeItems.Where(c => c.Type.IsOnAndroidPath());

        public IEnumerable<ClientTreeItem> SelectedClientNodes => SelectedClientTreeItems.Where(c => c.Type.IsAgent());

        public List<ClientTreeItem> ClientSiblings { get; private set; }

        /// <summary>
        /// Clones the object.
        /// </summary>
        public ClientTreeSelectEventParam DeepClone()
        {
            // The clone keeps TreeFiltered only when it was set and Current's type can have
            // children; otherwise the clone reports an unfiltered tree.
            var treeFiltered = false;
            if (Current.Type.CanHaveChildren() && TreeFiltered)
            {
                treeFiltered = true;
            }

            // The constructor copies _allTenantRoots into a new list, but the root items
            // themselves are the same instances as in this object.
            var clone = new ClientTreeSelectEventParam(_allTenantRoots)
            {
                Current = Current?.DeepClone(),
                SelectedClientTreeItems = SelectedClientTreeItems.Clone(),
                Parents = Parents.Clone(),
                ClientSiblings = ClientSiblings.Clone(),
                ServerNames = ServerNames.ToList(),
                TreeFiltered = treeFiltered,
                MailProtectionRoots = MailProtectionRoots.Clone()
            };

            return clone;
        }

        /// <summary>
        /// Defaults to an empty list, so HasMailProtectionNode can run even on an instance built by
        /// the single-argument constructor.
        /// </summary>
        private List<ClientTreeItem> MailProtectionRoots { get; set; } = new List<ClientTreeItem>();

        public ClientTreeItem GetCurrent(TabNetgroup.NetgroupType rootType)
        {
            var rootItems = SelectedClientTreeItems.Where(item => item.Type == rootType).ToList();
            // Example: with Current.ID 0 and exactly one selected item of rootType, that item is
            // returned; with ID 5, Current is returned. If no selected item matches, Current
            // is returned.
            return (Current.ID <= 0 && rootItems.Count == 1) ? rootItems.Single() : Current;
        }

        /// <summary>
        /// True when every server name has a mail protection root with the same ServerName, and
        /// also when ServerNames is empty; for example, servers A and B with a root only for A give
        /// false.
        /// </summary>
        public bool HasMailProtectionNode => ServerNames.All(
            serverName => MailProtectionRoots.Any(x => x.ServerName == serverName));

        /// <summary>
        /// Example: two tenant roots give true, while a single root or none gives false.
        /// </summary>
        public bool HasMultipleTenants => _allTenantRoots.Count > 1;

        public bool TreeFiltered { get; private set; }

        public IEnumerable<Tenant.TenantItem> ReadTenants()
        {
            // Union drops duplicates that appear in both lists, Where keeps only AccountRoot
            // items, and a null TenantId yields Id 0 with the default tenant name; the result is
            // lazy and is evaluated on each enumeration.
            return SelectedClientTreeItems.Union(Parents).
                Where(item => item.Type == TabNetgroup.NetgroupType.AccountRoot).Select(item => new Tenant.TenantItem
                {
                    Id = item.TenantId ?? 0,
                    Name = item.TenantId == null ? Res.DefaultTenant : item.Name,
                    ServerName = item.ServerName
                });
        }
    }
}
