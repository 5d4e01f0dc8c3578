/*
 * Turns policy requests from the admin side into calls on IPolicyWcfController, one call per
 * server, and merges what the servers send back for reads. Each method receives netgroup IDs
 * grouped by server name. It builds one TaskParam per group and passes the whole list in a single
 * call to RequestManager.Service.Execute, using the RequestManager handed to the base class. Read
 * methods combine the per-server conflict flags and fold each server's converted settings through
 * ObjectComparer.UpdateDiff. Apply, enable and unblock methods only dispatch their tasks, except
 * the application-control apply, which collects the IDs the servers return.
 */
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.PolicyManager;
using Dalnolio.AntiVirus.Business.Admin.Database.PolicyManager.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Policy;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Controllers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using DeleteUrlFromContentBlacklistParam = Dalnolio.AntiVirus.Business.Admin.Database.PolicyManager.Infrastructure.DeleteUrlFromContentBlacklistParam;
using EnableApplicationParam = Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.EnableApplicationParam;

namespace Dalnolio.AntiVirus.Business.Admin.Database.PolicyManager
{
    /// <summary>
    /// Holds no fields of its own beyond what the base class keeps, and every method builds a fresh
    /// task list, so the public methods can be called in any order.
    /// </summary>
    public sealed class PolicyManagerRequests : MmsRequestClient
    {
        public PolicyManagerRequests(RequestManager requestManager)
            : base(requestManager)
        {
        }

        /// <summary>
        /// Sends EnableAuditHttp to each server group with that group's IDs; nothing is read back
        /// or merged.
        /// </summary>
        public void EnableAuditHttp(IDsParam param)
        {
            var taskParams = param.Select(m => new TaskParam<IPolicyWcfController>
            {
                Server = m.ServerName,
                Action = s =>
                {
                    s.EnableAuditHttp(m.IDs);
                }
            }).ToList();

            RequestManager.Service.Execute(taskParams);
        }

        #region Application control

        /// <summary>
        /// Reads application-control settings from every server group in AllItems and merges the
        /// answers into one result.
        /// </summary>
        public GetApplicationControlSettingsResult GetApplicationControlSettings(GetSettingsParam param)
        {
            // SelectedNetgroupId is set only for tasks whose server name matches SelectedItem's
            // under EqualsI; other servers get null. With groups on A and B and SelectedItem on B,
            // only B's request carries the selected ID.
            var request = param.AllItems.Select(p => new TaskParam<IPolicyWcfController, ReadAppCtrlSettingsResult>()
            {
                Server = p.ServerName,
                Action = s => s.ReadAppCtrlSettings(new ReadPolicySettingsParam()
                {
                    NetgroupIds = p.IDs,
                    SelectedNetgroupId = p.ServerName.EqualsI(param.SelectedItem.ServerName) ? param.SelectedItem.ID : (int?)null
                })
            }
            ).ToList();

            List<TaskResult<ReadAppCtrlSettingsResult>> results = RequestManager.Service.Execute(request);

            // diff starts null and is passed back into UpdateDiff with each server's converted
            // settings, so the final value depends on every server's answer in result order.
            object diff = null;

            // SettingsApplied starts true because it is AND-ed below: a single false makes the
            // whole result false. With no results it stays true.
            GetApplicationControlSettingsResult getSettingsResult = new GetApplicationControlSettingsResult()
            {
                SettingsApplied = true,
                ConflictingClients = new List<DiffNetgroupItem>()
            };

            foreach (var item in results)
            {
                var converted = Infrastructure.ApplicationControlSettings.Convert(item.Value.Settings);

                // Conflict flags are OR-ed, so any one server reporting a conflict sets the flag;
                // answers false, true, false give true.
                getSettingsResult.AskNotifyConflict |= item.Value.AskNotifyConflict;
                getSettingsResult.ModeConflict |= item.Value.ModeConflict;
                getSettingsResult.StateConflict |= item.Value.StateConflict;
                getSettingsResult.IsAppCtrlTurnOffByGuardSettings |= item.Value.IsAppCtrlTurnOffByGuardSettings;
                getSettingsResult.IsUNCPathsTurnedOffByGuardSettings |= item.Value.IsUncPathsTurnedOffByGuardSettings;
                getSettingsResult.SettingsApplied &= item.Value.SettingsApplied;

                // A server may return null ConflictClients. When it returns a list, each client is
                // tagged with item.Server, so entries from different servers stay distinguishable
                // in the merged list.
                if (item.Value.ConflictClients != null)
                    getSettingsResult.ConflictingClients.AddRange(item.Value.ConflictClients.Select(c => DiffNetgroupItem.Convert(c, item.Server)));

                diff = ObjectComparer.UpdateDiff(diff, converted, true);
            }

            // The as cast gives null when diff is null, which is what happens when results is
            // empty, and also when diff is not ApplicationControlSettings.
            getSettingsResult.Settings = diff as Infrastructure.ApplicationControlSettings;


            return getSettingsResult;
        }

        /// <summary>
        /// Applies one payload to every server group and returns the netgroup IDs each server
        /// reports, tagged with that server's name.
        /// </summary>
        public IDsParam ApplyApplicationControlSettings(ApplySettingsByIDParam<Infrastructure.ApplicationControlSettings> param)
        {
            // Empty input returns an empty IDsParam without calling Execute at all.
            if (!param.NetgroupIDs.Any())
                return new IDsParam();

            // PayLoad.Convert() is inside the lambda, so it runs once for each task when that
            // task's action executes, not once before dispatch.
            var request = param.NetgroupIDs.Select(n => new TaskParam<IPolicyWcfController, List<int>>()
            {
                Server = n.ServerName,
                Action = s => s.ApplyAppCtrlSettings(new ApplyAppCtrlSettingsParam()
                {
                    NetgroupIds = n.IDs,
                    Settings = param.PayLoad.Convert(),
                    ApplyForGroup = param.ApplyForGroup
                })
            }).ToList();

            List<TaskResult<List<int>>> results = RequestManager.Service.Execute(request);

            IDsParam ids = new IDsParam();

            // Flattens the per-server ID lists. A result for server S holding [3, 5] adds two
            // entries, (S, 3) and (S, 5).
            foreach (var item in results)
            {
                foreach (var id in item.Value)
                {
                    ids.Add(new IDParam()
                    {
                        ServerName = item.Server,
                        ID = id
                    });
                }
            }

            return ids;
        }

        #endregion Application control

        #region Device control

        /// <summary>
        /// Uses the same fan-out, selected-ID rule and merge as the application-control read, with
        /// device flags: the server's UserTypeConflict feeds TypeConflict.
        /// </summary>
        public GetDeviceControlSettingsResult GetDeviceControlSettings(GetSettingsParam param)
        {
            var request = param.AllItems.Select(p => new TaskParam<IPolicyWcfController, ReadDeviceCtrlSettingsResult>()
            {
                Server = p.ServerName,
                Action = s => s.ReadDeviceCtrlSettings(new ReadPolicySettingsParam()
                {
                    NetgroupIds = p.IDs,
                    SelectedNetgroupId = p.ServerName.EqualsI(param.SelectedItem.ServerName) ? param.SelectedItem.ID : (int?)null
                })
            }).ToList();

            List<TaskResult<ReadDeviceCtrlSettingsResult>> results = RequestManager.Service.Execute(request);

            object diff = null;
            GetDeviceControlSettingsResult getSettingsResult = new GetDeviceControlSettingsResult()
            {
                SettingsApplied = true,
                ConflictingClients = new List<DiffNetgroupItem>()
            };
            foreach (var item in results)
            {
                var converted = Infrastructure.DeviceControlSettings.Convert(item.Value.Settings);

                getSettingsResult.AskNotifyConflict |= item.Value.AskNotifyConflict;
                getSettingsResult.TypeConflict |= item.Value.UserTypeConflict;
                getSettingsResult.SettingsApplied &= item.Value.SettingsApplied;

                if (item.Value.ConflictClients != null)
                    getSettingsResult.ConflictingClients.AddRange(item.Value.ConflictClients.Select(c => DiffNetgroupItem.Convert(c, item.Server)));

                diff = ObjectComparer.UpdateDiff(diff, converted, true);
            }

            // Null when no server answered, as in the other reads.
            getSettingsResult.Settings = diff as Infrastructure.DeviceControlSettings;


            return getSettingsResult;
        }

        /// <summary>
        /// Unlike the application-control apply, this has no early return on empty input and
        /// collects no answers; an empty NetgroupIDs hands an empty list to Execute.
        /// </summary>
        public void ApplyDeviceControlSettings(ApplySettingsByIDParam<Infrastructure.DeviceControlSettings> param)
        {
            var request = param.NetgroupIDs.Select(p => new TaskParam<IPolicyWcfController>()
            {
                Server = p.ServerName,
                Action = s => s.ApplyDeviceCtrlSettings(new ApplyDeviceCtrlSettingsParam()
                {
                    NetgroupIds = p.IDs,
                    Settings = param.PayLoad.Convert(),
                    ApplyForGroup = param.ApplyForGroup
                })
            }).ToList();

            RequestManager.Service.Execute(request);
        }
        #endregion Device control

        #region Content control

        /// <summary>
        /// Content-control read. The server's EnableConflict maps to StateConflict and
        /// EnableRequestConflict maps to AskNotifyConflict; the flags combine as in the other
        /// reads.
        /// </summary>
        public GetContentControlSettingsResult GetContentControlSettings(GetSettingsParam param)
        {
            var request = param.AllItems.Select(p => new TaskParam<IPolicyWcfController, ReadContentCtrlSettingsResult>()
            {
                Server = p.ServerName,
                Action = s => s.ReadContentCtrlSettings(new ReadPolicySettingsParam()
                {
                    NetgroupIds = p.IDs,
                    SelectedNetgroupId = p.ServerName.EqualsI(param.SelectedItem.ServerName) ? param.SelectedItem.ID : (int?)null
                })
            }).ToList();

            List<TaskResult<ReadContentCtrlSettingsResult>> results = RequestManager.Service.Execute(request);

            object diff = null;
            GetContentControlSettingsResult getSettingsResult = new GetContentControlSettingsResult()
            {
                SettingsApplied = true,
                ConflictingClients = new List<DiffNetgroupItem>()
            };

            foreach (var item in results)
            {
                // Converted with WebContentSettings, and the result is cast to the same type at
                // the end.
                var converted = WebContentSettings.Convert(item.Value.Settings);

                getSettingsResult.StateConflict |= item.Value.EnableConflict;
                getSettingsResult.AskNotifyConflict |= item.Value.EnableRequestConflict;
                getSettingsResult.SettingsApplied &= item.Value.SettingsApplied;

                if (item.Value.ConflictClients != null)
                    getSettingsResult.ConflictingClients.AddRange(item.Value.ConflictClients.Select(c => DiffNetgroupItem.Convert(c, item.Server)));

                diff = ObjectComparer.UpdateDiff(diff, converted, true);
            }

            getSettingsResult.Settings = diff as WebContentSettings;

            return getSettingsResult;
        }

        /// <summary>
        /// IDs and settings arrive as separate arguments, and no ApplyForGroup flag is sent;
        /// item.Convert() runs once per task.
        /// </summary>
        public void ApplyContentControlSettings(IDsParam netgroupIDs, WebContentSettings item)
        {
            var request = netgroupIDs.Select(p => new TaskParam<IPolicyWcfController>()
            {
                Server = p.ServerName,
                Action = s => s.ApplyContentCtrlSettings(new ApplyContentCtrlSettingsParam()
                {
                    NetgroupIds = p.IDs,
                    Settings = item.Convert()
                })
            }
            ).ToList();

            RequestManager.Service.Execute(request);
        }

        /// <summary>
        /// Internet-control read, merged the same way as the other reads but with one conflict flag
        /// per time limit.
        /// </summary>
        public GetInternetControlSettingsResult GetInternetControlSettings(GetSettingsParam param)
        {
            var request = param.AllItems.Select(p => new TaskParam<IPolicyWcfController, ReadInetCtrlSettingsResult>()
            {
                Server = p.ServerName,
                Action = s => s.ReadInetCtrlSettings(new ReadPolicySettingsParam()
                {
                    NetgroupIds = p.IDs,
                    SelectedNetgroupId = p.ServerName.EqualsI(param.SelectedItem.ServerName) ? param.SelectedItem.ID : (int?)null
                })
            }).ToList();

            List<TaskResult<ReadInetCtrlSettingsResult>> results = RequestManager.Service.Execute(request);

            object diff = null;
            GetInternetControlSettingsResult getSettingsResult = new GetInternetControlSettingsResult()
            {
                SettingsApplied = true,
                ConflictingClients = new List<DiffNetgroupItem>()
            };
            foreach (var item in results)
            {
                var converted = Infrastructure.InternetControlSettings.Convert(item.Value.Settings);

                // Each weekday limit, plus the week and month limits, is OR-ed on its own. A flag
                // is set when any server reports a conflict for that particular limit.
                getSettingsResult.MaxMondayConflict |= item.Value.MaxMondayConflict;
                getSettingsResult.MaxTuesdayConflict |= item.Value.MaxTuesdayConflict;
                getSettingsResult.MaxWednesdayConflict |= item.Value.MaxWednesdayConflict;
                getSettingsResult.MaxFridayConflict |= item.Value.MaxFridayConflict;
                getSettingsResult.MaxSaturdayConflict |= item.Value.MaxSaturdayConflict;
                getSettingsResult.MaxSundayConflict |= item.Value.MaxSundayConflict;
                getSettingsResult.MaxThursdayConflict |= item.Value.MaxThursdayConflict;
                getSettingsResult.MaxWeekConflict |= item.Value.MaxWeekConflict;
                getSettingsResult.MaxMonthConflict |= item.Value.MaxMonthConflict;
                getSettingsResult.ActivateUsingTimeConflict |= item.Value.ActivateUsingTimeConflict;
                getSettingsResult.StateConflict |= item.Value.StateConflict;
                getSettingsResult.SettingsApplied &= item.Value.SettingsApplied;

                if (item.Value.ConflictClients != null)
                    getSettingsResult.ConflictingClients.AddRange(item.Value.ConflictClients.Select(c => DiffNetgroupItem.Convert(c, item.Server)));

                diff = ObjectComparer.UpdateDiff(diff, converted, true);
            }

            getSettingsResult.Settings = diff as Infrastructure.InternetControlSettings;


            return getSettingsResult;
        }

        /// <summary>
        /// newSettings.Convert() is evaluated inside each task, as in the other apply methods.
        /// </summary>
        public void ApplyInternetControlSettings(IDsParam netgroupIDs, Infrastructure.InternetControlSettings newSettings)
        {
            var request = netgroupIDs.Select(p => new TaskParam<IPolicyWcfController>()
            {
                Server = p.ServerName,
                Action = s => s.ApplyInetCtrlSettings(new ApplyInetCtrlSettingsParam()
                {
                    NetgroupIds = p.IDs,
                    Settings = newSettings.Convert()
                })
            }).ToList();

            RequestManager.Service.Execute(request);
        }

        /// <summary>
        /// param.Convert is given each group's IDs, so every server receives an unblock request
        /// limited to its own netgroups.
        /// </summary>
        public void UnblockWebContentCategories(UnblockWebContentParam param)
        {
            var request = param.NetgroupIDs.Select(p => new TaskParam<IPolicyWcfController>()
            {
                Server = p.ServerName,
                Action = s => s.UnblockContentCtrlCategories(param.Convert(p.IDs))
            }).ToList();

            RequestManager.Service.Execute(request);
        }

        /// <summary>
        /// Collects content categories from each named server into one list.
        /// </summary>
        public List<WebContentCategoryItem> GetWebContentCategories(List<string> servers)
        {
            List<WebContentCategoryItem> categoryList = new List<WebContentCategoryItem>();
            // A null or empty server list returns the empty list without contacting any server.
            if (servers == null || !servers.Any())
                return categoryList;

            // Each task carries only a server name; the category read takes no netgroup IDs.
            var action = servers.Select(
                server => new TaskParam<IPolicyWcfController, List<ContentCtrlCategory>>()
                {
                    Server = server,
                    Action = p => p.ReadContentCtrlCategories()
                }).ToList();

            var results = RequestManager.Service.Execute(action);

            foreach (var result in results)
            {
                // Results are appended in order, so before the Distinct call below the list can
                // hold the same category once per server. Distinct uses the default equality of
                // WebContentCategoryItem.
                categoryList.AddRange(result.Value.Select(WebContentCategoryItem.Convert));
            }

            //categegories are the same for all servers but just to make sure
            return categoryList.Distinct().ToList();
        }

        /// <summary>
        /// Each group's IDs are copied to an array and passed to param.Convert, producing one add
        /// request per server that covers only that server's netgroups.
        /// </summary>
        public void AddContentCtrlWhiteBlacklistItems(AddContentCtrlWhiteBlacklistItemParam param)
        {
            var request = param.NetgroupIds
                .Select(idParam => new TaskParam<IPolicyWcfController>()
                {
                    Server = idParam.ServerName,
                    Action = s => s.AddContentCtrlWhiteBlacklist(param.Convert(idParam.IDs.ToArray()))
                }).ToList();

            RequestManager.Service.Execute(request);
        }

        /// <summary>
        /// Built the same way as the add above: one delete request per server group, made from that
        /// group's IDs as an array.
        /// </summary>
        public void RemoveUrlFromContentBlacklist(DeleteUrlFromContentBlacklistParam param)
        {
            var request = param.NetgroupIds
                .Select(idParam => new TaskParam<IPolicyWcfController>()
                {
                    Server = idParam.ServerName,
                    Action = s => s.DeleteUrlFromContentBlacklist(param.Convert(idParam.IDs.ToArray()))
                }).ToList();

            RequestManager.Service.Execute(request);
        }

        #endregion Content control

        #region Report

        /// <summary>
        /// param.Param is converted once per server group with that group's IDs, then sent through
        /// EnableApplication.
        /// </summary>
        public void EnableApplication(NetgroupIDSettingsContainer<EnableApplicationParam> param)
        {
            var requests = param.NetgroupIDs.Select(p => new TaskParam<IPolicyWcfController>()
            {
                Server = p.ServerName,
                Action = s => s.EnableApplication(param.Param.Convert(p.IDs))
            }).ToList();

            RequestManager.Service.Execute(requests);
        }

        /// <summary>
        /// param.Key gives the server groups and param.Value the hash. Every server's matching
        /// rules are converted and concatenated without deduplication or a server tag.
        /// </summary>
        public List<ApplicationControlRuleItem> GetApplicationRuleByParentHash(ItemPair<IDsParam, string> param)
        {
            var serverParamTasks = param.Key.Select(p => new TaskParam<IPolicyWcfController, List<AppCtrlRule>>()
            {
                Server = p.ServerName,
                Action = s => s.ReadAppCtrlRules(new ReadAppCtrlRulesParam()
                {
                    NetgroupIds = p.IDs,
                    Hash = param.Value
                })
            }).ToList();

            // One result per task; the loop below reads item.Value from each.
            var appRuleResultList = RequestManager.Service.Execute(serverParamTasks);

            List<ApplicationControlRuleItem> result = new List<ApplicationControlRuleItem>();
            foreach (var item in appRuleResultList)
            {
                result.AddRange(item.Value.Select(ApplicationControlRuleItem.Convert));
            }
            return result;
        }

        #endregion Report

        #region Device control

        /// <summary>
        /// Each server task calls UnblockDevice with param.Param converted for that group's IDs.
        /// </summary>
        public void EnableDeviceType(NetgroupIDSettingsContainer<Database.Infrastructure.Report.EnableDeviceTypeParam> param)
        {
            var requests = param.NetgroupIDs.Select(p => new TaskParam<IPolicyWcfController>()
            {
                Server = p.ServerName,
                Action = s => s.UnblockDevice(param.Param.Convert(p.IDs))
            }).ToList();

            RequestManager.Service.Execute(requests);
        }

        /// <summary>
        /// The whitelist entry and the target groups come as separate arguments. param.Convert
        /// builds one request per server group, which UnblockDeviceViaWhitelist then sends.
        /// </summary>
        public void UnblockDeviceViaWhitelistItem(EnableDeviceViaWhitelistEntryParam param, IDsParam netgroupIDs)
        {
            var requests = netgroupIDs.Select(n => new TaskParam<IPolicyWcfController>()
            {
                Server = n.ServerName,
                Action = s => s.UnblockDeviceViaWhitelist(param.Convert(n.IDs))
            }).ToList();

            RequestManager.Service.Execute(requests);
        }

        #endregion
    }
}
