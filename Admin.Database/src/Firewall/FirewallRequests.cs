/*
 * Turns admin firewall operations into calls on IFirewallWcfController, sent through the inherited
 * RequestManager.Service to servers chosen by name, and maps between the contract types and the
 * database-side models. Single-server operations use the Execute overload that takes a server name
 * and a lambda. Multi-server operations build one TaskParam per server and pass the whole list to
 * a single Execute call. Enum fields are cast to int on the way out and cast back on the way in.
 * The class keeps no state of its own beyond what it inherits.
 */
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Firewall;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Firewall;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Controllers;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabPolicy;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using FirewallRule = Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Firewall.FirewallRule;
using FirewallSettings = Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Firewall.FirewallSettings;
using ContractFirewallRule = Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Firewall.FirewallRule;
using ContractFirewallSettings = Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Firewall.FirewallSettings;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Firewall
{
    /// <summary>
    /// Each public method stands alone and needs no prior call; the server to contact always comes
    /// from the parameter object.
    /// </summary>
    public sealed class FirewallRequests : MmsRequestClient
    {
        public FirewallRequests(RequestManager requestManager) : base(requestManager)
        {

        }

        #region Firewall General
        public bool DeleteFirewallRuleSet(IDParam param)
        {
            // Returns the Value of the execution result, so the bool reported by DeleteRuleset on
            // that one server is passed straight back to the caller.
            return RequestManager.Service.Execute<IFirewallWcfController, bool>(param.ServerName, s => s.DeleteRuleset(param.ID), true, true).Value;
        }

        public List<FirewallRuleSet> GetFirewallRuleSets(GetFirewallRulesetParam param)
        {
            List<FirewallRuleSet> result = new List<FirewallRuleSet>();

            // Builds one task per server name. ReadRulesets gets the tenant id and a null second
            // argument here, while GetFirewallRuleSet passes them the other way round: null tenant
            // and a ruleset id.
            var requestList = param.ServerNames.Select(serverName => new TaskParam<IFirewallWcfController, List<FirewallRuleset>>
            {
                Server = serverName,
                Action = t => t.ReadRulesets(param.TenantId, null)
            }).ToList();

            var values = RequestManager.Service.Execute<IFirewallWcfController, List<FirewallRuleset>>(requestList);
            foreach (var item in values)
            {
                // Servers whose result Value is null add nothing, so the method returns an empty
                // list rather than null when no server answers with data.
                if (item.Value != null)
                {
                    // Each ruleset records the name of the server it came from. A null TenantId
                    // becomes 0 through GetValueOrDefault, and AddFirewallRuleSet turns 0 back
                    // into null.
                    result.AddRange(item.Value.Select(r => new FirewallRuleSet
                    {
                        ID = r.Id,
                        Name = r.Name,
                        Comment = r.Comment,
                        StealthModeActive = r.IsStealthMode,
                        ServerName = item.Server,
                        TenantId = r.TenantId.GetValueOrDefault()
                    }));
                }
            }

            return result;
        }

        public FirewallRuleSet GetFirewallRuleSet(IDParam profileId)
        {
            // Reads one ruleset by its ID from the single server named in the parameter.
            var result = RequestManager.Service.Execute<IFirewallWcfController, List<FirewallRuleset>>(profileId.ServerName, s => s.ReadRulesets(null, profileId.ID), true, true);
            var ruleset = result.Value;

            // A null or empty answer gives null instead of an exception, so callers must check the
            // result.
            if (ruleset == null || ruleset.Any() == false)
            {
                return null;
            }

            // Only the first entry is used; any further entries in the list are ignored.
            var fw = result.Value[0];
            return new FirewallRuleSet
            {
                ID = fw.Id,
                Name = fw.Name,
                Comment = fw.Comment,
                StealthModeActive = fw.IsStealthMode,
                ServerName = result.Server
            };
        }

        public void AddFirewallRuleSet(AddFirewallRuleSetData ruleSetData)
        {
            // The same rule set is sent to every server in ServerNames, and each server gets its
            // own contract object built in this loop.
            var requests = new List<TaskParam<IFirewallWcfController>>();
            foreach (var netTarget in ruleSetData.ServerNames)
            {
                var param = new TaskParam<IFirewallWcfController>() { Server = netTarget };
                // TenantId 0 is sent as null and any other value is sent unchanged; for example 0
                // goes out as null and 7 goes out as 7. Each enum-typed rule field is cast to int
                // for the contract.
                var request = new FirewallRuleset
                {
                    Id = ruleSetData.RuleSet.ID,
                    Comment = ruleSetData.RuleSet.Comment,
                    Name = ruleSetData.RuleSet.Name,
                    TenantId = ruleSetData.RuleSet.TenantId == 0 ? (long?)null : ruleSetData.RuleSet.TenantId,
                    IsStealthMode = ruleSetData.RuleSet.StealthModeActive,
                    Rules = ruleSetData.RuleSet.Rules.Select(r => new ContractFirewallRule
                    {
                        Id = r.ID,
                        Name = r.Name,
                        Access = (int)r.Access,
                        Active = r.Active,
                        ApplicationNames = r.ApplicationNames,
                        Days = (int)r.Days,
                        Priority = r.Priority,
                        Description = r.Description,
                        Direction = (int)r.Direction,
                        EndPort = r.EndPort,
                        EndTime = r.EndTime,
                        IpRangeEnd = r.IPRangeEnd,
                        IpRangeStart = r.IPRangeStart,
                        PreventEditing = r.PreventEditing,
                        Protocol = (int)r.Protocol,
                        ReferenceApplications = r.ReferenceApplications,
                        StartPort = r.StartPort,
                        StartTime = r.StartTime,
                        UseCase = (int)r.UseCase
                    }).ToList(),
                };

                // The lambda captures the request declared inside this iteration, so each server's
                // task sends its own copy rather than the last one built.
                param.Action = t =>
                {
                    t.CreateRuleset(request);
                };

                requests.Add(param);
            }

            // All servers are called through one Execute call, and nothing is returned, so no
            // per-server outcome reaches the caller.
            RequestManager.Service.Execute(requests);
        }

        public void ActivateFirewall(IDsParam param)
        {
            // Each entry of param yields one task that calls Activate on that entry's server with
            // that entry's list of IDs.
            var requests = param.Select(m => new TaskParam<IFirewallWcfController>
            {
                Server = m.ServerName,
                Action = t => t.Activate(m.IDs)
            }).ToList();

            RequestManager.Service.Execute(requests);
        }

        public FirewallOverviewData GetFirewallOverview(GetSettingsParam param)
        {
            // SettingsApplied starts true because it is combined with AND below. The conflict
            // flags keep their default values until the OR operations in the loop set them.
            var result = new FirewallOverviewData()
            {
                Settings = new FirewallSettings(),
                ProfileItems = new List<ProfileItemData>(),
                ConflictingClients = new List<DiffNetgroupItem>(),
                SettingsApplied = true
            };

            // Holds the settings merged across servers by ObjectComparer.UpdateDiff; it starts as
            // null before the first server's settings are merged in.
            object tempRes = null;

            // SelectedNetgroupId is set only for the server whose name matches the selected item's
            // server; every other server gets null and is read with its netgroup IDs alone.
            var requestList = param.AllItems.Select(p => new TaskParam<IFirewallWcfController, ReadFirewallSettingsResult>
            {
                Server = p.ServerName,
                Action = t => t.ReadSettings(new ReadFirewallSettingsParam{ NetgroupIds = p.IDs, SelectedNetgroupId = p.ServerName.EqualsI(param.SelectedItem.ServerName) ? (int?)param.SelectedItem.ID : null })
            }).ToList();

            var values = RequestManager.Service.Execute<IFirewallWcfController, ReadFirewallSettingsResult>(requestList);
            foreach (var taskResult in values)
            {
                // One server reporting false makes the overall value false; for example, true from
                // one server and false from another gives false.
                result.SettingsApplied &= taskResult.Value.SettingsApplied;

                var set = new FirewallSettings
                {
                    EnableFirewall = taskResult.Value.Settings.EnableFirewall,
                    EnableOffsiteConfig = taskResult.Value.Settings.EnableOffsiteConfig,
                    EnableOffsiteConfigChange = taskResult.Value.Settings.EnableOffsiteConfigChange,
                    ReportBlockedApps = taskResult.Value.Settings.ReportBlockedApps,
                    UserMayDeactivateFirewall = taskResult.Value.Settings.UserMayDeactivateFirewall,
                    FirewallProfile = taskResult.Value.Settings.FirewallProfile,
                    OffsiteProfile = taskResult.Value.Settings.OffsiteProfile,
                };

                // Each server's settings are folded into tempRes in turn, so the final value
                // reflects every server that answered.
                tempRes = ObjectComparer.UpdateDiff(tempRes, set);
                // Conflict flags are merged only when the selected item has a non-empty server
                // name. Each flag ends up true if any server reports that conflict.
                if (!string.IsNullOrEmpty(param.SelectedItem.ServerName))
                {
                    result.EnableFirewallConflict |= taskResult.Value.ConflictSettings.FirewallEnabledConflict;
                    result.EnableOffsiteConfigConflict |= taskResult.Value.ConflictSettings.UseOffsiteConfConflict;
                    result.EnableOffsiteConfigChangeConflict |= taskResult.Value.ConflictSettings.OffsiteConfCanBeEditedConflict;
                    result.ReportBlockedAppsConflict |= taskResult.Value.ConflictSettings.ReportBlockedApplicationsConflict;
                    result.UserMayDeactivateFirewallConflict |= taskResult.Value.ConflictSettings.UserCanDeactivateConflict;
                    result.FirewallProfileConflict |= taskResult.Value.ConflictSettings.FirewallProfileConflict;
                    result.OffsiteProfileConflict |= taskResult.Value.ConflictSettings.FirewallOffsiteProfileConflict;
                }

                // Rulesets may be null, in which case no profile items are added. The contract Id
                // is nullable and is unwrapped with Value.
                if (taskResult.Value.Rulesets != null)
                {
                    result.ProfileItems.AddRange(taskResult.Value.Rulesets.Select(r => new ProfileItemData { ID = r.Id.Value, Name = r.Name, ServerName = taskResult.Server }));
                }

                // The null-conditional chain adds an empty list when the result or its
                // ConflictClients is null, so AddRange never receives null.
                result.ConflictingClients.AddRange(taskResult.Value?.ConflictClients?.Select(item => DiffNetgroupItem.Convert(item, taskResult.Server)).ToList() ?? new List<DiffNetgroupItem>());
            }

            // The as cast gives null if the merged object is not a FirewallSettings, and that
            // includes the case where no server returned results.
            result.Settings = tempRes as FirewallSettings;
            return result;
        }

        public void ApplyFirewallOverview(ApplySettingsByIDParam<FirewallSettings> items)
        {
            var requests = new List<TaskParam<IFirewallWcfController>>();
            // Each NetgroupIDs entry yields one UpdateSettings call to its server with its own
            // netgroup IDs. The same PayLoad values go to every server.
            foreach (var select in items.NetgroupIDs)
            {
                var param = new TaskParam<IFirewallWcfController>()
                {
                    Server = select.ServerName
                };

                var request = new UpdateFirewallSettingsParam { NetgroupIds = select.IDs, Settings = new ContractFirewallSettings()
                {
                    EnableFirewall = items.PayLoad.EnableFirewall,
                    EnableOffsiteConfig = items.PayLoad.EnableOffsiteConfig,
                    EnableOffsiteConfigChange = items.PayLoad.EnableOffsiteConfigChange,
                    FirewallProfile = items.PayLoad.FirewallProfile,
                    OffsiteProfile = items.PayLoad.OffsiteProfile,
                    ReportBlockedApps = items.PayLoad.ReportBlockedApps,
                    UserMayDeactivateFirewall = items.PayLoad.UserMayDeactivateFirewall,
                } };


                // As in AddFirewallRuleSet, the closure captures this iteration's request object.
                param.Action = t =>
                {
                    t.UpdateSettings(request);
                };

                requests.Add(param);
            }

            RequestManager.Service.Execute(requests);
        }

        public void ApplyRuleSetChanges(RuleSetsViewApplyParam param)
        {
            // Sends a partial ruleset carrying only its id, name, comment and stealth flag.
            // Changed rules travel with their Added, Modified and Deleted flags, and removed
            // policy ids are sent as a separate list.
            var request = new UpdateFirewallRulesetParam
            {
                Ruleset = new FirewallRuleset
                {
                    Id = param.ProfileID.ID,
                    Name = param.RuleSetName,
                    Comment = param.RuleSetComment,
                    IsStealthMode = param.RuleSetStealthMode
                },
                ModifiedRules = param.ModifiedPolicies.Select(r => new ContractFirewallRule
                {
                    Id = r.ID,
                    Name = r.Name,
                    Access = (int)r.Access,
                    Active = r.Active,
                    ApplicationNames = r.ApplicationNames,
                    Days = (int)r.Days,
                    Priority = r.Priority,
                    Description = r.Description,
                    Direction = (int)r.Direction,
                    EndPort = r.EndPort,
                    EndTime = r.EndTime,
                    IpRangeEnd = r.IPRangeEnd,
                    IpRangeStart = r.IPRangeStart,
                    PreventEditing = r.PreventEditing,
                    Protocol = (int)r.Protocol,
                    ReferenceApplications = r.ReferenceApplications,
                    StartPort = r.StartPort,
                    StartTime = r.StartTime,
                    UseCase = (int)r.UseCase,
                    Added = r.Added,
                    Modified = r.Modified,
                    Deleted = r.Deleted
                }).ToList(),
                DeletedPolicyIds = param.DeletedPolicyIDs
            };

            // Sent only to the server named in ProfileID, and the result is discarded.
            RequestManager.Service.Execute<IFirewallWcfController>(param.ProfileID.ServerName, s => s.UpdateRuleset(request), true, true);
        }

        public void AddFirewallPolicies(List<AddFirewallPolicyParam> param)
        {
            var requests = new List<TaskParam<IFirewallWcfController>>();
            // Each policy is sent to its own ServerName, so a single call can create rules on
            // several servers, each attached to its TargetProfileId.
            foreach (var item in param)
            {
                var taskParam = new TaskParam<IFirewallWcfController>()
                {
                    Server = item.Policy.ServerName
                };

                var request = new CreateFirewallRuleParam
                {
                    Rule = new ContractFirewallRule
                    {
                        Name = item.Policy.PolicyName,
                        Access = (int)item.Policy.Access,
                        ApplicationNames = item.Policy.ApplicationName,
                        Days = (int)item.Policy.Days,
                        Description = item.Policy.Description,
                        Direction = (int)item.Policy.Direction,
                        EndPort = item.Policy.EndPort,
                        EndTime = item.Policy.EndTime,
                        IpRangeEnd = item.Policy.IPRangeEnd,
                        IpRangeStart = item.Policy.IPRangeStart,
                        Protocol = (int)item.Policy.Protocol,
                        ReferenceApplications = item.Policy.ReferenceApplication,
                        StartPort = item.Policy.StartPort,
                        StartTime = item.Policy.StartTime,
                        UseCase = (int)item.Policy.UseCase
                    },
                    TargetProfileId = item.TargetProfileId
                };

                taskParam.Action = t =>
                {
                    t.CreateRule(request);
                };

                requests.Add(taskParam);
            }

            RequestManager.Service.Execute(requests);
        }

        public List<FirewallRule> GetFirewallRules(IDParam profileId)
        {
            // Reverses the outgoing mapping by casting the int fields back to UseCase, Direction,
            // Days, Protocol and Access. ServerName comes from the request parameter, since the
            // contract rule does not carry one.
            return RequestManager.Service.Execute<IFirewallWcfController, List<ContractFirewallRule>>(profileId.ServerName, s => s.ReadRules(profileId.ID), true, true).Value.Select(r => new FirewallRule
            {
                ID = r.Id,
                ServerName = profileId.ServerName,
                Name = r.Name,
                Priority = r.Priority,
                UseCase = (UseCase)r.UseCase,
                EndPort = r.EndPort,
                Direction = (Direction)r.Direction,
                ApplicationNames = r.ApplicationNames,
                Description = r.Description,
                StartTime = r.StartTime,
                Days = (Days)r.Days,
                PreventEditing = r.PreventEditing,
                Protocol = (Protocol)r.Protocol,
                Access = (Access)r.Access,
                Active = r.Active,
                EndTime = r.EndTime,
                StartPort = r.StartPort,
                ReferenceApplications = r.ReferenceApplications,
                IPRangeEnd = r.IpRangeEnd,
                IPRangeStart = r.IpRangeStart
            }).ToList();
        }
        #endregion Firewall General
    }
}
