/*
 * Converts between the admin-side report models and the report manager service contracts, and
 * sends the resulting calls to one or more servers through RequestManager.Service.Execute. Calls
 * that span servers build a list of TaskParam, each pairing a server name with a lambda on
 * IReportManagerWcfController, and hand the whole list to one Execute call; calls aimed at a
 * single server use the generic Execute overload with that server's name. Per-module settings
 * travel as ValueSubstitutionInfo entries named TopCount, ClientTypes, DateFrom and DateTo:
 * GetValueSubstitutionInfo writes them and GetReportDefinition reads them back, so the two must
 * agree on names and formats. Listing merges per-server counts into one page via GetPaging, and
 * module and language lookups combine what the queried servers report.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Controllers;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Report;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.ReportManager;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabReportmoduleconfig;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabReportschedule;

using ReportScheduleItem = Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Report.ReportScheduleItem;
using Type = Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabReportschedule.Type;
using GetReportDefinitionParam = Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.ReportManager.GetReportDefinitionParam;
using GetReportDefinitionPreviewParam = Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.ReportManager.GetReportDefinitionPreviewParam;
using UpdateReportDefinitionByGuid = Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.ReportManager.UpdateReportDefinitionByGuid;

namespace Dalnolio.AntiVirus.Business.Admin.Database.ReportManager
{
    /// <summary>
    /// Declares no fields of its own; every method reaches the servers through the RequestManager
    /// handed to the base class.
    /// </summary>
    public sealed class ReportManagerRequests : MmsRequestClient
    {
        public ReportManagerRequests(RequestManager requestManager)
            : base(requestManager)
        {
        }

        /// <summary>
        /// Builds a single contract object and sends that same instance to every server in
        /// ServerNames. It returns true only when every returned result is non-null with an ID
        /// above zero; if Execute yields no results, All over the empty sequence returns true. The
        /// schedule type is read from ReportDefinition.ScheduleType rather than from the Schedule
        /// object.
        /// </summary>
        public bool AddReportDefinition(Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.AddReportDefinitionParam definition)
        {
            var param = new Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.ReportManager.AddReportDefinitionParam
            {
                MailConfigInfos = definition.MailGroupIDs.Select(item => new MailConfigInfo() { MailGroupId = item }).ToList(),
                ReportConfig = new ReportDocumentConfiguration
                {
                    IsEnabled = definition.ReportDefinition.IsEnabled,
                    Language = definition.ReportDefinition.Language,
                    Title = definition.ReportDefinition.Title,
                    TenantId = definition.ReportDefinition.TenantId,
                    ModuleConfigList = definition.ReportDefinition.Modules.Select(item =>
                        new ReportModuleConfigurationData
                        {
                            BaseQueryId = item.ModuleInfo.BaseQueryID,
                            ModuleFormat = (int)item.ModuleSettings.ModuleFormat,
                            ValueSubstitutionInfo = GetValueSubstitutionInfo(item),
                        }).ToList()
                },
                Schedule = new ReportScheduleItem
                {
                    ScheduleDayOfMonth = definition.Schedule.ScheduleDayOfMonth,
                    ScheduleDayOfWeek = definition.Schedule.ScheduleDayOfWeek,
                    ScheduleHour = definition.Schedule.ScheduleHour,
                    ScheduleMinute = definition.Schedule.ScheduleMinute,
                    ScheduleMonth = definition.Schedule.ScheduleMonth,
                    ScheduleType = (int)definition.ReportDefinition.ScheduleType,
                    ScheduleOnce = definition.Schedule.ExecutionOnceDate,
                    FirstExecutionDate = definition.Schedule.FirstExectionDate,
                }
            };

            // AdditionalRecipients is a comma-separated string whose pieces are appended after the
            // mail-group entries without trimming, so "alpha, beta" produces the recipients
            // "alpha" and " beta".
            if (!string.IsNullOrEmpty(definition.AdditionalRecipients))
            {
                param.MailConfigInfos.AddRange(definition.AdditionalRecipients.Split(',').Select(item => new MailConfigInfo() { Recipient = item }));
            }

            // Each lambda captures the shared param, so all servers receive identical content.
            var actions = definition.ServerNames.Select(p =>
                new TaskParam<IReportManagerWcfController, AddReportDefinitionResult>
                {
                    Server = p,
                    Action = s => s.AddReportDefinition(param)
                }).ToList();

            return RequestManager.Service.Execute(actions).All(r => r.Value != null && r.Value.ID > 0);
        }
        /// <summary>
        /// IDsParam enumerates groups that each carry a ServerName and a list of IDs; every group
        /// becomes one ExecuteReports task on its own server. The return value of Execute is
        /// ignored, so this method reports nothing back to the caller.
        /// </summary>
        public void CreateReport(IDsParam param)
        {
            var actions = param.Select(p =>
                    new TaskParam<IReportManagerWcfController>
                    {
                        Server = p.ServerName,
                        Action = s => s.ExecuteReports(p.IDs)
                    }).ToList();

            RequestManager.Service.Execute(actions);
        }

        /// <summary>
        /// Uses the same per-server grouping as CreateReport: each group's IDs are deleted only on
        /// the server named in that group, and the results are ignored.
        /// </summary>
        public void DeleteReportDefinition(IDsParam param)
        {
            var actions = param.Select(p =>
                    new TaskParam<IReportManagerWcfController>
                    {
                        Server = p.ServerName,
                        Action = s => s.DeleteReportDefinitions(p.IDs)
                    }).ToList();

            RequestManager.Service.Execute(actions);
        }

        /// <summary>
        /// Removes history entries per server group in the same way as DeleteReportDefinition; the
        /// IDs here are passed to DeleteReportHistory rather than to the definition delete.
        /// </summary>
        public void DeleteReportHistory(IDsParam param)
        {
            var actions = param.Select(p =>
                    new TaskParam<IReportManagerWcfController>
                    {
                        Server = p.ServerName,
                        Action = s => s.DeleteReportHistory(p.IDs)
                    }).ToList();

            RequestManager.Service.Execute(actions);
        }

        /// <summary>
        /// Queries only the server named in param and returns the string Value of the result
        /// unchanged.
        /// </summary>
        public string GetExecutedReport(IDParam param)
        {
            return RequestManager.Service.Execute<IReportManagerWcfController, string>(param.ServerName, s => s.GetExecutedReport(param.ID), true, true).Value;
        }

        /// <summary>
        /// Each server clones only the definitions listed in its own group; nothing is returned to
        /// the caller.
        /// </summary>
        public void CloneReportDefinitions(IDsParam param)
        {
            var actions = param.Select(p =>
                    new TaskParam<IReportManagerWcfController>
                    {
                        Server = p.ServerName,
                        Action = s => s.CloneReportDefinitions(p.IDs)
                    }).ToList();

            RequestManager.Service.Execute(actions);
        }

        /// <summary>
        /// Loads one definition from the server named in id and maps it into the admin model. ID
        /// and ServerName come from the request rather than the response, and titles and
        /// descriptions pass through Unescape. Recipients are split back apart, reversing
        /// AddReportDefinition: entries [{MailGroupId 3}, {Recipient "alpha"}, {Recipient "beta"}]
        /// yield UsedMailGroups [3] and AdditionalRecipients "alpha,beta".
        /// </summary>
        public Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.GetReportDefinitionResult GetReportDefinition(IDParam id, string language)
        {
            var report = RequestManager.Service.Execute<IReportManagerWcfController, Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.ReportManager.GetReportDefinitionResult>(id.ServerName, s => s.GetReportDefinition(new GetReportDefinitionParam { ID = id.ID, Language = language }), true, true);
            var result = new Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.GetReportDefinitionResult
            {
                ReportDefinition = new ReportDefinition
                {
                    ID = id.ID,
                    Language = report.Value.ReportDefinition.Language,
                    TenantId = report.Value.ReportDefinition.TenantId,
                    ServerName = id.ServerName,
                    Title = report.Value.ReportDefinition.Title.Unescape(),
                    Modules = new List<ReportModuleDefinition>(),
                    ScheduleType = (Type)report.Value.Schedule.ScheduleType,
                    IsEnabled = report.Value.ReportDefinition.IsEnabled,
                    IsReadOnly = report.Value.ReportDefinition.IsReadOnly,
                    Type = report.Value.ReportDefinition.Type
                },
                UsedMailGroups = report.Value.RecipientInfo.Where(item => item.MailGroupId.HasValue).Select(item => item.MailGroupId.Value).ToList(),
                AdditionalRecipients = string.Join(",", report.Value.RecipientInfo.Where(item => !item.MailGroupId.HasValue).Select(item => item.Recipient)),
                Schedule = new Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.ReportScheduleItem
                {
                    ScheduleDayOfMonth = report.Value.Schedule.ScheduleDayOfMonth,
                    ScheduleDayOfWeek = report.Value.Schedule.ScheduleDayOfWeek,
                    ScheduleHour = report.Value.Schedule.ScheduleHour,
                    ScheduleMinute = report.Value.Schedule.ScheduleMinute,
                    ScheduleMonth = report.Value.Schedule.ScheduleMonth,
                    ExecutionOnceDate = report.Value.Schedule.ScheduleOnce,
                    FirstExectionDate = report.Value.Schedule.FirstExecutionDate
                }
            };

            // Rebuilds each module's info and settings from its stored configuration; a null
            // AvailableModuleFormats is treated as an empty list.
            foreach (var module in report.Value.ReportDefinition.ModuleConfigList)
            {
                var racDef = new ReportModuleDefinition
                {
                    ModuleInfo = new ReportModuleInfo
                    {
                        BaseQueryID = module.BaseQueryId,
                        AvailableModuleFormats = (module.AvailableModuleFormats ?? new List<int>())
                            .Cast<ReportModuleFormat>().ToList(),
                        NeedsTopCount = module.NeedsTopCount,
                        PreviewLimit = module.PreviewLimit,
                        NeedsClientType = module.NeedsClientType,
                        NeedsDateTime = module.NeedsDateTime,
                        Description = module.Description.Unescape(),
                        Title = module.Title.Unescape(),
                        AllowedDueToEdition = module.AllowedDueToEdition,
                        Category = module.Category,
                        IsPatchManagement = module.IsPatchManagement,
                        SupportedClients = new System.Collections.ObjectModel.ObservableCollection<ReportModuleClientType>(module.SupportedClients.Cast<ReportModuleClientType>())
                    },
                    ModuleSettings = new ReportModuleSettings
                    {
                        ModuleFormat = (ReportModuleFormat)module.ModuleFormat,
                    }
                };

                // TopCount is read only for modules that need it; when no TopCount entry exists or
                // its first value is not an integer, TopCount keeps whatever ReportModuleSettings
                // initialised it to.
                if (racDef.ModuleInfo.NeedsTopCount)
                {
                    var topCountParam = module.ValueSubstitutionInfo.ValueTypeInfo?.Find(v => v.Name == "TopCount");
                    if (topCountParam != null && int.TryParse(topCountParam.Values.FirstOrDefault(), out var topCountInt))
                    {
                        racDef.ModuleSettings.TopCount = topCountInt;
                    }
                }

                // ClientType is reset to null first so that it stays null when the module needs no
                // client type or has no ClientTypes entry. An entry whose first value does not
                // parse falls back to All. For example, GetValueSubstitutionInfo stores a null
                // ClientType as "", because a null Nullable<T> formats as an empty string;
                // Enum.TryParse rejects "", so the setting comes back as All.
                racDef.ModuleSettings.ClientType = null;
                if (racDef.ModuleInfo.NeedsClientType && module.ValueSubstitutionInfo.ValueTypeInfo != null)
                {
                    var typeOfClientsParam = module.ValueSubstitutionInfo.ValueTypeInfo.Find(v => v.Name == "ClientTypes");
                    if (typeOfClientsParam != null)
                    {
                        racDef.ModuleSettings.ClientType =
                            Enum.TryParse(typeOfClientsParam.Values.FirstOrDefault(), out ReportModuleClientType ct)
                                ? ct
                                : (ReportModuleClientType?)ReportModuleClientType.All;
                    }
                }

                // DateFrom and DateTo are copied as raw strings, which may be tick counts or $$$
                // tokens exactly as GetValueSubstitutionInfo wrote them.
                if (racDef.ModuleInfo.NeedsDateTime)
                {
                    var dateFrom = module.ValueSubstitutionInfo.ValueTypeInfo?.Find(v => v.Name == "DateFrom");

                    if (dateFrom != null)
                    {
                        racDef.ModuleSettings.DateFrom = dateFrom.Values.FirstOrDefault();
                    }

                    var dateTo = module.ValueSubstitutionInfo.ValueTypeInfo?.Find(v => v.Name == "DateTo");

                    if (dateTo != null)
                    {
                        racDef.ModuleSettings.DateTo = dateTo.Values.FirstOrDefault();
                    }
                }

                result.ReportDefinition.Modules.Add(racDef);
            }

            return result;
        }

        /// <summary>
        /// The return sits inside the loop, so only the first server in serverNames renders the
        /// preview, and an empty list returns string.Empty. The preview configuration carries
        /// language, title, tenant and modules but no schedule or enabled flag.
        /// </summary>
        public string GetReportDefinitionPreview(ReportDefinition report, List<string> serverNames)
        {
            foreach (var serverName in serverNames)
            {
                return RequestManager.Service.Execute<IReportManagerWcfController, string>(serverName,
                    s => s.GetReportDefinitionPreview(new GetReportDefinitionPreviewParam
                    {
                        Report = new ReportDocumentConfiguration
                        {
                            Language = report.Language,
                            Title = report.Title,
                            TenantId = report.TenantId,
                            ModuleConfigList = report.Modules.Select(item =>
                                new ReportModuleConfigurationData
                                {
                                    BaseQueryId = item.ModuleInfo.BaseQueryID,
                                    ModuleFormat = (int)item.ModuleSettings.ModuleFormat,
                                    ValueSubstitutionInfo = GetValueSubstitutionInfo(item)
                                }).ToList()
                        }
                    }), true, true).Value;
            }

            return string.Empty;
        }

        /// <summary>
        /// Works in two rounds. First every server reports its definition count; GetPaging then
        /// turns those counts plus the page index and size into the total and a per-server Limit
        /// and Offset. Only after that are items requested.
        /// </summary>
        public PagedDataResult<ReportDefinition> GetReportDefinitions(Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.GetReportDefinitionsParam param)
        {
            var result = new PagedDataResult<ReportDefinition>();

            // Count must be calculated at each server and summed before at least one item is requested from any of the servers
            var countTasks = param.ServerNames.Select(p =>
                new TaskParam<IReportManagerWcfController, int>
                {
                    Server = p,
                    Action = s => s.GetReportDefinitionsCount()
                }).ToList();

            var countResults = RequestManager.Service.Execute(countTasks);
            // Keyed by the server name that Execute reports; a name that appears twice in the
            // results makes Dictionary.Add throw.
            var countByServer = new Dictionary<string, int>();
            foreach (var countResult in countResults)
            {
                countByServer.Add(countResult.Server, countResult.Value);
            }

            result.TotalCount = GetPaging(countByServer, param.PageIndex, param.PageSize, out var paging);

            // Servers absent from paging, or given a Limit of zero, are skipped, so servers that
            // contribute nothing to this page are not queried for items.
            var tasks = param.ServerNames.Where(x => paging.ContainsKey(x) && paging[x].Limit > 0).Select(p =>
                new TaskParam<IReportManagerWcfController, List<GetReportDefinitionsResult>>
                {
                    Server = p,
                    Action = s => s.GetReportDefinitions(new Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.ReportManager.GetReportDefinitionsParam { PagingLimit = paging[p].Limit, PagingOffset = paging[p].Offset })
                }).ToList();

            var results = RequestManager.Service.Execute(tasks);

            result.PayLoad = new List<ReportDefinition>();
            // Items are appended in the order Execute returns server results, and each item is
            // tagged with its server so later per-server calls can find it.
            foreach (var taskResult in results)
            {
                foreach (var reportDefinition in taskResult.Value)
                {
                    var convertedReport = ReportDefinition.Convert(reportDefinition);
                    convertedReport.ServerName = taskResult.Server;
                    result.PayLoad.Add(convertedReport);
                }
            }

            return result;
        }

        /// <summary>
        /// Reads the history of one definition from one server and converts each entry with that
        /// server's name attached.
        /// </summary>
        public List<ReportHistoryItem> GetReportHistory(IDParam param)
        {
            return RequestManager.Service.Execute<IReportManagerWcfController, List<ReportHistoryResult>>(param.ServerName, s => s.GetReportHistory(param.ID), true, true).Value.Select(item => ReportHistoryItem.Convert(item, param.ServerName)).ToList();
        }

        /// <summary>
        /// Asks every server for its module definitions in the requested language. IntersectAll
        /// turns the per-server BaseQueryId sequences into ids, and only modules whose id is in ids
        /// are kept. DistinctBy keeps the first module seen for each id, so its texts come from the
        /// earliest server in the results.
        /// </summary>
        public List<ReportModuleInfo> GetReportModuleInfos(GetReportModuleInfosParam p)
        {
            var tasks = p.ServerNames.Select(serverName => new TaskParam<IReportManagerWcfController, GetModuleDefinitionsResult>
            {
                Server = serverName,
                Action = s => s.GetModuleDefinitions(p.Language)
            }).ToList();

            var results = RequestManager.Service.Execute(tasks);

            var ids = results.Select(item => item.Value.Modules.Select(m => m.BaseQueryId)).IntersectAll().ToList();

            return results.SelectMany(item => item.Value.Modules.Where(m => ids.Contains(m.BaseQueryId)))
                    .DistinctBy(b => b.BaseQueryId)
                    .Select(item => new ReportModuleInfo
                    {
                        AllowedDueToEdition = item.AllowedDueToEdition,
                        BaseQueryID = item.BaseQueryId,
                        AvailableModuleFormats = item.AvailableModuleFormats.Cast<ReportModuleFormat>().ToList(),
                        NeedsTopCount = item.NeedsTopCount,
                        NeedsClientType = item.NeedsClientType,
                        PreviewLimit = item.PreviewLimit,
                        Description = item.Description.Unescape(),
                        Title = item.Title.Unescape(),
                        NeedsDateTime = item.NeedsDateTime,
                        ForceDateTime = item.ForceDateTime,
                        Category = item.Category,
                        IsPatchManagement = item.IsPatchManagement,
                        SupportedClients = new System.Collections.ObjectModel.ObservableCollection<ReportModuleClientType>(item.SupportedClients.Cast<ReportModuleClientType>())
                    }).ToList();
        }

        /// <summary>
        /// Sends a partial update to the single server named in ReportDefinition.ServerName. When
        /// MailGroupIDs or Modules is null, the matching list is sent as null, and a null Schedule
        /// leaves param.Schedule unset. Unlike AddReportDefinition, this also sends Type and
        /// IsReadOnly.
        /// </summary>
        public void UpdateReportDefinition(Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.UpdateReportDefinitionParam definition)
        {
            var param = new Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.ReportManager.UpdateReportDefinitionParam
            {
                ReportDocumentID = definition.ReportDefinition.ID,
                MailConfigInfos = definition.MailGroupIDs?.Select(item => new MailConfigInfo() { MailGroupId = item }).ToList(),
                ReportConfig = new ReportDocumentConfiguration
                {
                    Language = definition.ReportDefinition.Language,
                    Title = definition.ReportDefinition.Title,
                    TenantId = definition.ReportDefinition.TenantId,
                    IsEnabled = definition.ReportDefinition.IsEnabled,
                    Type = definition.ReportDefinition.Type,
                    IsReadOnly = definition.ReportDefinition.IsReadOnly,
                    ModuleConfigList = definition.ReportDefinition.Modules?.Select(item => new ReportModuleConfigurationData
                    {
                        BaseQueryId = item.ModuleInfo.BaseQueryID,
                        ModuleFormat = (int)item.ModuleSettings.ModuleFormat,
                        ValueSubstitutionInfo = GetValueSubstitutionInfo(item),
                    }).ToList()
                }
            };

            if (definition.Schedule != null)
            {
                param.Schedule = new ReportScheduleItem
                {
                    ScheduleDayOfMonth = definition.Schedule.ScheduleDayOfMonth,
                    ScheduleDayOfWeek = definition.Schedule.ScheduleDayOfWeek,
                    ScheduleHour = definition.Schedule.ScheduleHour,
                    ScheduleMinute = definition.Schedule.ScheduleMinute,
                    ScheduleMonth = definition.Schedule.ScheduleMonth,
                    ScheduleType = (int)definition.ReportDefinition.ScheduleType,
                    ScheduleOnce = definition.Schedule.ExecutionOnceDate,
                    FirstExecutionDate = definition.Schedule.FirstExectionDate,
                };
            }

            // Because of the null-conditional call, additional recipients are appended only when
            // MailGroupIDs was given; with a null MailGroupIDs they are not sent at all.
            if (!string.IsNullOrEmpty(definition.AdditionalRecipients))
            {
                param.MailConfigInfos?.AddRange(definition.AdditionalRecipients.Split(',').Select(item => new MailConfigInfo() { Recipient = item }));
            }

            RequestManager.Service.Execute<IReportManagerWcfController>(definition.ReportDefinition.ServerName, s => s.UpdateReportDefinition(param),
                true, true);
        }

        /// <summary>
        /// Returns each LanguageCode whose integer value appears in every server's list. With
        /// servers reporting [1,2] and [2,3], only the code whose value is 2 survives, and only if
        /// LanguageCode defines it. An empty serverNames makes All true for every code, so all
        /// codes are returned.
        /// </summary>
        public List<LanguageCode> GetAvailableReportLanguageCodes(List<string> serverNames)
        {
            var actions = serverNames.Select(server => new TaskParam<IReportManagerWcfController, List<int>>
            {
                Server = server,
                Action = s => s.GetAvailableLanguages()
            }).ToList();

            var results = RequestManager.Service.Execute(actions);

            // The cast to int[] works only while LanguageCode's underlying type is int; any other
            // underlying type makes it throw InvalidCastException.
            var reportLanags = new List<int>((int[])Enum.GetValues(typeof(LanguageCode)));

            return reportLanags.Where(lang => results.All(r => r.Value.Contains(lang)))
                .Cast<LanguageCode>().ToList();
        }
        /// <summary>
        /// For each server, builds a midnight schedule (hour and minute "0") from the chosen type
        /// and updates the definition identified by Guid, using the wizard's mail configuration.
        /// The schedule is recomputed from DateTime.Now on each loop pass.
        /// </summary>
        public void UpdateReportDefinitionByStartupWizard(UpdateReportDefinitionByGuid definition)
        {
            foreach (var serverName in definition.ServerNames)
            {
                // Build schedule
                var schedule = new ReportScheduleItem
                {
                    ScheduleType = (int)definition.ScheduleType,
                    ScheduleHour = "0",
                    ScheduleMinute = "0",
                };

                // Schedule types other than the four handled here leave day and month unset, so
                // only ScheduleType, hour and minute are sent.
                switch (definition.ScheduleType)
                {
                    // The first run falls on tomorrow. DayOfWeek numbers Sunday as 0, so running
                    // this on a Saturday stores "0" as the day of week.
                    case Type.Daily:
                        var sDaily = DateTime.Now.AddDays(1);
                        schedule.ScheduleDayOfMonth = sDaily.Day.ToString();
                        schedule.ScheduleDayOfWeek = ((int)sDaily.DayOfWeek).ToString();
                        schedule.ScheduleMonth = sDaily.Month.ToString();
                        break;
                    // The first run falls on the next Monday; the day of week is always stored as
                    // Monday's value, 1.
                    case Type.Weekly:
                        var sWeekly = CalculateNextMonday();
                        schedule.ScheduleDayOfMonth = sWeekly.Day.ToString();
                        schedule.ScheduleDayOfWeek = ((int)DayOfWeek.Monday).ToString(); // "1" stands for Monday. This is how the UI identifies it. 
                        schedule.ScheduleMonth = sWeekly.Month.ToString();
                        break;
                    // Only the month is derived. In December, AddMonths(1) yields month 1, and no
                    // year is stored with it.
                    case Type.Monthly:
                        schedule.ScheduleDayOfMonth = 1.ToString(); // fire at first day of every month
                        schedule.ScheduleDayOfWeek = 1.ToString();
                        schedule.ScheduleMonth = DateTime.Now.AddMonths(1).Month.ToString(); // first time fire at the beginning of next month no matter how close and fire on 1st day of every month after that
                        break;
                    // Day 1 of the month returned by CalculateFirstDayOfNextQuarter, so the first
                    // run lands on a quarter boundary.
                    case Type.Quarterly:
                        var firstDayOfNextQuarter = CalculateFirstDayOfNextQuarter();
                        schedule.ScheduleDayOfMonth = 1.ToString(); // fire at first day of the quarter
                        schedule.ScheduleDayOfWeek = 1.ToString();
                        schedule.ScheduleMonth = firstDayOfNextQuarter.Month.ToString();
                        break;
                }

                
                // The same Guid and mail configuration go to every server; only the schedule
                // object is rebuilt on each pass.
                var param = new UpdateReportDefinitionByGuidParam
                {
                    Guid = definition.Guid,
                    MailConfigInfos = definition.MailConfigInfos,
                    Schedule = schedule
                };

                RequestManager.Service.Execute<IReportManagerWcfController>(serverName, s => s.UpdateReportDefinitionByGuid(param), true, true);
            }
        }

        #region Helpers

        /// <summary>
        /// Quarter is (month - 1) / 3 + 1 in integer math. For month 5 that gives quarter 2, and 2
        /// % 4 * 3 + 1 = 7, so the result is the first of month 7 in the same year. For month 11 it
        /// gives quarter 4, so the year is incremented and 4 % 4 * 3 + 1 = 1 gives month 1.
        /// </summary>
        private static DateTime CalculateFirstDayOfNextQuarter()
        {
            var currentQuarter = (DateTime.Now.Month - 1) / 3 + 1;
            var year = DateTime.Now.Year;
            if (currentQuarter == 4)
            {
                year++;
            }

            return new DateTime(year, currentQuarter % 4 * 3 + 1, 1);
        }

        /// <summary>
        /// DayOfWeek runs from Sunday 0 to Saturday 6. On a Wednesday (3), (1 - 3 + 7) % 7 = 5 days
        /// ahead lands on Monday. On a Monday the result is 0 and is bumped to 7, so the date is
        /// never today. The time of day is kept, but the caller uses only Day and Month.
        /// </summary>
        private static DateTime CalculateNextMonday()
        {
            var daysUntilMonday = (1 - (int)DateTime.Now.DayOfWeek + 7) % 7;
            if (daysUntilMonday == 0)
            {
                daysUntilMonday = 7;
            }
            return DateTime.Now.AddDays(daysUntilMonday);
        }

        /// <summary>
        /// Adds one entry per parameter the module declares, in the order TopCount, ClientTypes,
        /// DateFrom, DateTo. The names and value formats must match what GetReportDefinition looks
        /// up. AddReportDefinition, GetReportDefinitionPreview and UpdateReportDefinition all
        /// serialise modules through here.
        /// </summary>
        private ValueSubstitutionInfo GetValueSubstitutionInfo(ReportModuleDefinition item)
        {
            var info = new ValueSubstitutionInfo
            {
                ValueTypeInfo = new List<ValueTypeInfo>()
            };

            if (item.ModuleInfo.NeedsTopCount)
            {
                info.ValueTypeInfo.Add(new ValueTypeInfo
                {
                    Name = "TopCount",
                    TypeCode = (int)TypeCode.Int32,
                    Values = new List<string> { item.ModuleSettings.TopCount.ToString() },
                    DefaultValue = "10"
                });
            }

            // A null ClientType is written as an empty string, which GetReportDefinition later
            // reads back as All.
            if (item.ModuleInfo.NeedsClientType)
            {
                info.ValueTypeInfo.Add(new ValueTypeInfo
                {
                    Name = "ClientTypes",
                    TypeCode = (int)TypeCode.String,
                    Values = new List<string> { item.ModuleSettings.ClientType.ToString() },
                    DefaultValue = ReportModuleClientType.All.ToString()
                });
            }

            // An empty DateFrom is replaced by the tick count of DateTimeEx.MinValue. Values
            // beginning with "$$$" are typed as String and all others as DateTime, so a
            // caller-supplied tick string is typed as DateTime.
            if (item.ModuleInfo.NeedsDateTime)
            {
                var dateFrom = string.IsNullOrEmpty(item.ModuleSettings.DateFrom) ? DateTimeEx.MinValue.Ticks.ToString() : item.ModuleSettings.DateFrom;
                info.ValueTypeInfo.Add(new ValueTypeInfo
                {
                    Name = "DateFrom",
                    TypeCode = dateFrom.StartsWith("$$$") ? (int)TypeCode.String : (int)TypeCode.DateTime,
                    Values = new List<string> { dateFrom },
                    DefaultValue = DateTimeEx.MinValue.Ticks.ToString()
                });

                // An empty DateTo is replaced with the "$$$Day_0$$$" token, which the StartsWith
                // check below then types as String, while DefaultValue still holds the tick count
                // of DateTimeEx.MaxValue.
                var dateTo = !string.IsNullOrEmpty(item.ModuleSettings.DateTo) ? item.ModuleSettings.DateTo : "$$$Day_0$$$";
                info.ValueTypeInfo.Add(new ValueTypeInfo
                {
                    Name = "DateTo",
                    TypeCode = dateTo.StartsWith("$$$") ? (int)TypeCode.String : (int)TypeCode.DateTime,
                    Values = new List<string> { dateTo },
                    DefaultValue = DateTimeEx.MaxValue.Ticks.ToString()
                });
            }

            return info;
        }

        #endregion
    }
}
