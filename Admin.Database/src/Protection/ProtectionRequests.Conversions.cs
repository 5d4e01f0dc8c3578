/*
 * Pushes protection settings from the admin database layer out to managed servers and records
 * audit entries for them. AddMonitorExclude builds one task per server entry in the request and
 * hands the whole batch to RequestManager.Service.Execute. LogChangesIntoServerLog writes each
 * auditing item once per matching netgroup, overwriting the item's server and netgroup fields in
 * place before each write. The remaining private Create methods copy infrastructure settings
 * objects field by field into the Protection contract types, turning enum values into their
 * integer form where the contract stores numbers.
 */
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Client;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Settings;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Controllers;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Protection;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabClient;
using System;
using Generic = global::System.Collections.Generic;
using ClientExtendedParam = Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Protection.ClientExtendedParam;
using ClientSigUpdateSettings = Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Protection.ClientSigUpdateSettings;
using ExcludeItem = Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Protection.ExcludeItem;
using FolderItem = Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Protection.FolderItem;
using MailPortViewOptions = Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Protection.MailPortViewOptions;
using MailParam = Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Protection.MailParam;
using WebWhitelistItem = Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Protection.WebWhitelistItem;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Protection
{
	public sealed partial class ProtectionRequests : MmsRequestClient
	{

		#region Web

		#region AddMonitorExclude
		/// <summary>
		/// Each entry in param.NetgroupIds names a server and the netgroup IDs on it. With two
		/// entries, two tasks are built, and each sends the same param.Exclude but only its own
		/// server's IDs. An empty NetgroupIds passes an empty list to Execute.
		/// </summary>
		public void AddMonitorExclude(AddGuardExcludeParam param)
		{
			Generic.List<TaskParam<IProtectionWcfController>> taskParameters = new Generic.List<TaskParam<IProtectionWcfController>>();
			foreach (var items in param.NetgroupIds)
			{
				// The lambda captures the foreach variable, which C# gives a fresh copy on each
				// iteration, so each task keeps its own server's IDs even though the tasks run
				// later.
				TaskParam<IProtectionWcfController> item = new TaskParam<IProtectionWcfController>
				{
					Server = items.ServerName,
					Action = s => s.AddMonitorExclude(param.Exclude, items.IDs)
				};
				taskParameters.Add(item);
			}
			// The tasks are handed over together in one call rather than being run inside the
			// loop.
			RequestManager.Service.Execute(taskParameters);
		}
		#endregion

		#endregion

		#region Log

		#region LogChangesIntoServerLog
		/// <summary>
		/// Iterates server entries, then auditing items, then the netgroup IDs on that server, and
		/// calls PutAuditingIntoServerLog for each match.
		/// </summary>
		private void LogChangesIntoServerLog(IDsParam ids, ISettingsWithAuditing param)
		{
			// A value of -1 makes every netgroup on every server match. Any other value matches
			// only that netgroup ID.
			Int32 selectedNetGroupId = param.GroupNetgroupId;
			foreach (var item in ids)
			{
				// GetAuditingData is called again for each server entry rather than once before
				// the loops.
				foreach (AuditingData auditingItem in param.GetAuditingData())
				{
					// The server name is written both into the item's Data under the key "Server"
					// and into its Server property before any netgroup is logged.
					auditingItem.Data.Add("Server", item.ServerName);
					auditingItem.Server = item.ServerName;
					foreach (Int32 currentNetgroupId in item.IDs)
					{
						// Example: the IDs are {3, 5, 7}. With -1 selected, three writes are made,
						// for netgroups 3, 5 and 7, with Node cleared. With 5 selected, only the
						// write for 5 is made.
						if (selectedNetGroupId == -1)
						{
							// The same auditingItem instance is reused, and its NetgroupId is
							// overwritten before each write.
							auditingItem.NetgroupId = currentNetgroupId;
							auditingItem.Node = String.Empty;
							PutAuditingIntoServerLog(auditingItem);
						}
						else if (currentNetgroupId == selectedNetGroupId)
						{
							// Node is left unchanged on this path, unlike the -1 case, which
							// clears it.
							auditingItem.NetgroupId = currentNetgroupId;
							PutAuditingIntoServerLog(auditingItem);
							// A netgroup ID appears at most once per server here, so the remaining
							// IDs on this server are skipped after the match.
							break;
						}
					}
				}
			}
		}
		#endregion

		#endregion

		#region Create Setting Methods for Server-API

		#region CreateClientExtededSettings
		/// <summary>
		/// Copies only the audit size limit, HTTP auditing, timeout avoidance and anti-spam flags
		/// into the contract type.
		/// </summary>
		private ClientExtendedParam CreateClientExtededSettings(Infrastructure.ClientExtendedParam ce)
		{
			return new ClientExtendedParam
			{
				AVAuditSizeLimit = ce.AVAuditSizeLimit,
				AuditHttp = ce.AuditHttp,
				AvoidTimeout = ce.AvoidTimeout,
				UseAntiSpam = ce.UseAntiSpam,
			};
		}
		#endregion

		#region CreateClientSigUpdateSettings
		/// <summary>
		/// Copies the update login, schedule and check settings. ScheduleType and UpdateType are
		/// cast to int? because the contract holds their numeric values rather than the enum types.
		/// </summary>
		private ClientSigUpdateSettings CreateClientSigUpdateSettings(Infrastructure.Settings.ClientSigUpdateSettings payLoadClientUpdateSettings)
		{
			return new ClientSigUpdateSettings()
			{
				CheckVersion = payLoadClientUpdateSettings.CheckVersion,
				LoginPassword = payLoadClientUpdateSettings.LoginPassword,
				LoginUserName = payLoadClientUpdateSettings.LoginUserName,
				ParamUnknow = payLoadClientUpdateSettings.ParamUnknow,
				ScheduleTime = payLoadClientUpdateSettings.ScheduleTime,
				ScheduleType = (int?)payLoadClientUpdateSettings.ScheduleType,
				UpdateType = (int?)payLoadClientUpdateSettings.UpdateType,
				UseMmsLogin = payLoadClientUpdateSettings.UseMmsLogin
			};
		}
		#endregion

		#region CreateExcludeItem
		/// <summary>
		/// Type is stored in the contract as the enum's underlying Int32 value. The Added and
		/// Deleted flags are copied as they stand.
		/// </summary>
		private ExcludeItem CreateExcludeItem(Infrastructure.Settings.ExcludeItem arg)
		{
			return new ExcludeItem
			{
				Added = arg.Added,
				Deleted = arg.Deleted,
				Definition = arg.Definition,
				IsDefinedForSelectedNetgroupID = arg.IsDefinedForSelectedNetgroupID,
				Type = (Int32)arg.Type
			};
		}
		#endregion

		#region CreateFolderItems
		/// <summary>
		/// Copies the folder path with its IsUndef, Added, Deleted and per-netgroup definition
		/// flags unchanged.
		/// </summary>
		private FolderItem CreateFolderItems(Infrastructure.Settings.FolderItem arg)
		{
			return new FolderItem
			{
				IsUndef = arg.IsUndef,
				Added = arg.Added,
				Deleted = arg.Deleted,
				IsDefinedForSelectedNetgroupID = arg.IsDefinedForSelectedNetgroupID,
				Folder = arg.Folder
			};
		}
		#endregion

		#region CreateMailPortSettings
		/// <summary>
		/// Copies the port number, processing switch and timeout for each of IMAP, POP3 and SMTP.
		/// </summary>
		private MailPortViewOptions CreateMailPortSettings(Infrastructure.MailPortViewOptions settingsMailPortSettings)
		{
			return new MailPortViewOptions
			{
				ImapPort = settingsMailPortSettings.ImapPort,
				Pop3Port = settingsMailPortSettings.Pop3Port,
				ProcessImap = settingsMailPortSettings.ProcessImap,
				ProcessPop3 = settingsMailPortSettings.ProcessPop3,
				ProcessSmtp = settingsMailPortSettings.ProcessSmtp,
				SmtpPort = settingsMailPortSettings.SmtpPort,
				TimeoutImap = settingsMailPortSettings.TimeoutImap,
				TimeoutPop3 = settingsMailPortSettings.TimeoutPop3,
				TimeoutSmtp = settingsMailPortSettings.TimeoutSmtp
			};
		}
		#endregion

		#region CreateMailSettings
		/// <summary>
		/// MailAction and MailEngine are converted to nullable Int32 values. All other mail options
		/// are copied as they stand.
		/// </summary>
		private MailParam CreateMailSettings(Infrastructure.MailParam settingsMailSettings)
		{
			return new MailParam
			{
				AddReportInfected = settingsMailSettings.AddReportInfected,
				AddReportOutgoing = settingsMailSettings.AddReportOutgoing,
				AddVirusInfoOutgoing = settingsMailSettings.AddVirusInfoOutgoing,
				AddVirusNewsOutgoing = settingsMailSettings.AddVirusNewsOutgoing,
				DeleteIfCureFails = settingsMailSettings.DeleteIfCureFails,
				EnableMailNotification = settingsMailSettings.EnableMailNotification,
				EnableOutbreakShield = settingsMailSettings.EnableOutbreakShield,
				EnableOutlookPlugin = settingsMailSettings.EnableOutlookPlugin,
				MailAction = (Int32?)settingsMailSettings.MailAction,
				MailEngine = (Int32?)settingsMailSettings.MailEngine,
				MailProtectionEnabled = settingsMailSettings.MailProtectionEnabled,
				ScanOutgoing = settingsMailSettings.ScanOutgoing,
				ScanReceived = settingsMailSettings.ScanReceived
			};
		}
		#endregion

		#region CreateMailSignatureDownloadSettings
		/// <summary>
		/// The source download settings are mapped onto MailProxyParam. ModusDL is read through
		/// .Value, so a null ModusDL throws InvalidOperationException instead of producing a value.
		/// </summary>
		private static MailProxyParam CreateMailSignatureDownloadSettings(Infrastructure.MailSignatureDownloadParam item)
		{
			return new MailProxyParam
			{
				IntervalDL = item.IntervalDL,
				ModusDL = item.ModusDL.Value
			};
		}
		#endregion

		#region CreateWebWhiteListItem
		/// <summary>
		/// Copies the item's ID and TenantId along with its URL, description and date added, so the
		/// converted entry keeps its identity and tenant.
		/// </summary>
		private WebWhitelistItem CreateWebWhiteListItem(Infrastructure.WebWhitelistItem item)
		{
			return new WebWhitelistItem
			{
				ID = item.ID,
				DateAdded = item.DateAdded,
				Description = item.Description,
				Url = item.Url,
				TenantId = item.TenantId
			};
		}
		#endregion

		#endregion

		#region MmsItem

		#region GetLicenseType

		#endregion

		#region SetLicenseType

		#endregion

		#region SaveClientSigUpdate
		#endregion

		#region GetClientSigUpdate
		#endregion

		#region GetWebWhiteListItems
		#endregion

		#region GetExploitProtectionWhiteList
		#endregion

		#region SetWebWhiteListItems
		#endregion

		#region SetExploitProtectionWhiteList
		#endregion

		#region GetBehaviorBlockerWhiteList
		#endregion

		#region SetBehaviorBlockerWhiteList
		#endregion

		#region GetBeastWhiteList
		#endregion

		#region GetAntiRansomwareWhiteList
		#endregion

		#region SetBeastWhiteList
		#endregion

		#region SetAntiRansomwareWhiteList
		#endregion

		#endregion

		#region Client

		#region ClientInfo
		#endregion

		#endregion

		#region Settings

		#region Web

		#region GetWebSettings

		#endregion

		#region SaveWebSettings

		#endregion

		#endregion

		#region Mail

		#region GetMailSettings

		#endregion

		#region SaveMailSettings

		#endregion

		#region GetMailPortSettings
		#endregion

		#region SaveMailPortSettings
		#endregion

		#region GetMailSignatureDownload
		#endregion

		#region SaveMailSignatureDownload

		#endregion

		#endregion

		#region AntiSpam

		#region GetAntiSpamSettings

		#endregion

		#region SaveAntiSpamSettings

		#endregion

		#endregion

		#region Monitor

		#region GetMonitorSettings

		#endregion

		#region SaveMonitorSettings

		#endregion

		#endregion

		#region Client

		#region GetClientSettings

		#endregion

		#region SaveClientSettings

		#endregion

		#region GetClientRemoteScanServer
		#endregion

		#region SetClientRemoteScanServer
		#endregion
		#endregion

		#region Sweep

		#region GetSweepSettings
		#endregion

		#region SaveSweepSettings
		#endregion

		#endregion

		#endregion
	}
}
