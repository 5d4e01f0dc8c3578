/*
 * Exposes install, licensing, server-log, signature-update, rollback, alert-setting and
 * client-setup operations of _adminService as Begin/End pairs in the asynchronous programming
 * model. Each Begin method wraps one synchronous _adminService call in a lambda and starts it with
 * Task.Run, using the state argument as a CancellationToken. If the caller supplied an
 * AsyncCallback, it is chained to the task, and the Task itself is returned as the IAsyncResult.
 * The matching End method casts that IAsyncResult back to the same Task<T> and passes it to
 * HandleException, whose return value becomes the result. Calls without a result are wrapped to
 * return true so they fit Task<bool>, and their End methods drop that value.
 */
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Firewall;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Server;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Serverlog;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.ServerSettings;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services
{
	internal sealed partial class AdminServiceAsync : IAdminServiceAsync
	{
		/// <summary>
		/// The state argument s must be a boxed CancellationToken. Null makes the unboxing cast
		/// throw NullReferenceException and any other type throws InvalidCastException, both before
		/// a task is created. Every Begin method below has the same precondition.
		/// </summary>
		public IAsyncResult BeginSerializeFirewallRuleSet(FirewallRuleSet obj, AsyncCallback c, Object s)
		{
			// The lambda captures obj rather than a snapshot, so the rule set is read only when
			// the task runs. Changes the caller makes to it after Begin returns may still end up
			// in the serialized bytes.
			Func<byte[]> func = () => _adminService.SerializeFirewallRuleSet(obj);
			// The token can only stop the task if it is signalled before the delegate starts; the
			// task then ends Canceled. Once started, the delegate runs to completion because
			// nothing inside it checks the token.
			Task<byte[]> task = Task.Run<byte[]>(func, (System.Threading.CancellationToken)s);
			if (c != null)
			{
				// ContinueWith is called without options, so the callback fires whether the task
				// completed, faulted or was canceled. It receives t, the same object returned
				// below, so it can pass t straight to the End method. The continuation task is not
				// kept, so an exception thrown by the callback stays on that task and never
				// reaches the caller.
				task.ContinueWith((t) => { c(t); });
			}
			// Task implements IAsyncResult, so the task itself is the handle. The End method must
			// receive this exact object for its cast to work.
			return task;
		}

		/// <summary>
		/// The as cast yields null for any handle that is not a Task&lt;byte[]&gt;. For example,
		/// the handle from BeginDeserializeFirewallRuleSet is a Task&lt;FirewallRuleSet&gt;, so
		/// passing it here hands null to HandleException.
		/// </summary>
		public byte[] EndSerializeFirewallRuleSet(IAsyncResult r)
		{
			return HandleException((r as Task<byte[]>));
		}

		/// <summary>
		/// Reverses the call above: the byte array is captured by the lambda and handed to
		/// _adminService unchanged when the task runs.
		/// </summary>
		public IAsyncResult BeginDeserializeFirewallRuleSet(byte[] obj, AsyncCallback c, Object s)
		{
			Func<FirewallRuleSet> func = () => _adminService.DeserializeFirewallRuleSet(obj);
			Task<FirewallRuleSet> task = Task.Run<FirewallRuleSet>(func, (System.Threading.CancellationToken)s);
			if (c != null)
			{
				task.ContinueWith((t) => { c(t); });
			}
			return task;
		}

		public FirewallRuleSet EndDeserializeFirewallRuleSet(IAsyncResult r)
		{
			return HandleException((r as Task<FirewallRuleSet>));
		}

		/// <summary>
		/// The server name is passed through as given; no check happens here.
		/// </summary>
		public IAsyncResult BeginGetLicenseInfoLinkParams(String serverName, AsyncCallback c, Object s)
		{
			Func<GetLicenseInfoLinkParamsResult> func = () => _adminService.GetLicenseInfoLinkParams(serverName);
			Task<GetLicenseInfoLinkParamsResult> task = Task.Run<GetLicenseInfoLinkParamsResult>(func, (System.Threading.CancellationToken)s);
			if (c != null)
			{
				task.ContinueWith((t) => { c(t); });
			}
			return task;
		}

		/// <summary>
		/// Needs a Task&lt;GetLicenseInfoLinkParamsResult&gt;, so only the handle from the Begin
		/// method above fits.
		/// </summary>
		public GetLicenseInfoLinkParamsResult EndGetLicenseInfoLinkParams(IAsyncResult r)
		{
			return HandleException((r as Task<GetLicenseInfoLinkParamsResult>));
		}

		public IAsyncResult BeginGetLicenseInfoForTenant(String serverName, AsyncCallback c, Object s)
		{
			Func<LicenseResult> func = () => _adminService.GetLicenseInfoForTenant(serverName);
			Task<LicenseResult> task = Task.Run<LicenseResult>(func, (System.Threading.CancellationToken)s);
			if (c != null)
			{
				task.ContinueWith((t) => { c(t); });
			}
			return task;
		}

		public LicenseResult EndGetLicenseInfoForTenant(IAsyncResult r)
		{
			return HandleException((r as Task<LicenseResult>));

		}

		/// <summary>
		/// Despite its name, serverName is a list, and the whole list goes to _adminService in one
		/// call.
		/// </summary>
		public IAsyncResult BeginGetAvailableReportLanguageCodes(List<String> serverName, AsyncCallback c, Object s)
		{
			Func<List<LanguageCode>> func = () => _adminService.GetAvailableReportLanguageCodes(serverName);
			Task<List<LanguageCode>> task = Task.Run<List<LanguageCode>>(func, (System.Threading.CancellationToken)s);
			if (c != null)
			{
				task.ContinueWith((t) => { c(t); });
			}
			return task;
		}

		public List<LanguageCode> EndGetAvailableReportLanguageCodes(IAsyncResult r)
		{
			return HandleException((r as Task<List<LanguageCode>>));
		}

		/// <summary>
		/// The netgroup IDParam is captured and read only when the task starts.
		/// </summary>
		public IAsyncResult BeginGetInstallConfigInfo(IDParam netgroupId, AsyncCallback c, Object s)
		{
			Func<InstallConfigInfoItem> func = () => _adminService.GetInstallConfigInfo(netgroupId);
			Task<InstallConfigInfoItem> task = Task.Run<InstallConfigInfoItem>(func, (System.Threading.CancellationToken)s);
			if (c != null)
			{
				task.ContinueWith((t) => { c(t); });
			}
			return task;
		}

		public InstallConfigInfoItem EndGetInstallConfigInfo(IAsyncResult r)
		{
			return HandleException((r as Task<InstallConfigInfoItem>));
		}


		/// <summary>
		/// Returns the list that _adminService produces; this wrapper neither copies nor filters
		/// it.
		/// </summary>
		public IAsyncResult BeginGetInstallInfo(List<String> param, AsyncCallback c, Object s)
		{
			Func<List<InstallInfoItem>> func = () => _adminService.GetInstallInfo(param);
			Task<List<InstallInfoItem>> task = Task.Run<List<InstallInfoItem>>(func, (System.Threading.CancellationToken)s);
			if (c != null)
			{
				task.ContinueWith((t) => { c(t); });
			}
			return task;
		}

		public List<InstallInfoItem> EndGetInstallInfo(IAsyncResult r)
		{
			return HandleException((r as Task<List<InstallInfoItem>>));
		}

		/// <summary>
		/// The lambda returns true only so that Task.Run yields a Task&lt;bool&gt; matching the
		/// other wrappers; an Action would give a non-generic Task. The value carries no
		/// information.
		/// </summary>
		public IAsyncResult BeginRemoteInstall(RemoteInstallParam itemAndFirewall, AsyncCallback c, Object s)
		{
			Func<bool> func = () => { _adminService.RemoteInstall(itemAndFirewall); return true; };
			Task<bool> task = Task.Run<bool>(func, (System.Threading.CancellationToken)s);
			if (c != null)
			{
				task.ContinueWith((t) => { c(t); });
			}
			return task;
		}

		/// <summary>
		/// HandleException is still called so the task's outcome is handled the same way as for the
		/// value-returning pairs. Its return value is ignored.
		/// </summary>
		public void EndRemoteInstall(IAsyncResult r)
		{
			HandleException((r as Task<bool>));
		}


		public IAsyncResult BeginGetInstallLog(IDParam param, AsyncCallback c, Object s)
		{
			// The block body with return behaves exactly like the expression lambdas used
			// elsewhere.
			Func<String> func = () => { return _adminService.GetInstallLog(param); };
			Task<String> task = Task.Run<String>(func, (System.Threading.CancellationToken)s);
			if (c != null)
			{
				task.ContinueWith((t) => { c(t); });
			}
			return task;
		}

		public String EndGetInstallLog(IAsyncResult r)
		{
			return HandleException((r as Task<String>));
		}


		/// <summary>
		/// The log text comes back as a single string produced by _adminService.
		/// </summary>
		public IAsyncResult BeginGetRemoteInstallLinuxClientLog(String serverName, AsyncCallback c, Object s)
		{
			Func<String> func = () => { return _adminService.GetRemoteInstallLinuxClientLog(serverName); };
			Task<String> task = Task.Run<String>(func, (System.Threading.CancellationToken)s);
			if (c != null)
			{
				task.ContinueWith((t) => { c(t); });
			}
			return task;
		}

		public String EndGetRemoteInstallLinuxClientLog(IAsyncResult r)
		{
			return HandleException((r as Task<String>));
		}


		/// <summary>
		/// The IDsParam is captured as is, so its contents are read when the task runs, not at this
		/// call.
		/// </summary>
		public IAsyncResult BeginDeleteInstallInfo(IDsParam ids, AsyncCallback c, Object s)
		{
			Func<bool> func = () => { _adminService.DeleteInstallInfo(ids); return true; };
			Task<bool> task = Task.Run<bool>(func, (System.Threading.CancellationToken)s);
			if (c != null)
			{
				task.ContinueWith((t) => { c(t); });
			}
			return task;
		}

		public void EndDeleteInstallInfo(IAsyncResult r)
		{
			HandleException((r as Task<bool>));
		}


		/// <summary>
		/// The package list is captured, not copied. Changing it before the task starts changes
		/// what gets deleted.
		/// </summary>
		public IAsyncResult BeginDeleteInstallPackages(List<InstallPackage> param, AsyncCallback c, Object s)
		{
			Func<bool> func = () => { _adminService.DeleteInstallPackages(param); return true; };
			Task<bool> task = Task.Run<bool>(func, (System.Threading.CancellationToken)s);
			if (c != null)
			{
				task.ContinueWith((t) => { c(t); });
			}
			return task;
		}

		public void EndDeleteInstallPackages(IAsyncResult r)
		{
			HandleException((r as Task<bool>));
		}


		/// <summary>
		/// Follows the same true-returning wrapper as the other void calls, so
		/// EndDeleteServerLogsByIDs expects a Task&lt;bool&gt;.
		/// </summary>
		public IAsyncResult BeginDeleteServerLogsByIDs(IDsParam ids, AsyncCallback c, Object s)
		{
			Func<bool> func = () => { _adminService.DeleteServerLogsByIDs(ids); return true; };
			Task<bool> task = Task.Run<bool>(func, (System.Threading.CancellationToken)s);
			if (c != null)
			{
				task.ContinueWith((t) => { c(t); });
			}
			return task;
		}

		public void EndDeleteServerLogsByIDs(IAsyncResult r)
		{
			HandleException((r as Task<bool>));
		}

		/// <summary>
		/// The export result is a list held by the task until End retrieves it.
		/// </summary>
		public IAsyncResult BeginExportServerLogItems(ExportServerLogParam param, AsyncCallback c, Object s)
		{
			Func<List<ServerLogItem>> func = () => _adminService.ExportServerLogItems(param);
			Task<List<ServerLogItem>> task = Task.Run<List<ServerLogItem>>(func, (System.Threading.CancellationToken)s);
			if (c != null)
			{
				task.ContinueWith((t) => { c(t); });
			}
			return task;
		}

		public List<ServerLogItem> EndExportServerLogItems(IAsyncResult r)
		{
			return HandleException((r as Task<List<ServerLogItem>>));
		}



		/// <summary>
		/// All server names go to _adminService together, and one settings item comes back for the
		/// whole list.
		/// </summary>
		public IAsyncResult BeginGetSignatureUpdateSettings(List<String> serverNames, AsyncCallback c, Object s)
		{
			Func<SignatureFilesUpdateSettingsItem> func = () => _adminService.GetSignatureUpdateSettings(serverNames);
			Task<SignatureFilesUpdateSettingsItem> task = Task.Run<SignatureFilesUpdateSettingsItem>(func, (System.Threading.CancellationToken)s);
			if (c != null)
			{
				task.ContinueWith((t) => { c(t); });
			}
			return task;
		}

		public SignatureFilesUpdateSettingsItem EndGetSignatureUpdateSettings(IAsyncResult r)
		{
			return HandleException((r as Task<SignatureFilesUpdateSettingsItem>));
		}

		/// <summary>
		/// The whole settings container is handed on; any per-server handling happens in
		/// _adminService.
		/// </summary>
		public IAsyncResult BeginApplySignatureUpdateSettings(ServerSettingsContainer<SignatureFilesUpdateSettingsItem> param, AsyncCallback c, Object s)
		{
			Func<bool> func = () => { _adminService.ApplySignatureUpdateSettings(param); return true; };
			Task<bool> task = Task.Run<bool>(func, (System.Threading.CancellationToken)s);
			if (c != null)
			{
				task.ContinueWith((t) => { c(t); });
			}
			return task;
		}

		public void EndApplySignatureUpdateSettings(IAsyncResult r)
		{
			HandleException((r as Task<bool>));
		}

		/// <summary>
		/// Takes a ServerSettingsContainer of Boolean, unlike the apply call above which uses a
		/// container of settings items.
		/// </summary>
		public IAsyncResult BeginGetUpdateServerSettings(ServerSettingsContainer<Boolean> param, AsyncCallback c, Object s)
		{
			Func<UpdateServerSettings> func = () => _adminService.GetUpdateServerSettings(param);
			Task<UpdateServerSettings> task = Task.Run<UpdateServerSettings>(func, (System.Threading.CancellationToken)s);
			if (c != null)
			{
				task.ContinueWith((t) => { c(t); });
			}
			return task;
		}

		public UpdateServerSettings EndGetUpdateServerSettings(IAsyncResult r)
		{
			return HandleException((r as Task<UpdateServerSettings>));
		}


		/// <summary>
		/// The string-to-settings pair is passed on unchanged; its parts are not split here.
		/// </summary>
		public IAsyncResult BeginSetEngineRollbackSettings(ItemPair<string, RollbackSettings> param, AsyncCallback c, Object s)
		{
			Func<bool> func = () => { _adminService.SetEngineRollbackSettings(param); return true; };
			Task<bool> task = Task.Run<bool>(func, (System.Threading.CancellationToken)s);
			if (c != null)
			{
				task.ContinueWith((t) => { c(t); });
			}
			return task;
		}

		public void EndSetEngineRollbackSettings(IAsyncResult r)
		{
			HandleException((r as Task<bool>));
		}


		/// <summary>
		/// Reads the settings for one named server; pair it with EndGetRollbackSettings.
		/// </summary>
		public IAsyncResult BeginGetRollbackSettings(String serverName, AsyncCallback c, Object s)
		{
			Func<RollbackSettings> func = () => _adminService.GetRollbackSettings(serverName);
			Task<RollbackSettings> task = Task.Run<RollbackSettings>(func, (System.Threading.CancellationToken)s);
			if (c != null)
			{
				task.ContinueWith((t) => { c(t); });
			}
			return task;
		}

		public RollbackSettings EndGetRollbackSettings(IAsyncResult r)
		{
			return HandleException((r as Task<RollbackSettings>));
		}


		/// <summary>
		/// The list parameter p goes to _adminService as a whole.
		/// </summary>
		public IAsyncResult BeginGetServerAlertSettingsViewData(List<String> p, AsyncCallback c, Object s)
		{
			Func<GetServerAlertSettingsViewDataResult> func = () => _adminService.GetServerAlertSettingsViewData(p);
			Task<GetServerAlertSettingsViewDataResult> task = Task.Run<GetServerAlertSettingsViewDataResult>(func, (System.Threading.CancellationToken)s);
			if (c != null)
			{
				task.ContinueWith((t) => { c(t); });
			}
			return task;
		}

		public GetServerAlertSettingsViewDataResult EndGetServerAlertSettingsViewData(IAsyncResult r)
		{
			return HandleException((r as Task<GetServerAlertSettingsViewDataResult>));
		}

		/// <summary>
		/// Pairs with BeginSetClientSetupAgentData below, which writes the data through a separate
		/// parameter type.
		/// </summary>
		public IAsyncResult BeginGetClientSetupAgentData(GetClientSetupAgentDataParam p, AsyncCallback c, Object s)
		{
			Func<ClientSetupAgentData> func = () => _adminService.GetClientSetupAgentData(p);
			Task<ClientSetupAgentData> task = Task.Run<ClientSetupAgentData>(func, (System.Threading.CancellationToken)s);
			if (c != null)
			{
				task.ContinueWith((t) => { c(t); });
			}
			return task;
		}

		public ClientSetupAgentData EndGetClientSetupAgentData(IAsyncResult r)
		{
			return HandleException((r as Task<ClientSetupAgentData>));
		}


		public IAsyncResult BeginSetClientSetupAgentData(ClientSetupAgentParam item, AsyncCallback c, Object s)
		{
			Func<bool> func = () => { _adminService.SetClientSetupAgentData(item); return true; };
			Task<bool> task = Task.Run<bool>(func, (System.Threading.CancellationToken)s);
			if (c != null)
			{
				task.ContinueWith((t) => { c(t); });
			}
			return task;
		}

		public void EndSetClientSetupAgentData(IAsyncResult r)
		{
			HandleException((r as Task<bool>));
		}


		/// <summary>
		/// Writes alert settings as a void call wrapped to return true, matching
		/// EndSetServerAlertSettingsViewData's Task&lt;bool&gt; cast.
		/// </summary>
		public IAsyncResult BeginSetServerAlertSettingsViewData(SetServerAlertSettingsViewDataParam item, AsyncCallback c, Object s)
		{
			Func<bool> func = () => { _adminService.SetServerAlertSettingsViewData(item); return true; };
			Task<bool> task = Task.Run<bool>(func, (System.Threading.CancellationToken)s);
			if (c != null)
			{
				task.ContinueWith((t) => { c(t); });
			}
			return task;
		}

		public void EndSetServerAlertSettingsViewData(IAsyncResult r)
		{
			HandleException((r as Task<bool>));
		}


		/// <summary>
		/// The returned string stays in the task's Result for as long as the task object is
		/// referenced.
		/// </summary>
		public IAsyncResult BeginGetBackupPassword(String serverName, AsyncCallback c, Object s)
		{
			Func<String> func = () => { return _adminService.GetBackupPassword(serverName); };
			Task<String> task = Task.Run<String>(func, (System.Threading.CancellationToken)s);
			if (c != null)
			{
				task.ContinueWith((t) => { c(t); });
			}
			return task;
		}

		public String EndGetBackupPassword(IAsyncResult r)
		{
			return HandleException((r as Task<String>));
		}


		/// <summary>
		/// DateTime is a value type, so the handle is a Task&lt;DateTime&gt; and End must cast to
		/// exactly that type.
		/// </summary>
		public IAsyncResult BeginGetLastMmsSignatureUpdateTime(GetLastMmsSignatureUpdateTimeParam p, AsyncCallback c, Object s)
		{
			Func<DateTime> func = () => _adminService.GetLastMmsSignatureUpdateTime(p);
			Task<DateTime> task = Task.Run<DateTime>(func, (System.Threading.CancellationToken)s);
			if (c != null)
			{
				task.ContinueWith((t) => { c(t); });
			}
			return task;
		}

		public DateTime EndGetLastMmsSignatureUpdateTime(IAsyncResult r)
		{
			return HandleException((r as Task<DateTime>));
		}


		/// <summary>
		/// The update runs on a thread-pool thread, which stays occupied for the full length of the
		/// synchronous _adminService call.
		/// </summary>
		public IAsyncResult BeginDoInternetUpdate(DoInternetUpdateParam param, AsyncCallback c, Object s)
		{
			Func<bool> func = () => { _adminService.DoInternetUpdate(param); return true; };
			Task<bool> task = Task.Run<bool>(func, (System.Threading.CancellationToken)s);
			if (c != null)
			{
				task.ContinueWith((t) => { c(t); });
			}
			return task;
		}

		/// <summary>
		/// Call this after completion, or from the callback with its argument, to let
		/// HandleException see the task's outcome.
		/// </summary>
		public void EndDoInternetUpdate(IAsyncResult r)
		{
			HandleException((r as Task<bool>));
		}
	}
}
