/*
 * Forwards dashboard queries and settings changes to one or more management servers through
 * RequestManager.Service, and merges the replies into admin-side models. Single-server calls use
 * the server name in an IDParam. Multi-server calls build one TaskParam per server or per server
 * group of an IDsParam, pass the whole list to Execute, and then fold each task's Value into one
 * result. Lists are joined, counters summed, flags ANDed and infection entries merged by name and
 * tenant. Enum values cross the contract as ints and are cast back on each side, and no state is
 * held beyond the base class's RequestManager.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Database.Dashboard
{
    using Server = Dalnolio.AntiVirus.Business.Admin.Server;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Infrastructure;
    using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Controllers;
    using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Dashboard;
    using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;
    using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Dashboard;
    using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Statistic;
    using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Tenant;
    using InfectionInfo = Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Statistic.InfectionInfo;

    /// <summary>
    /// Every method reaches the servers through the RequestManager handed to the base constructor.
    /// </summary>
    public sealed class DashboardRequests : MmsRequestClient
    {
        public DashboardRequests(RequestManager requestManager)
            : base(requestManager)
        {
        }

        public ClientFeatureSettingsItem GetClientFeatureSettings(IDParam netgroupId)
        {
            // The reply's Value carries the settings; the nullable int fields are cast to
            // UserType?, so a control the server leaves null stays null rather than becoming a
            // default enum value.
            var result = RequestManager.Service.Execute<IDashboardWcfController, GetClientFeatureSettingsResult>(netgroupId.ServerName, s => s.GetClientFeatureSettings(netgroupId.ID));
            return new ClientFeatureSettingsItem
                       {
                           EnableGuard = result.Value.EnableGuard,
                           EnableFirewall = result.Value.EnableFirewall,
                           EnableHttp = result.Value.EnableHttp,
                           EnableBackgroundScan = result.Value.EnableBackgroundScan,
                           DeviceControl = (UserType?)result.Value.DeviceControl,
                           ContentControl = (UserType?)result.Value.ContentControl,
                           AccessControl = (UserType?)result.Value.AccessControl,
                           ApplicationControl = (UserType?)result.Value.ApplicationControl
                       };
        }

        public void SetClientFeatureSettings(IDParam netgroupId, ClientFeatureSettingsItem settings)
        {
            // The casts mirror those in GetClientFeatureSettings, so a value read there and sent
            // back arrives as the same int; no reply is read.
            RequestManager.Service.Execute<IDashboardWcfController>(netgroupId.ServerName, foResult =>
                foResult.SetClientFeatureSettings(new SetClientFeatureSettingsParam
                {
                    NetgroupId = netgroupId.ID,
                    EnableGuard = settings.EnableGuard,
                    EnableHttp = settings.EnableHttp,
                    EnableFirewall = settings.EnableFirewall,
                    AccessControl = (int?)settings.AccessControl,
                    ApplicationControl = (int?)settings.ApplicationControl,
                    ContentControl = (int?)settings.ContentControl,
                    DeviceControl = (int?)settings.DeviceControl,
                    EnableBackgroundScan = settings.EnableBackgroundScan
                }));
        }

        public List<ReportStatisticItem> GetReportsStatus(IDsParam param, DateTime? dateFrom, DateTime? dateTo)
        {
            // One task is built per server group in param, each carrying that group's netgroup ids
            // and the same date range; null dates are passed through as they are.
            var tasks = param.Select(p => new TaskParam<IDashboardWcfController, GetDashboardReportStatusResult[]>
            {
                Server = p.ServerName,
                Action = s => s.GetDashboardReportStatus(new GetDashboardReportStatusParam
                {
                    NetgroupIds = p.IDs,
                    From = dateFrom,
                    To = dateTo
                })
            }).ToList();

            // Each returned item pairs the Server a task ran against with its Value; the methods
            // below depend on both parts.
            var result = RequestManager.Service.Execute<IDashboardWcfController, GetDashboardReportStatusResult[]>(tasks);
            var resultingList = new List<ReportStatisticItem>();
            // Replies are concatenated without grouping, so the same date and type reported by two
            // servers yield two separate items.
            foreach (var item in result)
            {
                foreach (var innerItem in item.Value)
                {
                    resultingList.Add(new ReportStatisticItem
                    {
                        Value = innerItem.Value,
                        Type = (ReportStatisticType)innerItem.Type,
                        Date = innerItem.Date
                    });
                }
            }

            return resultingList;
        }

        public List<InfectionInfo> GetToplistInfectedClients(IDsParam param, DateTime? dateFrom, DateTime? dateTo, int count)
        {
            // Count is sent to each server separately, and the merged list below is neither sorted
            // nor cut back to count here, so it can hold more than count entries when several
            // servers reply.
            var tasks = param.Select(p => new TaskParam<IDashboardWcfController, List<Server.Infrastructure.Contracts.Dashboard.InfectionInfo>>
            {
                Server = p.ServerName,
                Action = s => s.GetToplistInfectedClients(new GetToplistInfectedClientsParam
                {
                    NetgroupIds = p.IDs,
                    From = dateFrom,
                    To = dateTo,
                    Count = count
                })
            }).ToList();
            var result = RequestManager.Service.Execute<IDashboardWcfController, List<Server.Infrastructure.Contracts.Dashboard.InfectionInfo>>(tasks);
            var list = new Dictionary<string, InfectionInfo>();
            foreach (var item in result)
            {
                foreach (var innerItem in item.Value)
                {
                    // With a null Tenant the ?. yields null, which string concatenation treats as
                    // empty, so a client without a tenant is keyed on its name alone.
                    var key = innerItem.Name + innerItem.Tenant?.Name;
                    if (list.ContainsKey(key))
                    {
                        // A repeated key only adds its count; the first entry's Tenant, ServerName
                        // and NetgroupId are kept. For example, PC1 with 3 from server A and PC1
                        // with 2 from server B give one entry with Count 5 and ServerName A.
                        list[key].Count += innerItem.Count;
                    }
                    else
                    {
                        list.Add(key, new InfectionInfo
                        {
                            Tenant = TenantItem.Convert(innerItem.Tenant, item.Server),
                            Name = innerItem.Name,
                            Count = innerItem.Count,
                            ServerName = item.Server,
                            NetgroupId = innerItem.NetgroupId
                        });
                    }
                }
            }

            // Order follows dictionary enumeration rather than any ranking by Count.
            return list.Select(item => item.Value).ToList();
        }

        public ClientStateStatistics GetClientStateStatistics(IDsParam netgroupIDs)
        {
            var tasks = netgroupIDs.Select(p => new TaskParam<IDashboardWcfController, GetClientStateStatisticsResult>
            {
                Server = p.ServerName,
                Action = s => s.GetClientStateStatistics(p.IDs)
            }).ToList();

            var result = RequestManager.Service.Execute<IDashboardWcfController, GetClientStateStatisticsResult>(tasks);
            // Each counter is the sum over servers, so servers reporting 4 and 6 online clients
            // give Online 10; with no replies all counters keep their defaults.
            var statistics = new ClientStateStatistics();
            foreach (var taskResult in result)
            {
                statistics.Offline += taskResult.Value.Offline;
                statistics.Online += taskResult.Value.Online;
                statistics.NotAuthorized += taskResult.Value.NotAuthorized;
                statistics.SyncProblems += taskResult.Value.SyncProblems;
            }

            return statistics;
        }

        public List<ClientStatusItem> GetClientStatusItems(IDsParam ids)
        {
            // The group's server name is passed to the server call as well as being used to route
            // the task.
            var tasks = ids.Select(p => new TaskParam<IDashboardWcfController, List<ClientStatusDto>>
            {
                Server = p.ServerName,
                Action = s => s.GetClientStatusItems(p.IDs, p.ServerName)
            }).ToList();
            var result = RequestManager.Service.Execute<IDashboardWcfController, List<ClientStatusDto>>(tasks);
            var clientStatusItems = new List<ClientStatusItem>();
            foreach (var taskResult in result)
            {
                // One ClientStatusItem is produced per DTO. ServerName is copied from the DTO, not
                // from taskResult.Server.
                clientStatusItems.AddRange(taskResult.Value.Select(clientStatisticDto => new ClientStatusItem
                {
                    ServerName = clientStatisticDto.ServerName,
                    AntiRansomwareActive = clientStatisticDto.AntiRansomwareActive,
                    BankGuardEnabled = clientStatisticDto.BankGuardEnabled,
                    ClientInstalled = clientStatisticDto.ClientInstalled,
                    ExploitProtectionEnabled = clientStatisticDto.ExploitProtectionEnabled,
                    FirewallEnabled = clientStatisticDto.FirewallEnabled,
                    GuardParamEnabled = clientStatisticDto.GuardParamEnabled,
                    HttpScanEnabled = clientStatisticDto.HttpScanEnabled,
                    KeyboardGuardEnabled = clientStatisticDto.KeyboardGuardEnabled,
                    LastAccess = clientStatisticDto.LastAccess,
                    MachineName = clientStatisticDto.MachineName,
                    MailOptionsOutbreakShield = clientStatisticDto.MailOptionsOutbreakShield,
                    MailOptionsOutlookPlugin = clientStatisticDto.MailOptionsOutlookPlugin,
                    MailOptionsScanReceived = clientStatisticDto.MailOptionsScanReceived,
                    NetgroupID = clientStatisticDto.NetgroupId,
                    PatchManagementEnabled = clientStatisticDto.PatchManagementEnabled,
                    SigsUpToDate = clientStatisticDto.SigsUpToDate,
                    DeepRayEnabled = clientStatisticDto.DeepRayEnabled,
                    BehaviorMonitoringBBEnabled = clientStatisticDto.BehaviorMonitoringBBEnabled,
                    BehaviorMonitoringBeastEnabled = clientStatisticDto.BehaviorMonitoringBeastEnabled,
                    HasBeastCapability = clientStatisticDto.HasBeastCapability,
                    AmsiEnabled = clientStatisticDto.AmsiEnabled,
                    HasAmsiCapability = clientStatisticDto.HasAmsiCapability,
                    WebExtensionEnabled = clientStatisticDto.WebExtensionEnabled,
                    HasWebExtensionCapability = clientStatisticDto.HasWebExtensionCapability
                }));
            }

            return clientStatusItems;
        }

        public NotificationBarData GetNotificationBarData(GetNotificationBarDataParam param)
        {
            // A null param returns an empty NotificationBarData with default values and contacts
            // no server.
            if (param == null)
            {
                return new NotificationBarData();
            }

            // ConvertAll builds one task per server name, each sending the same DateFrom and the
            // NotificationTypes value cast to int.
            var tasks = param.ServerNames.ConvertAll(
                p => new TaskParam<IDashboardWcfController, NotificationBarDataDto>
                {
                    Server = p,
                    Action = s =>
                    s.GetNotificationBarData(param.DateFrom, (int)param.NotificationTypes)
                });

            var result = RequestManager.Service.Execute<IDashboardWcfController, NotificationBarDataDto>(tasks);
            // Both flags start true so that the &= below leaves them true only if every server
            // reports true; with no replies they stay true.
            var alertStatistics = new NotificationBarData
                                      {
                                          ProgramFilesUpToDate = true,
                                          SignaturesUpToDate = true
                                      };
            foreach (var taskResult in result)
            {
                // These nullable counts stay null unless at least one server reports a value;
                // GetValueOrDefault treats the running null as 0. For example, replies of null, 3
                // and 4 give 7, while all nulls leave null.
                if (taskResult.Value.PostfixCount != null)
                {
                    alertStatistics.PostfixCount = alertStatistics.PostfixCount.GetValueOrDefault() +
                                                   taskResult.Value.PostfixCount;
                }

                if (taskResult.Value.SquidCount != null)
                {
                    alertStatistics.SquidCount = alertStatistics.SquidCount.GetValueOrDefault() +
                                                 taskResult.Value.SquidCount;
                }

                if (taskResult.Value.ExchangeCount != null)
                {
                    alertStatistics.ExchangeCount = alertStatistics.ExchangeCount.GetValueOrDefault() +
                                                    taskResult.Value.ExchangeCount;
                }

                // The non-nullable counters are plain sums across all replies.
                alertStatistics.InfectionCount += taskResult.Value.InfectionCount;
                alertStatistics.RequestCount += taskResult.Value.RequestCount;
                alertStatistics.PendingPatchesCount += taskResult.Value.PendingPatchesCount;
                alertStatistics.ServerLogCount += taskResult.Value.ServerLogCount;
                alertStatistics.ClientLogCount += taskResult.Value.ClientLogCount;
                alertStatistics.InfoErrorCount += taskResult.Value.InfoErrorCount;
                alertStatistics.UnAuthClientsCount += taskResult.Value.UnAuthClientsCount;
                alertStatistics.UnAuthServersCount += taskResult.Value.UnAuthServersCount;
                alertStatistics.UnAuthExchangeCount += taskResult.Value.UnAuthExchangeCount;
                alertStatistics.ProgramFilesUpToDate &= taskResult.Value.ProgramFilesUpToDate;
                alertStatistics.SignaturesUpToDate &= taskResult.Value.SignaturesUpToDate;
                var availableMmsVersion = taskResult.Value.AvailableMmsVersion;
                // Keeps the ordinally greatest available version. A null running value compares
                // below any string, so the first non-null reply replaces it. Comparison is
                // character by character, so "9.1" ranks above "10.0".
                if (string.CompareOrdinal(alertStatistics.AvailableMmsVersion, availableMmsVersion) < 0)
                {
                    alertStatistics.AvailableMmsVersion = availableMmsVersion;
                }

                var currentMmsVersion = taskResult.Value.CurrentMmsVersion;
                // Keeps the ordinally smallest current version, taking the first reply while the
                // running value is blank. A null or blank reply ranks below any text and so
                // replaces the running value, and the next reply then replaces it again through
                // the blank check.
                if (string.IsNullOrWhiteSpace(alertStatistics.CurrentMmsVersion) ||
                    string.CompareOrdinal(alertStatistics.CurrentMmsVersion, currentMmsVersion) > 0)
                {
                    alertStatistics.CurrentMmsVersion = currentMmsVersion;
                }
            }

            return alertStatistics;
        }

        public void AddTestAlert(AddTestAlertParam param)
        {
            // One task per server asks it to add an infected test report; the bool replies are
            // discarded.
            var tasks = param.ServerNames.Select(p => new TaskParam<IDashboardWcfController, bool>
            {
                Server = p,
                Action = s => s.AddInfectedTestReport()
            }).ToList();

            RequestManager.Service.Execute<IDashboardWcfController, bool>(tasks);
        }

        public IEnumerable<ServerEndpointConnectivity> CheckConnectivity(List<string> serverNames)
        {
            // One task per server name asks that server to test its endpoints.
            var tasks = serverNames.Select(
                server => new TaskParam<IDashboardWcfController, IEnumerable<EndpointConnectivityResult>>
                {
                    Server = server,
                    Action = s => s.CheckConnectivity()
                }).ToList();

            // Execute runs at once, but SelectMany is deferred, so the mapping runs when the
            // caller enumerates. Each endpoint result is tagged with the server it came from, and
            // its int Result is cast to ServerEndpointConnectivityResult.
            return RequestManager.Service.Execute<IDashboardWcfController, IEnumerable<EndpointConnectivityResult>>(tasks).SelectMany(
                item => item.Value.Select(
                    innerItem => new ServerEndpointConnectivity
                    {
                        Server = item.Server,
                        Name = innerItem.Name,
                        Result = (ServerEndpointConnectivityResult)innerItem.Result
                    }));
        }
    }
}
