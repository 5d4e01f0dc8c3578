/*
 * Runs admin operations across several servers by building one TaskParam per server entry, each
 * holding the server name and a lambda against a controller interface, and handing the list to
 * RequestManager.Service.Execute. GetClientView first splits one requested page across servers,
 * gathers and converts each server's client rows, then calls GetClientsSecurityStatus. That call
 * asks the same servers for the security state of just those rows and writes it into the items
 * already built, so it must run after Items is filled. The remaining methods send the same kind of
 * per-server batch and ignore whatever Execute returns.
 */
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Client;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Report;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Exchange;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Node;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Protection;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Server;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Controllers;
using System.Collections.Generic;
using System.Linq;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Protection
{
    public sealed partial class ProtectionRequests : MmsRequestClient
    {
        public ProtectionRequests(RequestManager requestManager) : base(requestManager)
        {
        }

        /// <summary>
        /// Returns one page of client rows drawn from all servers in netgroupIDs, with TotalCount
        /// taken from GetPaging rather than from the number of rows actually returned.
        /// </summary>
        public GetClientOverviewResult GetClientView(IDsParam netgroupIDs, GetClientsOverViewParam param)
        {
            IDictionary<string, DbPaging> pagingParams;

            var taskParams = new List<TaskParam<INodeWcfController, List<ClientOverviewItem>>>();

            // Maps each server name to how many netgroup IDs it holds, e.g. {A: 3, B: 5}.
            // ToDictionary throws ArgumentException if a server name appears twice, so each server
            // may occur only once in netgroupIDs.
            var count = netgroupIDs.ToDictionary(k => k.ServerName, v => v.IDs.Count);

            // GetPaging receives those per-server counts and the requested page. It fills
            // pagingParams with an Offset and Limit per server name, and its return value becomes
            // TotalCount.
            var totalCount = GetPaging(count, param.PageIndex, param.PageSize, out pagingParams);

            var result = new GetClientOverviewResult { TotalCount = totalCount, Items = new List<ClientViewItem>() };

            foreach (var row in netgroupIDs)
            {
                // The lambda reads pagingParams[row.ServerName] when the action runs. A server
                // with no entry there makes the indexer throw KeyNotFoundException.
                TaskParam<INodeWcfController, List<ClientOverviewItem>> taskParam =
                    new TaskParam<INodeWcfController, List<ClientOverviewItem>>
                    {
                        Server = row.ServerName,
                        Action =
                            s =>
                                s.GetClientOverviewItems(new GetClientOverviewItemsParam
                                {
                                    NetgroupIds = row.IDs,
                                    Offset = pagingParams[row.ServerName].Offset,
                                    Limit = pagingParams[row.ServerName].Limit
                                })
                    };

                taskParams.Add(taskParam);
            }

            var list = RequestManager.Service.Execute(taskParams);

            // Flattens every server's returned list, pairing each row with the server it came
            // from. The OS version text is built from the six OS fields before the conversion.
            // Items end up grouped by server, in the order the results come back from Execute.
            result.Items.AddRange(list.SelectMany(t => t.Value, (t, row) => ClientViewItem.Convert(t.Server, OsHelper.GetOsVersion(row.PlatformId, row.OsMajorVersion, row.OsMinorVersion, row.OsProductType, row.OsSuiteMask, row.OsBuildNumber), row)));
            // Must come after AddRange, because the security lookup only queries and updates rows
            // already present in result.Items.
            GetClientsSecurityStatus(netgroupIDs, result);

            return result;
        }

        /// <summary>
        /// For each server, sends only the netgroup IDs that appear on the current page, not all of
        /// that server's IDs. Each returned state is copied onto the matching item in place.
        /// </summary>
        private void GetClientsSecurityStatus(IDsParam netgroupIDs, GetClientOverviewResult items)
        {
            var taskParams =
                new List<TaskParam<IProtectionWcfController, List<ClientSecurityStateResult>>>();

            foreach (var s in netgroupIDs)
            {
                var currentNetgroupIDs =
                    items.Items.Where(e => e.ServerName == s.ServerName)
                        .Select(b => b.NetgroupID)
                        .ToList();

                // Servers with no rows on this page get no task, so they are not contacted at all.
                if (currentNetgroupIDs.Any())
                {
                    TaskParam<IProtectionWcfController, List<ClientSecurityStateResult>> taskParam =
                        new TaskParam<IProtectionWcfController, List<ClientSecurityStateResult>>
                        {
                            Server = s.ServerName,
                            Action = p => p.GetClientsSecurityStatus(currentNetgroupIDs)
                        };
                    taskParams.Add(taskParam);
                }
            }

            var result = RequestManager.Service.Execute(taskParams);

            // Each returned state row is matched to an item by netgroup ID and server name. Rows
            // with no match are dropped, and if two items match, only the first is updated. The
            // search scans all items once for every returned row.
            for (var i = 0; i < result.Count; i++)
                foreach (var row in result[i].Value)
                {
                    var searchedRow = items.Items.FirstOrDefault(b => b.NetgroupID == row.NetgroupId && b.ServerName.EqualsI(result[i].Server));
                    if (searchedRow != null)
                    {
                        searchedRow.SecurityState = SecurityState.Convert(row);
                    }
                }
        }

        /// <summary>
        /// Sends one delete request per server entry, passing that entry's names as the files to
        /// remove with type QuarantineFile. Any result is discarded.
        /// </summary>
        public void DeleteQuarantineFile(NamesParam param)
        {
            var taskParams = param.Select(elem => new TaskParam<IServerWcfController>
            {
                Server = elem.ServerName,
                Action =
                    s =>
                        s.DeleteFile(new DeleteFileParam
                        {
                            Files = elem.Names.ToList(),
                            Type = DeleteFileType.QuarantineFile
                        })
            }).ToList();

            RequestManager.Service.Execute(taskParams);
        }

        /// <summary>
        /// A null param yields an empty list without contacting any server. Otherwise every
        /// server's converted rows are concatenated in the order Execute returns them.
        /// </summary>
        public List<PaginatorClientSettingsDataItem> GetPaginatorClientSettingsDataItems(IDsParam param)
        {
            var result = new List<PaginatorClientSettingsDataItem>();

            if (param == null)
                return result;

            var taskParams =
                new List<TaskParam<IProtectionWcfController, List<PaginatorClientSettingsDataItemsResult>>>();

            foreach (var row in param)
            {
                TaskParam<IProtectionWcfController, List<PaginatorClientSettingsDataItemsResult>> taskParam =
                    new TaskParam<IProtectionWcfController, List<PaginatorClientSettingsDataItemsResult>>
                    {
                        Server = row.ServerName,
                        Action = p => p.GetPaginatorClientSettingsDataItems(row.IDs)
                    };
                taskParams.Add(taskParam);
            }

            foreach (var row in RequestManager.Service.Execute(taskParams))
            {
                result.AddRange(row.Value.Select(PaginatorClientSettingsDataItem.Convert));
            }

            return result;
        }

        /// <summary>
        /// Shares AddToProtectionTechnologyWhitelist with the ransomware variant; the two differ
        /// only in the ProtectionTechnology value passed.
        /// </summary>
        public void AddToExploitWhitelist(IDsParam ids)
        {
            AddToProtectionTechnologyWhitelist(ids, ProtectionTechnology.Exploit);
        }

        public void AddToAntiRansomwareWhitelist(IDsParam ids)
        {
            AddToProtectionTechnologyWhitelist(ids, ProtectionTechnology.Ransomware);
        }

        /// <summary>
        /// Unlike the batch methods, this targets the single server named in param.NameParam. It
        /// forwards the list entries, list type and name in one AddAntiSpamFilter call.
        /// </summary>
        public void AddToAntiSpamBlackWhitelist(AddToAntiSpamBlackWhitelistParam param)
        {
            RequestManager.Service.Execute<IExchangeWcfController>(param.NameParam.ServerName, s => s.AddAntiSpamFilter(new AddAntiSpamFilterParam
            {
                ListEntries = param.ListEntries,
                ListType = param.ListType,
                Name = param.NameParam.Name
            }), true, true);
        }

        /// <summary>
        /// Builds one task per server entry, sending that entry's IDs as ReportIds along with the
        /// chosen technology.
        /// </summary>
        private void AddToProtectionTechnologyWhitelist(IDsParam ids, ProtectionTechnology protectionTechnology)
        {
            var taskParams = new List<TaskParam<IProtectionWcfController>>();
            foreach (var row in ids)
            {
                taskParams.Add(new TaskParam<IProtectionWcfController>
                {
                    Server = row.ServerName,
                    Action = s => s.AddProtectionWhitelist(new AddProtectionWhitelistParam
                    {
                        ReportIds = row.IDs,
                        ProtectionTechnology = protectionTechnology
                    })
                });
            }

            RequestManager.Service.Execute(taskParams);
        }

        /// <summary>
        /// Same per-server batch pattern: each server receives only its own IDs in the EnableGuard
        /// call.
        /// </summary>
        public void EnableGuard(IDsParam param)
        {
            var taskParams = new List<TaskParam<IProtectionWcfController>>();

            foreach (var row in param)
            {
                TaskParam<IProtectionWcfController> taskParam =
                    new TaskParam<IProtectionWcfController>
                    {
                        Server = row.ServerName,
                        Action = s => s.EnableGuard(row.IDs)
                    };

                taskParams.Add(taskParam);
            }

            RequestManager.Service.Execute(taskParams);
        }

        /// <summary>
        /// Per-server batch that calls EnableOutbreakShield with each server's own IDs; nothing is
        /// returned.
        /// </summary>
        public void EnableOutbreakShield(IDsParam param)
        {
            var taskParams = new List<TaskParam<IProtectionWcfController>>();

            foreach (var row in param)
            {
                TaskParam<IProtectionWcfController> taskParam =
                    new TaskParam<IProtectionWcfController>
                    {
                        Server = row.ServerName,
                        Action = s => s.EnableOutbreakShield(row.IDs)
                    };

                taskParams.Add(taskParam);
            }

            RequestManager.Service.Execute(taskParams);
        }

        /// <summary>
        /// Per-server batch that calls EnableOutlookPlugin with each server's own IDs; nothing is
        /// returned.
        /// </summary>
        public void EnableOutlookPlugin(IDsParam param)
        {
            var taskParams = new List<TaskParam<IProtectionWcfController>>();

            foreach (var row in param)
            {
                TaskParam<IProtectionWcfController> taskParam =
                    new TaskParam<IProtectionWcfController>
                    {
                        Server = row.ServerName,
                        Action = s => s.EnableOutlookPlugin(row.IDs)
                    };

                taskParams.Add(taskParam);
            }

            RequestManager.Service.Execute(taskParams);
        }

        /// <summary>
        /// Per-server batch that passes each server's IDs to DeleteExploitProtectionWhitelistItems;
        /// nothing is returned.
        /// </summary>
        public void DeleteExploitProtectionWhitelistItems(IDsParam p)
        {
            var taskParams = new List<TaskParam<IProtectionWcfController>>();

            foreach (var row in p)
            {
                TaskParam<IProtectionWcfController> taskParam =
                    new TaskParam<IProtectionWcfController>
                    {
                        Server = row.ServerName,
                        Action = s => s.DeleteExploitProtectionWhitelistItems(row.IDs)
                    };
                taskParams.Add(taskParam);
            }

            RequestManager.Service.Execute(taskParams);
        }
    }
}
