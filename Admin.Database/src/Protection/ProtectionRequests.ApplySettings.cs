/*
 * Fans protection changes from the admin database layer out to the servers. The methods turn each
 * request into tasks that pair a server name with a lambda calling the protection or log
 * controller, then hand them to RequestManager.Service.Execute. The two settings methods build one
 * task per netgroup-ID group and map the payload into the server contract types. They write the
 * change to the server log only when Execute returns a non-empty collection. The whitelist methods
 * send the same item to every named server and ignore the result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Settings;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Controllers;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Protection
{
	public sealed partial class ProtectionRequests
	{
		/// <summary>
		/// Nothing reaches a server while the list is built, because each Action lambda runs only
		/// inside Execute. Each element of NetgroupIDs yields one task for its ServerName, carrying
		/// all of that element's IDs. An empty NetgroupIDs gives an empty task list.
		/// </summary>
		public void ApplyMonitorSettings(ApplySettingsByIDParam<MonitorSettingsWithAuditing> param)
		{
			var tasks = new List<TaskParam<IProtectionWcfController>>();

			// The lambda captures idElement. C# gives each foreach iteration its own variable, so
			// each task keeps its own server's IDs and not the last element's.
			foreach (var idElement in param.NetgroupIDs)
			{
				tasks.Add(
					new TaskParam<IProtectionWcfController>
					{
						Server = idElement.ServerName,
						Action = service =>
						{
							// The (int?) casts turn the payload's enum values into the nullable
							// integers the contract uses. MonitorExcludes is mapped item by item
							// through CreateExcludeItem and stays null when the source is null, so
							// null still means "not given" on the server side.
							service.ApplyMonitorSettings(
								new Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Protection.ApplyMonitorSettingsParam
								{
									NetgroupIds = idElement.IDs,
									ApplyForGroup = param.ApplyForGroup,
									PayLoad =
										new Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Protection.MonitorSettings
										{
											ActionOnExploit = (int?)param.PayLoad.MonitorSettings.ActionOnExploit,
											ActionOnInfectedArchive = (int?)param.PayLoad.MonitorSettings.ActionOnInfectedArchive,
											ActionOnRansomware = (int?)param.PayLoad.MonitorSettings.ActionOnRansomware,
											ActionOnVirus = (int?)param.PayLoad.MonitorSettings.ActionOnVirus,
											AlertUserOnVirus = param.PayLoad.MonitorSettings.AlertUserOnVirus,
											AmsiEnabled = param.PayLoad.MonitorSettings.AmsiEnabled,
											AmsiNotifyUserEnabled = param.PayLoad.MonitorSettings.AmsiNotifyUserEnabled,
											BehaviourBlockerAction = (int?)param.PayLoad.MonitorSettings.BehaviourBlockerAction,
											BehaviourBlockerEnabled = param.PayLoad.MonitorSettings.BehaviourBlockerEnabled,
											BeastAction = (int?)param.PayLoad.MonitorSettings.BeastAction,
											BeastEnabled = param.PayLoad.MonitorSettings.BeastEnabled,
											BeastAutoWhiteListEnabled = param.PayLoad.MonitorSettings.BeastAutoWhiteListEnabled,
											BeastAutoWhiteListEnabled_DateTime = param.PayLoad.MonitorSettings.BeastAutoWhiteListEnabled_DateTime,
											NotifyUserOnBeastDetection = param.PayLoad.MonitorSettings.NotifyUserOnBeastDetection,
											EnableAntiRansomware = param.PayLoad.MonitorSettings.EnableAntiRansomware,
											EnableExploitProtection = param.PayLoad.MonitorSettings.EnableExploitProtection,
											Enabled = param.PayLoad.MonitorSettings.Enabled,
											Engines = (int?)param.PayLoad.MonitorSettings.Engines,
											FileTypes = (int?)param.PayLoad.MonitorSettings.FileTypes,
											MonitorFileLimit = param.PayLoad.MonitorSettings.MonitorFileLimit,
											MonitorArchiveLimit = param.PayLoad.MonitorSettings.MonitorArchiveLimit,
											KeyboardGuardEnabled = param.PayLoad.MonitorSettings.KeyboardGuardEnabled,
											MonitorExcludes = param.PayLoad.MonitorSettings.MonitorExcludes == null ? null : param.PayLoad.MonitorSettings.MonitorExcludes.Select(CreateExcludeItem).ToList(),
											NotifyUserOnExploit = param.PayLoad.MonitorSettings.NotifyUserOnExploit,
											NotifyUserOnRansomware = param.PayLoad.MonitorSettings.NotifyUserOnRansomware,
											ScanArchives = param.PayLoad.MonitorSettings.ScanArchives,
											ScanDialerSpywareRiskware = param.PayLoad.MonitorSettings.ScanDialerSpywareRiskware,
											ScanEmailArchives = param.PayLoad.MonitorSettings.ScanEmailArchives,
											ScanMbrOnMediumChange = param.PayLoad.MonitorSettings.ScanMbrOnMediumChange,
											ScanMbrOnStartUp = param.PayLoad.MonitorSettings.ScanMbrOnStartUp,
											ScanMode = (int?)param.PayLoad.MonitorSettings.ScanMode,
											ScanNetworkAccess = param.PayLoad.MonitorSettings.ScanNetworkAccess,
											ScanOnWrite = param.PayLoad.MonitorSettings.ScanOnWrite,
											TrayIconMode = (int?)param.PayLoad.MonitorSettings.TrayIconMode,
											UseHeuristic = param.PayLoad.MonitorSettings.UseHeuristic,
											UserMayChangeEMail = param.PayLoad.MonitorSettings.UserMayChangeEMail,
											UserMayChangeGuard = param.PayLoad.MonitorSettings.UserMayChangeGuard,
											UserMayChangeWeb = param.PayLoad.MonitorSettings.UserMayChangeWeb,
											DeepRayEnabled = param.PayLoad.MonitorSettings.DeepRayEnabled,
											NotifyUserOnDeepRayDetection = param.PayLoad.MonitorSettings.NotifyUserOnDeepRayDetection,
										},
								});
						}
					});
			}

			// The change is logged once for the whole request, and only when Execute returns at
			// least one entry. For example, with two groups whose results come back empty, nothing
			// is logged. Every task shares the same payload, so the single log call passes the
			// full NetgroupIDs list.
			if (RequestManager.Service.Execute<IProtectionWcfController>(tasks).Count > 0)
			{
				LogChangesIntoServerLog(param.NetgroupIDs, param.PayLoad);
			}
		}

		/// <summary>
		/// Sends one auditing record to a single server through the log controller, so no task list
		/// is built. AuditingType is cast to the contract's AuditingDataType, so the two enums must
		/// share numeric values.
		/// </summary>
		public void PutAuditingIntoServerLog(AuditingData auditingData)
        {
            // Node is -1 when the node string equals "TreeNodeAllMms"; otherwise it is the
            // record's NetgroupId. For example, Node "TreeNodeAllMms" with NetgroupId 7 is sent as
            // -1.
            var auditingParam = new Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Log.AuditingDataParam((Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Log.AuditingDataType)auditingData.AuditingType)
            {
                User = auditingData.User,
                Server = auditingData.Server,
                Node = auditingData.Node == "TreeNodeAllMms" ? -1 : auditingData.NetgroupId,
                Data = auditingData.Data
            };
            RequestManager.Service.Execute<Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Controllers.ILogWcfController>(
                auditingData.Server, service => { service.AuditingData(auditingParam); }, true, true);
        }


		/// <summary>
		/// Sends the same application name, hash and report ID to every server in ServerNames, one
		/// task each. A name listed twice gets two tasks, and an empty list sends nothing.
		/// Execute's result is ignored and no server log entry is written.
		/// </summary>
		public void InsertBbWhitelistItem(InsertBehaviourWhitelistItemParam param)
        {
            var tasks = new List<TaskParam<Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Controllers.IProtectionWcfController>>();
            foreach (string server in param.ServerNames)
            {
                TaskParam<Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Controllers.IProtectionWcfController> taskparam = new TaskParam<Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Controllers.IProtectionWcfController>
                {
                    Server = server,
                    Action = service => service.InsertBBWhitelistItem(param.ApplicationName, param.Hash, param.ReportId)
                };
                tasks.Add(taskparam);
            }
            RequestManager.Service.Execute(tasks);
        }

		/// <summary>
		/// Same pattern as InsertBbWhitelistItem, but it sends a report string instead of a hash.
		/// AddRange enumerates the Select at once, so all tasks exist before Execute runs.
		/// </summary>
		public void InsertBeastWhiteListItem(InsertBeastWhitelistItemParam param)
		{
            var tasks = new List<TaskParam<Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Controllers.IProtectionWcfController>>();
            tasks.AddRange( param.ServerNames.Select(
                server => new TaskParam<Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Controllers.IProtectionWcfController>
                {
                    Server = server,
                    Action = service => service.InsertBeastWhitelistItem(param.ApplicationName, param.ReportString, param.ReportId)
                }));
            RequestManager.Service.Execute(tasks);
        }

		/// <summary>
		/// Mirrors ApplyMonitorSettings for client settings: one task per netgroup-ID group, and
		/// logging only when Execute returns a non-empty collection.
		/// </summary>
		public void ApplyClientSettings(ApplySettingsByIDParam<ClientSettingsWithAuditing> param)
		{
			List<TaskParam<IProtectionWcfController>> tasks = new List<TaskParam<IProtectionWcfController>>();

			foreach (var idElement in param.NetgroupIDs)
			{
				tasks.Add(
					new TaskParam<IProtectionWcfController>
					{
						Server = idElement.ServerName,
						Action = service =>
						{
							// RebootMode and TrayIconMode are checked for null before the int
							// cast, so a missing value stays null instead of failing. The source's
							// ClientUpdateSettings fills the contract's ClientSigUpdateSettings.
							// Folder, exclude, update and proxy sub-objects stay null when absent,
							// and otherwise go through their Create helpers.
							service.ApplyClientSettings(
								new Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Protection.ApplyClientSettingsParam
								{
									NetgroupIds = idElement.IDs,
									ApplyForGroup = param.ApplyForGroup,
									PayLoad = new Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Protection.ClientSettings
									{
										AllowClientIUpdate = param.PayLoad.ClientSettings.AllowClientIUpdate,
										AllowQuarantine = param.PayLoad.ClientSettings.AllowQuarantine,
										AllowScanjob = param.PayLoad.ClientSettings.AllowScanjob,
										AssignedServer = param.PayLoad.ClientSettings.AssignedServer,
										AssignedRemoteScanServer = param.PayLoad.ClientSettings.AssignedRemoteScanServer,
										AutoUpdateProgram = param.PayLoad.ClientSettings.AutoUpdateProgram,
										AutoUpdateVirusDB = param.PayLoad.ClientSettings.AutoUpdateVirusDB,
										BackgroundScanEnabled = param.PayLoad.ClientSettings.BackgroundScanEnabled,
										BackgroundScanFolders = param.PayLoad.ClientSettings.BackgroundScanFolders == null ? null : param.PayLoad.ClientSettings.BackgroundScanFolders.Select(CreateFolderItems).ToList(),
										ChangeOptionsPassword = param.PayLoad.ClientSettings.ChangeOptionsPassword,
										ClientSigUpdateSettings = param.PayLoad.ClientSettings.ClientUpdateSettings == null ? null : CreateClientSigUpdateSettings(param.PayLoad.ClientSettings.ClientUpdateSettings),
										Comment = param.PayLoad.ClientSettings.Comment,
										EnablePasswordProtection = param.PayLoad.ClientSettings.EnablePasswordProtection,
										MiiEnabled = param.PayLoad.ClientSettings.MiiEnabled,
										RebootMode = param.PayLoad.ClientSettings.RebootMode == null ? (int?)null : (int)param.PayLoad.ClientSettings.RebootMode,
										ScanJobExcludes = param.PayLoad.ClientSettings.ScanJobExcludes == null ? null : param.PayLoad.ClientSettings.ScanJobExcludes.Select(CreateExcludeItem).ToList(),
										TrayIconMode = param.PayLoad.ClientSettings.TrayIconMode == null ? (int?)null : (int)param.PayLoad.ClientSettings.TrayIconMode,
										UserMayChangeEMail = param.PayLoad.ClientSettings.UserMayChangeEMail,
										UserMayChangeGuard = param.PayLoad.ClientSettings.UserMayChangeGuard,
										UserMayChangeWeb = param.PayLoad.ClientSettings.UserMayChangeWeb,
										ProxySettings = param.PayLoad.ClientSettings.ProxySettings == null ? null : CreateProxySettings(param.PayLoad.ClientSettings.ProxySettings),
									},
								});
						}
					});
			}

			// Logs the same way as the monitor path, passing the client payload with its auditing
			// data.
			if (RequestManager.Service.Execute<IProtectionWcfController>(tasks).Count > 0)
			{
				LogChangesIntoServerLog(param.NetgroupIDs, param.PayLoad);
			}
		}



		/// <summary>
		/// Copies a database ProxySettings into the contract type field by field, password
		/// included. The only caller checks for null first, because a null argument would throw
		/// here.
		/// </summary>
		Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.ProxySettings CreateProxySettings(Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Server.ProxySettings proxySettings)
		{
			return new Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.ProxySettings
			{
				Username = proxySettings.Username,
				Enabled = proxySettings.Enabled,
				Password = proxySettings.Password,
				Server = proxySettings.Server,
				Port = proxySettings.Port,
				UseUserProxyServer = proxySettings.UseUserProxyServer,
			};
		}
	}

}
