using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Settings;
using Dalnolio.AntiVirus.Business.Admin.Database.Resources;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Controllers;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Text;
using GProtection = Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Protection;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Protection
{
	/// <summary>
	/// Requests base class specialized for server controller IProtectionWcfController
	/// </summary>
	public sealed partial class ProtectionRequests : MmsRequestClient
	{
		/// <summary>
		/// Retrieves the antispam settings from all servers of ids listed
		/// </summary>
		/// <param name="param">contains server and netgroup ids</param>
		/// <returns>a collection of all servers status for each netgroup, the antispam settings</returns>
		public GetAntiSpamSettingsResult GetAntiSpamSettings(GetSettingsParam param)
		{
			// There is one task per server element of AllItems, and Execute runs them in parallel.
			var tasks = new List<TaskParam<IProtectionWcfController, GProtection.GetAntiSpamSettingsResult>>();

			foreach (IDsParamElem idselem in param.AllItems)
			{
				// The lambda captures idselem. The foreach variable is new in each iteration, so
				// each task sends its own server's IDs.
				TaskParam<IProtectionWcfController, GProtection.GetAntiSpamSettingsResult> taskParam =
					new TaskParam<IProtectionWcfController, GProtection.GetAntiSpamSettingsResult>
					{
						Server = idselem.ServerName,

						// Note: Netgroup per Cluster creates more than one query int master
						Action = (s) =>
						{
							// Only the task for the selected server passes the selected ID. Every
							// other server is queried with null.
							if (idselem.ServerName.EqualsI(param.SelectedItem.ServerName))
							{
								// Avoid the thread to be aborted in case to long service builder timeout
								return s.GetAntiSpamSettings(idselem.IDs, param.SelectedItem.ID);
							}
							else
							{
								// Avoid the thread to be aborted in case to long service builder timeout
								return s.GetAntiSpamSettings(idselem.IDs, null);
							}
						}
					};
				
				tasks.Add(taskParam);
			}

			// Note: Requests to the underlying services are made parallel (depending on thread pool size and ServicePointManager DefaultConnectionLimit)
			// For this the TaskManager is used. If available nodes and netgroups are queried first at their master. Duplicates are cleaned up and queries to masters are reduced in this step.
			// In buildContractServiceProxies all requests are parallelized per machine. Worse case is a netgroup per cluster scenario. If a request is send to machine which not longer is master (unknown to the cache at that moment)
			// the target machine makes a request to the old master in order to get valid data. This is sort of loop, but highly improbable.
			var statusUpdated = this.RequestManager.Service.Execute(tasks);

			GetAntiSpamSettingsResult result = new GetAntiSpamSettingsResult();
			result.SettingsApplied = true;
			result.ConflictingClients = new List<DiffNetgroupItem>();

			object matchTerm = null;

			foreach (TaskResult<GProtection.GetAntiSpamSettingsResult> taskResult in statusUpdated)
			{
				GProtection.AntiSpamSettings serverSettings = taskResult.Value.Settings;

				AntiSpamSettings settings = new AntiSpamSettings
				{
					Enabled = serverSettings.Enabled,
					SpamPrefix = serverSettings.SpamPrefix,
					PossibleSpamPrefix = serverSettings.PossibleSpamPrefix
				};

				// && binds tighter than ||, so this reads (possible-spam prefix defined but null)
				// or (spam prefix defined but null). The language lookup only runs when at least
				// one prefix has to be filled in from resources.
				if (!serverSettings.PossibleSpamMessageUndef && settings.PossibleSpamPrefix == null || !serverSettings.SpamMessageUndef && settings.SpamPrefix == null)
				{
					CultureInfo lang = null;
					try
					{
						string langStr = serverSettings.Language;

						if (!string.IsNullOrEmpty(langStr))
						{
							// GetCultureInfo throws CultureNotFoundException for an unknown name.
							// The catch below turns that into the same fallback as an empty
							// language string.
							lang = CultureInfo.GetCultureInfo(langStr);
						}
					}
					catch (CultureNotFoundException) { }

					if (lang == null)
					{
						// The fallback is the UI culture of the thread running this request, not
						// the server's language.
						lang = Thread.CurrentThread.CurrentUICulture;
					}

					var resource = Res.Strings;
					// Each prefix is checked on its own, so a server that sends one prefix keeps
					// it and only the other one gets the localized default.
					if (!serverSettings.SpamMessageUndef && string.IsNullOrEmpty(settings.SpamPrefix))
					{
						settings.SpamPrefix = resource.GetSafeString("SpamPrefix", lang);
					}
					if (!serverSettings.PossibleSpamMessageUndef && string.IsNullOrEmpty(settings.PossibleSpamPrefix))
					{
						settings.PossibleSpamPrefix = resource.GetSafeString("PossibleSpamPrefix", lang);
					}
				}

				// matchTerm starts as null and is folded with every server's settings in turn, so
				// the order of the results does not change which fields end up in it.
				matchTerm = ObjectComparer.UpdateDiff(matchTerm, settings);

				var conflictSettings = taskResult.Value.ConflictSettings;

				// This starts as true and is ANDed, so a single server that reports the settings
				// as not applied makes the whole result false. With no results it stays true.
				result.SettingsApplied &= conflictSettings.SettingsApplied;

				// Group conflict flags are only merged when a server is selected. They are ORed,
				// so a conflict on any server is reported.
				if (!string.IsNullOrEmpty(param.SelectedItem.ServerName))
				{
					result.EnabledGroupConflict |= conflictSettings.EnabledGroupConflict;
					result.SpamPrefixGroupConflict |= conflictSettings.SpamPrefixGroupConflict;
					result.PossibleSpamPrefixGroupConflict |= conflictSettings.PossibleSpamPrefixGroupConflict;
				}

				// A null ConflictClients list adds nothing. Each item is tagged with the server it
				// came from, so equal ids from different servers stay apart.
				result.ConflictingClients.AddRange(taskResult.Value?.ConflictClients?
					.Select(item => DiffNetgroupItem.Convert(item, taskResult.Server)) ?? Enumerable.Empty<DiffNetgroupItem>());
			}

			// If the fold does not produce an AntiSpamSettings, for example when there are no
			// results, the caller gets the default settings instead of null.
			result.Settings = matchTerm as AntiSpamSettings ?? AntiSpamSettings.GetDefault();

			return result;
		}

		/// <summary>
		/// Applies the antispam settings on all servers of ids listed
		/// </summary>
		/// <param name="netgroupIDs">server and netgroup ids</param>
		/// <param name="settings">antispam settings</param>
		public void ApplyAntiSpamSettings(IDsParam netgroupIDs, AntiSpamSettings settings)
		{
			var tasks = new List<TaskParam<IProtectionWcfController>>();

			foreach (IDsParamElem idselem in netgroupIDs)
			{
				TaskParam<IProtectionWcfController> taskParam = new TaskParam<IProtectionWcfController>
				{
					Server = idselem.ServerName,
					// Avoid the thread to be aborted in case to long service builder timeout
					Action = (s) =>
						{
							// The payload is built inside the action, so each server gets its own
							// instance that carries only its own netgroup ids.
							s.ApplyAntiSpamSettings(new GProtection.AntiSpamSettingsParam
							{
								NetgroupIds = idselem.IDs,
								PayLoad = new GProtection.AntiSpamSettings
								{
									Enabled = settings.Enabled,
									PossibleSpamPrefix = settings.PossibleSpamPrefix,
									SpamPrefix = settings.SpamPrefix
								}
							});
						}
				};
				tasks.Add(taskParam);
			}

			var statusUpdated = this.RequestManager.Service.Execute(tasks);
		}

		/// <summary>
		/// Get the email settings of netgroups with aliased server names
		/// </summary>
		/// <param name="param">list of netgroup ids wrapped in param</param>
		/// <returns>email settings of all netgroups</returns>
		public GetEMailSettingsResult GetEMailSettings(GetSettingsParam param)
		{
			var tasks = new List<TaskParam<IProtectionWcfController, GProtection.GetEMailSettingsResult>>();
			foreach (IDsParamElem idselem in param.AllItems)
			{
				TaskParam<IProtectionWcfController, GProtection.GetEMailSettingsResult> taskParam =
					new TaskParam<IProtectionWcfController, GProtection.GetEMailSettingsResult>
					{
						Server = idselem.ServerName,

						// Note: Netgroup per Cluster creates more than one query int master
						Action = (s) =>
						{
							// Only the task for the selected server passes the selected ID. Every
							// other server is queried with null.
							if (idselem.ServerName.EqualsI(param.SelectedItem.ServerName))
							{
								// Avoid the thread to be aborted in case to long service builder timeout
								return s.GetEMailSettings(idselem.IDs, param.SelectedItem.ID);
							}
							else
							{
								// Avoid the thread to be aborted in case to long service builder timeout
								return s.GetEMailSettings(idselem.IDs, null);
							}
						}
					};
				tasks.Add(taskParam);
			}

			// Note: Requests to the underlying services are made parallel (depending on thread pool size and ServicePointManager DefaultConnectionLimit)
			// For this the TaskManager is used. If available nodes and netgroups are queried first at their master. Duplicates are cleaned up and queries to masters are reduced in this step.
			// In buildContractServiceProxies all requests are parallelized per machine. Worse case is a netgroup per cluster scenario. If a request is send to machine which not longer is master (unknown to the cache at that moment)
			// the target machine makes a request to the old master in order to get valid data. This is sort of loop, but highly improbable.
			var statusUpdated = this.RequestManager.Service.Execute(tasks);

			object matchTerm = null;

			GetEMailSettingsResult result = new GetEMailSettingsResult();
			result.SettingsApplied = true;
			result.ConflictingClients = new List<DiffNetgroupItem>();

			bool closingGap = false;
			foreach (TaskResult<GProtection.GetEMailSettingsResult> taskResult in statusUpdated)
			{
				GProtection.EMailSettings serverSettings = taskResult.Value.Settings;
				// The mail action and engine enums are converted through int?, so they map by
				// numeric value and a null from the server stays null.
				EMailSettings settings = new EMailSettings
				{
					MailSettings = new MailParam
					{
						MailProtectionEnabled = serverSettings.MailParam.MailProtectionEnabled,
						AddReportInfected = serverSettings.MailParam.AddReportInfected,
						AddReportOutgoing = serverSettings.MailParam.AddReportOutgoing,
						AddVirusInfoOutgoing = serverSettings.MailParam.AddVirusInfoOutgoing,
						AddVirusNewsOutgoing = serverSettings.MailParam.AddVirusNewsOutgoing,
						MailAction = (ClientParamEMailOptionsActionType?)(int?)serverSettings.MailParam.MailAction,
						MailEngine = (ClientParamEMailOptionsEnginesType?)(int?)serverSettings.MailParam.MailEngine,
						EnableMailNotification = serverSettings.MailParam.EnableMailNotification,
						EnableOutbreakShield = serverSettings.MailParam.EnableOutbreakShield,
						EnableOutlookPlugin = serverSettings.MailParam.EnableOutlookPlugin,
						ScanOutgoing = serverSettings.MailParam.ScanOutgoing,
						ScanReceived = serverSettings.MailParam.ScanReceived,
						DeleteIfCureFails = serverSettings.MailParam.DeleteIfCureFails
					},
					MailPortSettings = new MailPortViewOptions
					{
						ProcessImap = serverSettings.MailPortViewOptions.ProcessImap,
						ProcessPop3 = serverSettings.MailPortViewOptions.ProcessPop3,
						ProcessSmtp = serverSettings.MailPortViewOptions.ProcessSmtp,
						TimeoutImap = serverSettings.MailPortViewOptions.TimeoutImap,
						TimeoutPop3 = serverSettings.MailPortViewOptions.TimeoutPop3,
						TimeoutSmtp = serverSettings.MailPortViewOptions.TimeoutSmtp,
						Pop3Port = serverSettings.MailPortViewOptions.Pop3Port,
						SmtpPort = serverSettings.MailPortViewOptions.SmtpPort,
						ImapPort = serverSettings.MailPortViewOptions.ImapPort
					},
					MailSignatureDownloadSettings = new MailSignatureDownloadParam
					{
						IntervalDL = serverSettings.MailProxyParam.IntervalDL,
						ModusDL = serverSettings.MailProxyParam.ModusDL
					}
				};

				// This is true as soon as any one server reports IsCloseGap.
				closingGap |= serverSettings.IsCloseGap;
				matchTerm = ObjectComparer.UpdateDiff(matchTerm, settings);

				var conflictSettings = taskResult.Value.ConflictSettings;
				// Same rule as the anti-spam path: the flags are only merged with a selected
				// server, and each one is ORed across servers.
				if (!string.IsNullOrEmpty(param.SelectedItem.ServerName))
				{
					result.MailProtectionEnabledConflict |= conflictSettings.MailProtectionEnabledConflict;
					result.AddReportInfectedConflict |= conflictSettings.AddReportInfectedConflict;
					result.AddReportOutgoingConflict |= conflictSettings.AddReportOutgoingConflict;
					result.AddVirusInfoOutgoingConflict |= conflictSettings.AddVirusInfoOutgoingConflict;
					result.AddVirusNewsOutgoingConflict |= conflictSettings.AddVirusNewsOutgoingConflict;
					result.DeleteIfCureFailsConflict |= conflictSettings.DeleteIfCureFailsConflict;
					result.MailActionConflict |= conflictSettings.MailActionConflict;
					result.MailEngineConflict |= conflictSettings.MailEngineConflict;
					result.MailUserNotifyConflict |= conflictSettings.MailUserNotifyConflict;
					result.OutbreakShieldConflict |= conflictSettings.OutbreakShieldConflict;
					result.OutlookPluginConflict |= conflictSettings.OutlookPluginConflict;
					result.ScanOutgoingConflict |= conflictSettings.ScanOutgoingConflict;
					result.ScanReceivedConflict |= conflictSettings.ScanReceivedConflict;
					result.ProcessImapConflict |= conflictSettings.ProcessImapConflict;
					result.ProcessPop3Conflict |= conflictSettings.ProcessPop3Conflict;
					result.ProcessSmtpConflict |= conflictSettings.ProcessSmtpConflict;
					result.TimeoutImapConflict |= conflictSettings.TimeoutImapConflict;
					result.TimeoutPop3Conflict |= conflictSettings.TimeoutPop3Conflict;
					result.TimeoutSmtpConflict |= conflictSettings.TimeoutSmtpConflict;
					result.Pop3PortConflict |= conflictSettings.Pop3PortConflict;
					result.SmtpPortConflict |= conflictSettings.SmtpPortConflict;
					result.ImapPortConflict |= conflictSettings.ImapPortConflict;
					result.IntervalDLConflict |= conflictSettings.IntervalDLConflict;
					result.ModusDLConflict |= conflictSettings.ModusDLConflict;
				}
				
				result.SettingsApplied &= conflictSettings.SettingsApplied;

				result.ConflictingClients.AddRange(taskResult.Value?.ConflictClients?
					.Select(item => DiffNetgroupItem.Convert(item, taskResult.Server)) ?? Enumerable.Empty<DiffNetgroupItem>());
			}

			// Unlike the anti-spam path, there is no default here, so Settings is null when the
			// fold does not produce an EMailSettings.
			result.Settings = matchTerm as EMailSettings;
			result.TreatAsCloseGap = closingGap;
			return result;
		}

		/// <summary>
		/// Applies the mail protection settings
		/// </summary>
		/// <param name="param">given settings and the netgroups to adjust</param>
		public void ApplyEMailSettings(ApplySettingsByIDParam<EMailSettingsWithAuditing> param)
		{
			var tasks = new List<TaskParam<IProtectionWcfController>>();
			// PayLoad.EmailSettings may be null. The null-conditional reads below then send a
			// payload with every section null.
			var settings = param.PayLoad.EmailSettings;

			var clientIds = param.NetgroupIDs;

			foreach (IDsParamElem idselem in clientIds)
			{
				TaskParam<IProtectionWcfController> taskParam = new TaskParam<IProtectionWcfController>
				{
					Server = idselem.ServerName,
					// Avoid the thread to be aborted in case to long service builder timeout
					Action = (s) =>
					{
						s.ApplyEMailSettings(new GProtection.ApplyEMailSettingsParam
						{
							NetgroupIds = idselem.IDs,
							PayLoad = new GProtection.EMailSettings
							{
								HttpPort = settings?.HttpPort,
								// just bypassing the servers deserialization issues in case of missing configuration
								MailProxyParam = settings?.MailSignatureDownloadSettings != null ? CreateMailSignatureDownloadSettings(settings.MailSignatureDownloadSettings) : null,
								MailPortViewOptions = settings?.MailPortSettings != null ? CreateMailPortSettings(settings.MailPortSettings) : null,
								MailParam = settings?.MailSettings != null ? CreateMailSettings(settings.MailSettings) : null

							}
						});
					}
				};
				tasks.Add(taskParam);
			}

			var statusUpdated = this.RequestManager.Service.Execute(tasks);

			// Changes are logged only when Execute returns at least one status, so an empty IDs
			// list writes no log entry.
			if (statusUpdated.Count > 0)
			{
				LogChangesIntoServerLog(clientIds, param.PayLoad);
			}
		}
	}
}
