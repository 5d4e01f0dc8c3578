/*
 * Fans whitelist reads and deletions out to several servers through each server's protection WCF
 * controller, then merges the per-server answers into one flat list. Every method builds one task
 * per server entry. The task's Server picks the target, and its Action is the call to run against
 * that server's controller. RequestManager.Service.Execute then runs the whole batch. Read methods
 * flatten each task's Value list and copy the contract fields into the matching local item type,
 * stamping it with the server it came from. Delete methods discard the results.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Controllers;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Settings;
using Dalnolio.AntiVirus.Business.Admin.Database.Resources;
using Contracts = Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Protection
{
    public sealed partial class ProtectionRequests : MmsRequestClient
    {
        #region Methods

        #region Exploit protection whitelist

        /// <summary>
        /// Each pair's Item names the target server, and its Collection is passed unchanged to that
        /// server's read call, so a server listed in two pairs is queried twice.
        /// </summary>
        public List<ExploitProtectionWhitelistItem> GetExploitProtectionWhitelistItems(List<CollectionItemPair<long?, string>> tenantIds)
        {
            var tasks = new List<TaskParam<IProtectionWcfController, List<Contracts.Protection.ExploitProtectionWhitelistItem>>>();
            foreach (var tenantId in tenantIds)
            {
                var task = new TaskParam<IProtectionWcfController, List<Contracts.Protection.ExploitProtectionWhitelistItem>>
                {
                    Server = tenantId.Item,
                    Action = (s) => s.GetExploitProtectionWhitelistItems(tenantId.Collection)
                };
                tasks.Add(task);
            }
            // SelectMany keeps each row paired with its task so t.Server survives the flattening;
            // for example, two servers returning 3 and 2 rows yield 5 items, each carrying the
            // ServerName of its source.
            return RequestManager.Service.Execute(tasks).SelectMany(t => t.Value, (t, row) => new
            {
                row.ID,
                row.ModuleName,
                row.ProcessName,
                row.ApplicationName,
                row.Hash,
                row.TenantId,
                t.Server
            }).Select(row => new ExploitProtectionWhitelistItem
            {
                ID = row.ID,
                ModuleName = row.ModuleName,
                ProcessName = row.ProcessName,
                ApplicationName = row.ApplicationName,
                Hash = row.Hash,
                TenantId = row.TenantId,
                ServerName = row.Server
            }).ToList();
        }

        #endregion

        #region Behavior blocker

        /// <summary>
        /// Each entry of p supplies a ServerName and the IDs to remove on that server, and one
        /// delete task is queued per entry.
        /// </summary>
        public void DeleteBehaviorBlockerWhitelistItems(IDsParam p)
        {
            // The non-generic TaskParam carries no result type, so nothing comes back from the
            // servers.
            var tasks = new List<TaskParam<IProtectionWcfController>>();
            foreach (var server in p)
            {
                var task = new TaskParam<IProtectionWcfController>
                {
                    Server = server.ServerName,
                    Action = (s) => s.DeleteBehaviorBlockerWhitelistItems(server.IDs)
                };
                tasks.Add(task);
            }
            // The return value of Execute is not used; the method only needs the deletions to run.
            RequestManager.Service.Execute(tasks);
        }

        /// <summary>
        /// Builds the same per-server fan-out as the exploit-protection read, but copies only
        /// ApplicationPath, Hash, ID and TenantId, plus the source server name.
        /// </summary>
        public List<BehaviorBlockerWhitelistItem> GetBehaviorBlockerWhitelistItems(List<CollectionItemPair<long?, string>> tenantIds)
        {
            var tasks = new List<TaskParam<IProtectionWcfController, List<Contracts.Protection.BehaviorBlockerWhitelistItem>>>();
            foreach (var tenantId in tenantIds)
            {
                var task = new TaskParam<IProtectionWcfController, List<Contracts.Protection.BehaviorBlockerWhitelistItem>>
                {
                    Server = tenantId.Item,
                    Action = (s) => s.GetBehaviorBlockerWhitelistItems(tenantId.Collection)
                };
                tasks.Add(task);
            }
            return RequestManager.Service.Execute(tasks).SelectMany(t => t.Value, (t, row) => new
            {
                row.ID,
                row.ApplicationPath,
                row.Hash,
                row.TenantId,
                t.Server
            }).Select(row => new BehaviorBlockerWhitelistItem
            {
                ID = row.ID,
                ApplicationPath = row.ApplicationPath,
                Hash = row.Hash,
                TenantId = row.TenantId,
                ServerName = row.Server
            }).ToList();
        }

        #endregion

        #region Beast whitelist

        /// <summary>
        /// Deletes follow the behavior-blocker pattern: one task per server entry, each receiving
        /// only the IDs listed for that server.
        /// </summary>
        public void DeleteBeastWhitelistItems(IDsParam p)
        {
            var tasks = new List<TaskParam<IProtectionWcfController>>();
            foreach (var server in p)
            {
                var task = new TaskParam<IProtectionWcfController>
                {
                    Server = server.ServerName,
                    Action = (s) => s.DeleteBeastWhitelistItems(server.IDs)
                };
                tasks.Add(task);
            }
            RequestManager.Service.Execute(tasks);
        }

        /// <summary>
        /// Reads whitelist rows from each server and tags every row with the server it came from,
        /// the same way the behavior-blocker read does.
        /// </summary>
        public List<BeastWhitelistItem> GetBeastWhitelistItems(List<CollectionItemPair<long?, string>> tenantIds)
        {
            var tasks = new List<TaskParam<IProtectionWcfController, List<Contracts.Protection.BeastWhitelistItem>>>();
            foreach (var tenantId in tenantIds)
            {
                var task = new TaskParam<IProtectionWcfController, List<Contracts.Protection.BeastWhitelistItem>>
                {
                    Server = tenantId.Item,
                    Action = (s) => s.GetBeastWhitelistItems(tenantId.Collection)
                };
                tasks.Add(task);
            }
            return RequestManager.Service.Execute(tasks).SelectMany(t => t.Value, (t, row) => new
            {
                row.ID,
                row.ApplicationPath,
                row.Hash,
                row.TenantId,
                t.Server
            }).Select(row => new BeastWhitelistItem
            {
                ID = row.ID,
                ApplicationPath = row.ApplicationPath,
                Hash = row.Hash,
                TenantId = row.TenantId,
                ServerName = row.Server
            }).ToList();
        }

        #endregion

        #region Anti-ransomware whitelist

        public List<AntiRansomwareWhitelistItem> GetAntiRansomwareWhitelistItems(List<CollectionItemPair<long?, string>> tenantIds)
        {
            // Builds the same one-task-per-pair list with LINQ instead of a loop; ToList
            // materializes the tasks before Execute receives them.
            var tasks = tenantIds.Select(item => new TaskParam<IProtectionWcfController, List<Contracts.Protection.AntiRansomwareWhitelistItem>>
            {
                Server = item.Item,
                Action = (s) => s.GetAntiRansomwareWhitelistItems(item.Collection)
            }).ToList();
            // A null or empty VirusName is replaced with the localized "Unknown" string. Created
            // is first labelled as UTC and then converted to the machine's local time; SpecifyKind
            // only changes the label, so a stored 12:00 becomes 14:00 on a UTC+2 host.
            return RequestManager.Service.Execute(tasks).SelectMany(t => t.Value, (t, row) => new
            {
                row.ID,
                row.VirusName,
                row.FileName,
                row.Hash,
                row.Created,
                t.Server,
                row.TenantId
            }).Select(row => new
            {
                row,
                virusName = row.VirusName
            }).Select(t1 => new AntiRansomwareWhitelistItem
            {
                ID = t1.row.ID,
                VirusName = string.IsNullOrEmpty(t1.virusName) ? Res.GetSafeString(Res.Strings, "Unknown", null) : t1.virusName,
                FileName = t1.row.FileName,
                Hash = t1.row.Hash,
                Created = DateTime.SpecifyKind(t1.row.Created, DateTimeKind.Utc).ToLocalTime(),
                ServerName = t1.row.Server,
                TenantId = t1.row.TenantId
            }).ToList();
        }

        #endregion

        #endregion
    }
}
