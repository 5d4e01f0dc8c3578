/*
 * Sends update-related requests over the IUpdateWcfController contract to one or more named
 * servers and turns the replies into admin-side settings models. Write operations build one
 * TaskParam per server and hand the list to RequestManager.Service.Execute. Read operations that
 * cover several servers fold each server's converted reply through ObjectComparer.UpdateDiff,
 * starting from null, so the caller gets one combined object. Single-server reads call the Execute
 * overload that takes a server name, a lambda and two true flags, and then read its Value. Engine
 * lists come from GetEngines and are turned into display strings through GetUpdateVersion and
 * GetDisplayEngineVersion.
 */
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.ServerSettings;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Server;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Update;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Controllers;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using UpdateKind = Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.UpdateKind;
using UpdateServerSettings = Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Server.UpdateServerSettings;
namespace Dalnolio.AntiVirus.Business.Admin.Database.Update
{
    public sealed class UpdateRequests : MmsRequestClient
    {
        /// <summary>
        /// Appended after the version string by GetDisplayEngineVersion, so these act as suffixes
        /// despite the name; which one is used depends on whether the engine type is in
        /// UpdateTypeLists.Engines64Bit.
        /// </summary>
        public const string VisualPrefix64Bit = "_(64 Bit)";
        public const string VisualPrefix32Bit = "_(32 Bit)";

        public UpdateRequests(RequestManager requestManager)
            : base(requestManager)
        {
        }
        /// <summary>
        /// Returns the union of the A and B engine types across all given servers, so a type
        /// reported by several servers appears once.
        /// </summary>
        public Infrastructure.Server.GetEnginesResult GetEngines(List<string> servers)
        {
            var tasks = new List<TaskParam<IUpdateWcfController, GetAvailableEnginesResult>>();
            foreach (var server in servers)
            {
                var task = new TaskParam<IUpdateWcfController, GetAvailableEnginesResult>
                {
                    Server = server,
                    Action = s => s.GetAvailableEngines()
                };
                tasks.Add(task);
            }

            // One GetAvailableEngines request per server; each result is read back through its
            // Value.
            var result = RequestManager.Service.Execute(tasks);
            var engA = new HashSet<UpdateType>();
            var engB = new HashSet<UpdateType>();
            // With an empty server list the loop never runs, so SysSecVersion stays empty and both
            // engine lists are empty.
            var sysSecVersion = String.Empty;
            for (int i = 0; i < result.Count; ++i)
            {
                engA.UnionWith(result[i].Value.AvailableEnginesA.Cast<UpdateType>());
                engB.UnionWith(result[i].Value.AvailableEnginesB.Cast<UpdateType>());
                // Overwritten on every pass, so only the SysSecVersion of the last result
                // survives; with servers "a" and "b" the value from "b" is returned.
                sysSecVersion = result[i].Value.SysSecVersion;
            }
            return new Infrastructure.Server.GetEnginesResult { EnginesA = engA.ToList(), EnginesB = engB.ToList(), SysSecVersion = sysSecVersion };
        }

        public void PerformManualUpdate(IDsParam param, bool program)
        {
            // Each entry of param pairs a server name with its own IDs, so each server is asked to
            // update only its own IDs; the program flag is the same for all of them.
            var tasks = param.Select(server => new TaskParam<IUpdateWcfController>
            {
                Server = server.ServerName,
                Action = s => s.PerformManualUpdate(server.IDs, program)
            }).ToList();
            RequestManager.Service.Execute(tasks);
        }

        /// <summary>
        /// Queries the servers one after another rather than through a task list, and passes
        /// serverSettings.Param as the isSecondaryMms flag of GetSettingUpdateAuth.
        /// </summary>
        public UpdateServerSettings GetUpdateServerSettings(ServerSettingsContainer<bool> serverSettings)
        {
            object result = null;
            foreach (var serverName in serverSettings.ServerNames)
            {
                result = ObjectComparer.UpdateDiff(result, GetSettingUpdateAuth(serverName, serverSettings.Param));
            }
            var castedResult = result as UpdateServerSettings;
            // If there are no server names, or the fold does not end in an UpdateServerSettings,
            // the defaults are returned instead of null.
            return castedResult ?? UpdateServerSettings.GetDefaults();
        }

        public void ApplyApplicationFilesUpdateSettings(ServerSettingsContainer<ApplicationFilesUpdateSettingsItem> settings)
        {
            var tasks = settings.ServerNames.Select(server => new TaskParam<IUpdateWcfController>
            {
                Server = server,
                Action = s => s.SetProgramFilesUpdateSchedule(settings.Param.Schedule.Convert()),
            }).ToList();
            RequestManager.Service.Execute(tasks);
        }

        public DateTime GetLastSignatureUpdateTime(string serverName)
        {
            var result = RequestManager.Service.Execute(serverName, (IUpdateWcfController s) => s.GetLastSignatureUpdateTime(), true, true).Value;
            // When the server reports the minimum DateTime, the time is instead taken from the
            // versions of two engine types, and GetNewestEngineDate picks the newer one.
            if (result.IsMinValue())
            {
                var vdf = GetUpdateVersion(serverName, UpdateType.VdfEngines64bitX64Bit);
                var sig = GetUpdateVersion(serverName, UpdateType.SigEnginesSysSec);
                result = Converter.GetNewestEngineDate(vdf, sig);
            }
            return result;
        }

        public void DoInternetUpdate(DoInternetUpdateParam param)
        {
            // Only UpdateKind.Program requests a client update; any other kind passes false to
            // StartInternetUpdate.
            var clientUpdate = param.UpdateKind == UpdateKind.Program;
            var tasks = param.ServerNames.Select(server => new TaskParam<IUpdateWcfController>
            {
                Server = server,
                Action = s => s.StartInternetUpdate(clientUpdate)
            }).ToList();
            RequestManager.Service.Execute(tasks);
        }

        public void SetUpdateStatusInDb(UpdateStatusParam param, List<string> serverNames)
        {
            // The same UpdateStatusParam is converted and sent to every listed server.
            var tasks = serverNames.Select(server => new TaskParam<IUpdateWcfController>
            {
                Server = server,
                Action = s => s.SetUpdateStatus(param.Convert())
            }).ToList();
            RequestManager.Service.Execute(tasks);
        }

        public void SetStepwiseUpdateSettings(List<string> serverNames, StepwiseUpdateSettingsItem settings)
        {
            var tasks = serverNames.Select(server => new TaskParam<IUpdateWcfController>
            {
                Server = server,
                Action = s => s.SetStepwiseUpdateSettings(settings.Convert())
            }).ToList();
            RequestManager.Service.Execute(tasks);
        }

        public StepwiseUpdateSettingsItem GetStepwiseUpdateSettings(IEnumerable<string> serverNames)
        {
            // StepwiseUpdateSettingsItem must be a reference type for the as-cast below to
            // compile, so this starts the fold at null, just like the other getters.
            object result = default(StepwiseUpdateSettingsItem);           
            foreach (var res in RequestManager.Service.Execute(serverNames.Select(serverName => new TaskParam<IUpdateWcfController, StepwiseUpdateSettings>
            {
                Server = serverName,
                Action = s => s.GetStepwiseUpdateSettings()
            }).ToList()))
            {
                var stat = StepwiseUpdateSettingsItem.Convert(res.Value);
                result = ObjectComparer.UpdateDiff(result, stat);
            }
            // With no servers the fold stays null, and GetDefault(true) supplies the result.
            return result as StepwiseUpdateSettingsItem ?? StepwiseUpdateSettingsItem.GetDefault(true);
        }

        /// <summary>
        /// Makes two plus one per engine sequential requests to the one server: save count, engine
        /// list, then GetReleasedUpdates for each distinct engine type.
        /// </summary>
        public RollbackSettings GetEngineRollbackSettings(string server)
        {
            var saveCount = RequestManager.Service.Execute(server, (IUpdateWcfController s) => s.GetUpdateRollback(), true, true);
            var engineInfos = RequestManager.Service.Execute(server, (IUpdateWcfController s) => s.GetAvailableEngines(), true, true);
            var result = new RollbackSettings { RollbackSaveCount = saveCount.Value, RollbackItems = new List<RollbackItem>() };
            // Union drops an engine that is listed in both A and B, so it gets only one rollback
            // item.
            foreach (var engine in engineInfos.Value.AvailableEnginesA.Union(engineInfos.Value.AvailableEnginesB))
            {
                var item = RequestManager.Service.Execute(server, (IUpdateWcfController s) => s.GetReleasedUpdates((int)engine), true, true);
                result.RollbackItems.Add(
                    new RollbackItem
                    {
                        EngineType = (UpdateType)engine,
                        BlockUpdateDate = item.Value.InvalidateUntil,
                        BlockUpdateEnabled = item.Value.InvalidateNew,
                        Items = item.Value.Items.Select(item1 => new RollbackVersionItem
                        {
                            Date = item1.Date,
                            Invalid = item1.Invalid,
                            ServerName = server,
                            Version = item1.Version
                        }
                        ).ToList()
                    }
                );
            }
            return result;
        }

        public void SetEngineRollbackSettings(string server, RollbackSettings settings)
        {
            // A null RollbackSaveCount leaves the server's save count unchanged, and only a
            // present value is sent.
            if (settings.RollbackSaveCount != null)
            {
                RequestManager.Service.Execute(server, (IUpdateWcfController s) => s.SetUpdateRollback(settings.RollbackSaveCount.Value), true, true);
            }
            if (settings.RollbackItems != null)
            {
                // One UpdateReleasedUpdates request per rollback item, sent to the same server.
                foreach (var item in settings.RollbackItems)
                {
                    RequestManager.Service.Execute(server,
                        (IUpdateWcfController s) => s.UpdateReleasedUpdates(new UpdateReleasedUpdatesParam
                        {
                            InvalidateNew = item.BlockUpdateEnabled,
                            InvalidateUntil = item.BlockUpdateDate,
                            Type = (int)item.EngineType,
                            Items = item.Items != null ? item.Items.Where(item1 => item1.Invalid.HasValue)
                                                                .Select(item1 =>
                                                                    new ReleasedUpdateItem
                                                                    {
                                                                        Version = item1.Version,
                                                                        Invalid = item1.Invalid.Value,
                                                                        Date = item1.Date
                                                                    }).ToList() : null
                        })
                        , true, true);
                }
            }
        }

        /// <summary>
        /// Returns the server's version string for one update type; the type travels over the
        /// contract as its int value.
        /// </summary>
        private string GetUpdateVersion(string serverName, UpdateType type)
        {
            return RequestManager.Service.Execute(serverName, (IUpdateWcfController s) => s.GetUpdateVersion((int)type), true, true).Value;
        }

        /// <summary>
        /// Unlike the other multi-server getters this one has no default, so with an empty server
        /// list or a fold that is not an ApplicationFilesUpdateSettingsItem it returns null.
        /// </summary>
        public ApplicationFilesUpdateSettingsItem GetApplicationFilesUpdateSettings(List<string> serverNames)
        {
            var tasks = serverNames.Select(server => new TaskParam<IUpdateWcfController, GetProgramFilesUpdateSettingsResult>
            {
                Server = server,
                Action = s => s.GetProgramFilesUpdateSettings()
            }).ToList();
            var results = RequestManager.Service.Execute(tasks);
            object result = null;
            foreach (var res in results)
            {
                var stat = ApplicationFilesUpdateSettingsItem.Convert(res.Value);
                // Adds the Program version of the server that produced this result (res.Server),
                // one extra request per server, before the result takes part in the fold.
                stat.CurrentVersion = GetUpdateVersion(res.Server, UpdateType.Program);
                result = ObjectComparer.UpdateDiff(result, stat);
            }
            return result as ApplicationFilesUpdateSettingsItem;
        }

        public UpdateServerSettings GetSettingUpdateAuth(string serverName, bool isSecondaryMms = false)
        {
            // isSecondaryMms is passed straight through to GetUpdateServerSettings on the server.
            return UpdateServerSettings.Convert(
                RequestManager.Service.Execute(serverName, (IUpdateWcfController s) => s.GetUpdateServerSettings(isSecondaryMms), true, true).Value);
        }

        public void ApplyUpdateServerSettings(UpdateServerSettings settings, List<string> serverNames)
        {
            // The same settings object is converted inside the lambda for every server it is
            // applied to.
            var tasks = serverNames.Select(server => new TaskParam<IUpdateWcfController>
            {
                Server = server,
                Action = s => s.SetUpdateServerSettings(settings.Convert())
            }).ToList();
            RequestManager.Service.Execute(tasks);
        }

        public void ApplySignatureUpdateSettings(ServerSettingsContainer<SignatureFilesUpdateSettingsItem> p)
        {
            var tasks = p.ServerNames.Select(server => new TaskParam<IUpdateWcfController>
            {
                Server = server,
                Action = s => s.SetSignatureUpdateSettings(p.Param.Convert())
            }).ToList();
            RequestManager.Service.Execute(tasks);
        }

        public SignatureFilesUpdateSettingsItem GetSignatureUpdateSettings(List<string> serverNames)
        {
            var tasks = serverNames.Select(server => new TaskParam<IUpdateWcfController, SignatureUpdateSettings>
            {
                Server = server,
                Action = s => s.GetSignatureUpdateSettings()
            }).ToList();
            var results = RequestManager.Service.Execute(tasks);
            object result = null;
            // Engine info is fetched once for all servers, so every folded item carries the same
            // SysSecVersion, the one from the last server in GetEngines.
            var enginesInfo = RequestManager.UpdateRequests.GetEngines(serverNames);
            foreach (var res in results)
            {
                var stat = SignatureFilesUpdateSettingsItem.Convert(res.Value);
                // Engine lists are reset to empty on each item before folding, so per-server
                // engine data never takes part in the comparison and the lists are filled only
                // after the fold.
                stat.EnginesA = new List<string>();
                stat.EnginesB = new List<string>();
                stat.SysSecVersion = enginesInfo.SysSecVersion;
                result = ObjectComparer.UpdateDiff(result, stat);
            }
            var type = result as SignatureFilesUpdateSettingsItem;
            // Adds one display string for each engine and server pair, engine by engine; two
            // engines and three servers give six entries in EnginesA.
            foreach (var engine in enginesInfo.EnginesA)
            {
                foreach (var server in serverNames)
                {
                    // If the fold did not produce a SignatureFilesUpdateSettingsItem, the
                    // null-conditional skips the whole call, including the version request, and
                    // null is returned.
                    type?.EnginesA.Add(GetDisplayEngineVersion(server, engine));
                }
            }
            foreach (var engine in enginesInfo.EnginesB)
            {
                foreach (var server in serverNames)
                {
                    type?.EnginesB.Add(GetDisplayEngineVersion(server, engine));
                }
            }

            return type;
        }

        /// <summary>
        /// Engines outside EnginesSupportedA keep their bare version, and supported ones get a
        /// bitness suffix: version "1.2" of a 64-bit type becomes "1.2_(64 Bit)", and otherwise
        /// "1.2_(32 Bit)".
        /// </summary>
        private string GetDisplayEngineVersion(string serverName, UpdateType type)
        {
            var version = RequestManager.UpdateRequests.GetUpdateVersion(serverName, type);
            if (UpdateTypeLists.EnginesSupportedA.Contains(type))
            {
                if (UpdateTypeLists.Engines64Bit.Contains(type))
                {
                    return version += VisualPrefix64Bit;
                }
                version += VisualPrefix32Bit;
            }
            return version;
        }

        public void MigrateSources(IDsParam sources)
        {
            var tasks = sources.Select(server => new TaskParam<IUpdateWcfController>
            {
                Server = server.ServerName,
                Action = s => s.MigrateSources(server.IDs.ToArray())
            }).ToList();
            RequestManager.Service.Execute(tasks);
        }
    }
}
