/*
 * Turns patch-management calls from the admin side into per-server requests and merges the answers
 * into single results. Every public method builds one TaskParam per server named in its ID
 * parameter, whose action calls IPatchingWcfController on that server with only that server's IDs.
 * The whole list then goes to RequestManager.Service.Execute in one call. Paged lists take two
 * rounds, counts and then slices. The Convert overloads map the returned DTOs to admin models and
 * stamp each row with the name of the server that sent it, while settings are folded across
 * servers with ObjectComparer.UpdateDiff.
 */
using System.Collections.Generic;
using System.Linq;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Patching;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Settings;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Patching;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Controllers;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Patching
{
    /// <summary>
    /// Patch management across the servers: each request goes to the servers its IDs name, and
    /// their answers are merged.
    /// </summary>
    public sealed class PatchingRequests : MmsRequestClient
    {
        /// <summary>
        /// All requests go through the RequestManager handed to the base class; this type declares
        /// no fields of its own.
        /// </summary>
        public PatchingRequests(RequestManager requestManager)
            : base(requestManager)
        {
        }

        /// <summary>
        /// Works in two rounds like the log pages: the servers count first, then each delivers its
        /// share of the page.
        /// </summary>
        public GetPatchingOverviewResult GetPatchingOverview(GetPatchingOverviewParam param)
        {
            // Round one asks each server only how many overview rows its IDs match, under the same
            // PendingAndCriticalOnly filter that round two uses, so counts and slices agree.
            var counts = RequestManager.Service.Execute(param.NetgroupIDs.Select(server => new TaskParam<IPatchingWcfController, int>
            {
                Server = server.ServerName,
                Action = s => s.GetPatchingOverviewCount(server.IDs, param.PendingAndCriticalOnly)
            }).ToList());

            // HasPendingPatchDownloads sends its own round of requests to the same servers before
            // the slices are fetched, so one overview costs three rounds in all.
            var result = new GetPatchingOverviewResult
            {
                Items = new PagedDataResult<PatchingOverviewItem>(),
                HasPendingPatchDownloads = HasPendingPatchDownloads(param.NetgroupIDs)
            };
            // GetPaging takes the per-server counts, returns the total the pager shows and fills
            // paging with an offset and limit per server name. ToDictionary throws if two entries
            // in NetgroupIDs carry the same server name, so each server must appear once.
            result.Items.TotalCount = GetPaging(counts.ToDictionary(task => task.Server, task => task.Value), param.PageIndex, param.PageSize, out var paging);

            // Round two can only be built after paging exists, because each task needs its
            // server's slice.
            var pages = new List<TaskParam<IPatchingWcfController, List<PatchingOverviewItemDto>>>();
            foreach (var server in param.NetgroupIDs)
            {
                // Servers with no share of this page are not called.
                if (!paging.ContainsKey(server.ServerName) || paging[server.ServerName].Limit == 0)
                    continue;

                // Copied into a local inside the loop so each lambda captures its own slice; the
                // lambdas run later, inside Execute.
                var limit = paging[server.ServerName];
                pages.Add(new TaskParam<IPatchingWcfController, List<PatchingOverviewItemDto>>
                {
                    Server = server.ServerName,
                    Action = s => s.GetPagedPatchingOverview(server.IDs, param.PendingAndCriticalOnly, limit.Offset, limit.Limit)
                });
            }

            // Rows are appended task by task in the order Execute returns them, each tagged with
            // its server; nothing here re-sorts them across servers.
            foreach (var task in RequestManager.Service.Execute(pages))
                result.Items.PayLoad.AddRange(task.Value.Select(item => Convert(item, task.Server)));

            return result;
        }

        /// <summary>
        /// Asks only the one named server, passing the netgroup and patch IDs as they are, and tags
        /// each row with that server's name.
        /// </summary>
        public List<PatchingOverviewItem> GetSupersededOverview(GetSupersededOverviewParam param)
        {
            // The lambda parameter is typed so the single-server Execute overload can infer the
            // controller type.
            var result = RequestManager.Service.Execute(param.ServerName, (IPatchingWcfController s) => s.GetSupersededOverview(param.NetgroupID, param.PatchID));
            return result.Value.Select(item => Convert(item, param.ServerName)).ToList();
        }

        /// <summary>
        /// True when any of the servers reports it.
        /// </summary>
        public bool HasDisabledPatchManagement(IDsParam netgroupIDs)
        {
            // The bool answers are OR-ed through Any, so a single true wins; when no server
            // answers true the result is false.
            return RequestManager.Service.Execute(netgroupIDs.Select(server => new TaskParam<IPatchingWcfController, bool>
            {
                Server = server.ServerName,
                Action = s => s.HasDisabledPatchManagement(server.IDs)
            }).ToList()).Any(task => task.Value);
        }

        /// <summary>
        /// Works in two rounds like GetPatchingOverview.
        /// </summary>
        public GetPatchSignaturesResult GetPatchSignatures(NetgroupPagingContainer<GetPatchSignaturesParam> param)
        {
            // Each server's filter is built from the same payload but with only that server's
            // netgroup IDs; round two rebuilds it the same way, so counts and slices use identical
            // filters.
            var counts = RequestManager.Service.Execute(param.NetgroupIDs.Select(server => new TaskParam<IPatchingWcfController, int>
            {
                Server = server.ServerName,
                Action = s => s.GetPatchSignaturesCount(Convert(param.Payload, server.IDs))
            }).ToList());

            var result = new GetPatchSignaturesResult
            {
                Signatures = new List<PatchSignature>(),
                HasPendingPatchDownloads = HasPendingPatchDownloads(param.NetgroupIDs)
            };
            // As in GetPatchingOverview, the total goes to the result and paging supplies each
            // server's offset and limit; a repeated server name makes ToDictionary throw.
            result.TotalCount = GetPaging(counts.ToDictionary(task => task.Server, task => task.Value), param.PageIndex, param.PageSize, out var paging);

            var pages = new List<TaskParam<IPatchingWcfController, List<PatchSignatureDto>>>();
            foreach (var server in param.NetgroupIDs)
            {
                if (!paging.ContainsKey(server.ServerName) || paging[server.ServerName].Limit == 0)
                    continue;

                var limit = paging[server.ServerName];
                pages.Add(new TaskParam<IPatchingWcfController, List<PatchSignatureDto>>
                {
                    Server = server.ServerName,
                    Action = s => s.GetPagedPatchSignatures(Convert(param.Payload, server.IDs), limit.Offset, limit.Limit)
                });
            }

            foreach (var task in RequestManager.Service.Execute(pages))
                result.Signatures.AddRange(task.Value.Select(item => Convert(item, task.Server)));

            return result;
        }

        public List<PatchSignature> GetPatchSignaturesByIDs(IDsParam ids)
        {
            // No paging here: every server returns all signatures for its IDs, and SelectMany
            // flattens the lists into one, each row tagged with its server.
            return RequestManager.Service.Execute(ids.Select(server => new TaskParam<IPatchingWcfController, List<PatchSignatureDto>>
            {
                Server = server.ServerName,
                Action = s => s.GetPatchSignaturesByIds(server.IDs)
            }).ToList()).SelectMany(task => task.Value.Select(item => Convert(item, task.Server))).ToList();
        }

        public List<PatchSignature> GetSupersededPatches(IDParam id, GetPatchSignaturesParam param)
        {
            // The filter is built with null netgroup IDs because the single ID travels as its own
            // argument; only the server in id is asked.
            var result = RequestManager.Service.Execute(id.ServerName, (IPatchingWcfController s) => s.GetSupersededPatches(id.ID, Convert(param, null)));
            return result.Value.Select(item => Convert(item, id.ServerName)).ToList();
        }

        public void BlacklistPatches(BlacklistPatchParam param)
        {
            // The same Blacklist flag goes to every server with that server's IDs; no value comes
            // back and nothing is merged.
            RequestManager.Service.Execute(param.IDs.Select(server => new TaskParam<IPatchingWcfController>
            {
                Server = server.ServerName,
                Action = s => s.BlacklistPatches(server.IDs, param.Blacklist)
            }).ToList());
        }

        public void SetPatchPriority(SetPatchPriorityParam param)
        {
            // Same shape as BlacklistPatches: one Priority for all servers, each given only its
            // own IDs.
            RequestManager.Service.Execute(param.IDsParam.Select(server => new TaskParam<IPatchingWcfController>
            {
                Server = server.ServerName,
                Action = s => s.SetPatchPriority(server.IDs, param.Priority)
            }).ToList());
        }

        /// <summary>
        /// Merges the servers' settings the way the other settings pages do: a value that differs
        /// between them becomes null, and the conflict flags of the server of the selected item
        /// are kept.
        /// </summary>
        public GetPatchSettingsResult GetPatchSettings(GetSettingsParam param)
        {
            // Every server in AllItems is asked, but only the one whose name matches
            // SelectedItem.ServerName per EqualsI gets the selected ID; the others get null.
            var results = RequestManager.Service.Execute(param.AllItems.Select(server => new TaskParam<IPatchingWcfController, GetPatchSettingsDto>
            {
                Server = server.ServerName,
                Action = s => s.GetPatchSettings(server.IDs, server.ServerName.EqualsI(param.SelectedItem.ServerName) ? param.SelectedItem.ID : (int?)null)
            }).ToList());

            // diff starts null and is folded with each server's settings; Convert turns a null
            // Settings DTO into null before it reaches UpdateDiff.
            object diff = null;
            var result = new GetPatchSettingsResult { ConflictingClients = new List<DiffNetgroupItem>() };
            foreach (var task in results)
            {
                diff = ObjectComparer.UpdateDiff(diff, Convert(task.Value.Settings), true);
                // Only the selected server's conflict flags are OR-ed in; flags from the other
                // servers are ignored, though their settings still take part in the diff above.
                if (task.Server.EqualsI(param.SelectedItem.ServerName))
                {
                    result.ActivatePatchManagementConflict |= task.Value.ActivatePatchManagementConflict;
                    result.AutoPatchModeConflict |= task.Value.AutoPatchModeConflict;
                    result.AllowPatchRequestsConflict |= task.Value.AllowPatchRequestsConflict;
                    result.AllowPatchRejectsConflict |= task.Value.AllowPatchRejectsConflict;
                    result.LockClientWhilePatchingConflict |= task.Value.LockClientWhilePatchingConflict;
                    result.NumberOfPatchRetriesConflict |= task.Value.NumberOfPatchRetriesConflict;
                    result.TimeBetweenPatchRetriesConflict |= task.Value.TimeBetweenPatchRetriesConflict;
                }
                // Conflicting clients are collected from every server, not only the selected one,
                // each tagged with its server's name; a null list adds nothing.
                if (task.Value.ConflictClients != null)
                    result.ConflictingClients.AddRange(task.Value.ConflictClients.Select(item => DiffNetgroupItem.Convert(item, task.Server)));
            }

            // With no answer at all the page shows the defaults.
            result.Settings = diff as PatchSettings ?? PatchSettings.GetDefault();
            return result;
        }

        public void ApplyPatchSettings(ApplySettingsByIDParam<PatchSettings> param)
        {
            // Converted once and shared by all tasks. This Convert reads the payload's members
            // without a null check, so PayLoad must be set.
            var settings = Convert(param.PayLoad);
            RequestManager.Service.Execute(param.NetgroupIDs.Select(server => new TaskParam<IPatchingWcfController>
            {
                Server = server.ServerName,
                Action = s => s.ApplyPatchSettings(server.IDs, settings)
            }).ToList());
        }

        /// <summary>
        /// Each job goes to every server of its client groups, with that server's groups.
        /// </summary>
        public void AddNewDeployJobs(List<AddDeployJobsParam> jobs)
        {
            // SelectMany yields one task per job per server: two jobs that each span three servers
            // give six tasks, all run in one Execute call. Each task carries only that server's
            // group IDs plus the job's shared fields.
            RequestManager.Service.Execute(jobs.SelectMany(job => job.NetgroupIds.Select(server => new TaskParam<IPatchingWcfController>
            {
                Server = server.ServerName,
                Action = s => s.AddDeployJob(job.JobName, server.IDs, job.PlsIDs, job.DateTime, job.Option, job.OptionMinutes, job.ApplyForGroup)
            })).ToList());
        }

        /// <summary>
        /// The machines are sent to their own servers.
        /// </summary>
        public void AddDeployJobsByPatchID(AddDeployJobsByPatchIDParam param)
        {
            // Entries are grouped by the server name in their key, so each server gets one request
            // with a dictionary from Name to value; two entries with the same server and Name make
            // ToDictionary throw.
            RequestManager.Service.Execute(param.IDs.GroupBy(pair => pair.Key.ServerName).Select(server => new TaskParam<IPatchingWcfController>
            {
                Server = server.Key,
                Action = s => s.AddDeployJobsByPatchId(server.ToDictionary(pair => pair.Key.Name, pair => pair.Value), param.Name, param.DateTime, param.Option, param.OptionMinutes, param.IsRollback)
            }).ToList());
        }

        public void AddNewDetectJobs(List<AddDetectJobsParam> jobs)
        {
            // The DTO is built inside the lambda, so each server's call gets its own instance.
            // Interval moves between the two enum types through int, which keeps the number and so
            // needs both enums to use the same values; Type and MatchMask go over as plain ints.
            RequestManager.Service.Execute(jobs.SelectMany(job => job.NetgroupIDs.Select(server => new TaskParam<IPatchingWcfController>
            {
                Server = server.ServerName,
                Action = s => s.AddDetectJob(server.IDs, job.GroupID, new DetectJobDto
                {
                    JobName = job.JobParams.JobName,
                    Type = (int)job.JobParams.Type,
                    Interval = (TabPpxdetectjobconfig.Interval)(int)job.JobParams.Interval,
                    DateTime = job.JobParams.DateTime,
                    Days = job.JobParams.Days,
                    AutoDeploy = job.JobParams.AutoDeploy,
                    PatchesOnly = job.JobParams.PatchesOnly,
                    MatchMask = (int)job.JobParams.MatchMask,
                    SignatureIDs = job.JobParams.SignatureIDs
                })
            })).ToList());
        }

        public void AddDetectJobsByPatchID(AddDetectJobsByPatchIDParam param)
        {
            // Built once and shared by every server's request. Type is fixed to
            // DetectJobType.Patching, while PatchesOnly, MatchMask and SignatureIDs are not set
            // and keep the DTO's defaults.
            var job = new DetectJobDto
            {
                JobName = param.Name,
                Type = (int)DetectJobType.Patching,
                Interval = (TabPpxdetectjobconfig.Interval)(int)param.Interval,
                DateTime = param.DateTime,
                Days = param.Days,
                AutoDeploy = param.AutoDeploy
            };
            // Grouped by server as in AddDeployJobsByPatchID; a repeated Name on one server makes
            // ToDictionary throw.
            RequestManager.Service.Execute(param.IDs.GroupBy(pair => pair.Key.ServerName).Select(server => new TaskParam<IPatchingWcfController>
            {
                Server = server.Key,
                Action = s => s.AddDetectJobsByPatchId(server.ToDictionary(pair => pair.Key.Name, pair => pair.Value), job)
            }).ToList());
        }

        /// <summary>
        /// True when any of the servers still downloads patches.
        /// </summary>
        private bool HasPendingPatchDownloads(IDsParam netgroupIDs)
        {
            // The controller call takes no IDs, so each server answers for itself as a whole;
            // netgroupIDs only chooses which servers are asked.
            return RequestManager.Service.Execute(netgroupIDs.Select(server => new TaskParam<IPatchingWcfController, bool>
            {
                Server = server.ServerName,
                Action = s => s.HasPendingPatchDownloads()
            }).ToList()).Any(task => task.Value);
        }

        /// <summary>
        /// The server name is not in the DTO; it is added here so rows merged from several servers
        /// still say where they came from.
        /// </summary>
        private static PatchingOverviewItem Convert(PatchingOverviewItemDto item, string server)
        {
            return new PatchingOverviewItem
            {
                ServerName = server,
                NetgroupID = item.NetgroupID,
                MachineName = item.MachineName,
                PatchID = item.PatchID,
                PatchTitle = item.PatchTitle,
                PatchProduct = item.PatchProduct,
                PatchVendor = item.PatchVendor,
                ReleaseDate = item.ReleaseDate,
                Criticality = item.Criticality,
                State = item.State,
                IsPatch = item.IsPatch,
                IsBlacklisted = item.IsBlacklisted,
                IsWithdrawn = item.IsWithdrawn,
                CanUninstall = item.CanUninstall,
                HasDetails = item.HasDetails
            };
        }

        /// <summary>
        /// ServerName comes from the caller, and every other field is copied one to one.
        /// </summary>
        private static PatchSignature Convert(PatchSignatureDto item, string server)
        {
            return new PatchSignature
            {
                ServerName = server,
                ID = item.ID,
                Title = item.Title,
                Description = item.Description,
                Vendor = item.Vendor,
                Product = item.Product,
                Hyperlink = item.Hyperlink,
                LicenseUrl = item.LicenseUrl,
                MD5 = item.MD5,
                Language = item.Language,
                Platform = item.Platform,
                Architecture = item.Architecture,
                Criticality = item.Criticality,
                ReleaseDate = item.ReleaseDate,
                Blacklisted = item.Blacklisted,
                IsPatch = item.IsPatch,
                HasDetails = item.HasDetails
            };
        }

        /// <summary>
        /// Copies the visibility flags and ExcludeDeprecated and swaps in the given netgroup IDs,
        /// which are null when called from GetSupersededPatches.
        /// </summary>
        private static PatchSignaturesParam Convert(GetPatchSignaturesParam param, List<int> netgroupIds)
        {
            return new PatchSignaturesParam
            {
                NetgroupIds = netgroupIds,
                TitleVisible = param.TitleVisible,
                DescriptionVisible = param.DescriptionVisible,
                HyperlinkVisible = param.HyperlinkVisible,
                LanguageVisible = param.LanguageVisible,
                LicenseUrlVisible = param.LicenseUrlVisible,
                MD5Visible = param.MD5Visible,
                PlatformVisible = param.PlatformVisible,
                ArchitectureVisible = param.ArchitectureVisible,
                ExcludeDeprecated = param.ExcludeDeprecated
            };
        }

        /// <summary>
        /// A null DTO maps to null, which the fold in GetPatchSettings takes as input; TrayIconMode
        /// is cast from int? to the enum, so null stays null and any number passes through
        /// unchecked.
        /// </summary>
        private static PatchSettings Convert(PatchSettingsDto settings)
        {
            return settings == null ? null : new PatchSettings
            {
                ActivatePatchManagement = settings.ActivatePatchManagement,
                EnableAutoDetect = settings.EnableAutoDetect,
                EnableAutoDeploy = settings.EnableAutoDeploy,
                AllowPatchRequests = settings.AllowPatchRequests,
                AllowPatchRejects = settings.AllowPatchRejects,
                LockClientWhilePatching = settings.LockClientWhilePatching,
                NumberOfPatchRetries = settings.NumberOfPatchRetries,
                TimeBetweenPatchRetries = settings.TimeBetweenPatchRetries,
                TrayIconMode = (TrayIconModeType?)settings.TrayIconMode
            };
        }

        /// <summary>
        /// The reverse mapping, with TrayIconMode cast back to int?; settings is dereferenced with
        /// no null check.
        /// </summary>
        private static PatchSettingsDto Convert(PatchSettings settings)
        {
            return new PatchSettingsDto
            {
                ActivatePatchManagement = settings.ActivatePatchManagement,
                EnableAutoDetect = settings.EnableAutoDetect,
                EnableAutoDeploy = settings.EnableAutoDeploy,
                AllowPatchRequests = settings.AllowPatchRequests,
                AllowPatchRejects = settings.AllowPatchRejects,
                LockClientWhilePatching = settings.LockClientWhilePatching,
                NumberOfPatchRetries = settings.NumberOfPatchRetries,
                TimeBetweenPatchRetries = settings.TimeBetweenPatchRetries,
                TrayIconMode = (int?)settings.TrayIconMode
            };
        }
    }
}
