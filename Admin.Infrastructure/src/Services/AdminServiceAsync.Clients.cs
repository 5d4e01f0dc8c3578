/*
 * Runs the client-management calls on _adminService through the same Begin/End adapter. These
 * cover client details, statistics and status, settings, guard, update, reboot, uninstall, node
 * deletion, e-mail and monitor settings, remote scan servers and audit logging, each as one
 * blocking call on the thread pool. A Begin method takes the request object, an optional
 * AsyncCallback and a boxed CancellationToken, starts Task.Run, attaches the callback as a
 * continuation and returns the task. The matching End method receives that task back, casts it to
 * its result type and routes it through HandleException. Void service calls become Task<bool> by
 * returning true. Nothing is stored between calls; the task is the only link between a Begin and
 * its End.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Client;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Settings;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Statistic;

namespace Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services
{
    internal sealed partial class AdminServiceAsync : IAdminServiceAsync
    {
        /// <summary>
        /// Expects the task from the matching Begin call. Any other IAsyncResult fails the "as"
        /// cast and reaches HandleException as null.
        /// </summary>
        public List<BeastWhitelistItem> EndGetBeastWhitelistItems(IAsyncResult r)
        {
            return HandleException(r as Task<List<BeastWhitelistItem>>);
        }

        /// <summary>
        /// Every Begin method here has the same shape. The returned Task is itself the
        /// IAsyncResult, and the state argument carries a cancellation token, not caller state.
        /// </summary>
        public IAsyncResult BeginContainsCloseGapAvClients(IDsParam netgroupIDs, AsyncCallback c, object s)
        {
            // s is unboxed to CancellationToken, so it must be a boxed token. Null or any other
            // object throws here, before any work is queued. The token only keeps the task from
            // starting if it is already cancelled. A service call that is already running is not
            // interrupted.
            var t = Task.Run(() => _adminService.ContainsCloseGapAvClients(netgroupIDs), (CancellationToken)s);
            // The continuation runs however the task ends, including faulted or cancelled. The
            // callback always receives this same task, so it can call the End method without
            // blocking.
            if (c != null)
                t.ContinueWith(t1 => c(t1));

            // Returned even when a callback is set, so the caller can also wait on it or hand it
            // straight to the End method.
            return t;
        }

        public bool EndContainsCloseGapAvClients(IAsyncResult r)
        {
            // This method and EndGetIsUninstallPending accept any Task<bool>. The Begin methods
            // for void operations also produce Task<bool>, so the cast alone does not prove that r
            // came from BeginContainsCloseGapAvClients.
            return HandleException(r as Task<bool>);
        }

        /// <summary>
        /// The lambda captures the IDParam by reference. If the caller alters it before the pool
        /// thread starts, GetClientDetails receives the altered object.
        /// </summary>
        public IAsyncResult BeginGetClientDetails(IDParam machineName, AsyncCallback c, object s)
        {
            var t = Task.Run(() => _adminService.GetClientDetails(machineName), (CancellationToken)s);
            // ContinueWith without a scheduler uses TaskScheduler.Current. When Begin is called
            // from code already running on a custom task scheduler, the callback is queued there
            // and not on the default thread pool.
            if (c != null)
                t.ContinueWith(t1 => c(t1));

            return t;
        }

        public ClientDetailsData EndGetClientDetails(IAsyncResult r)
        {
            return HandleException(r as Task<ClientDetailsData>);
        }

        public IAsyncResult BeginGetClientStateStatistics(IDsParam netgroupIDs, AsyncCallback c, object s)
        {
            // One Begin makes exactly one GetClientStateStatistics call, however many netgroup IDs
            // the param holds.
            var t = Task.Run(() => _adminService.GetClientStateStatistics(netgroupIDs), (CancellationToken)s);
            if (c != null)
                t.ContinueWith(t1 => c(t1));

            return t;
        }

        public ClientStateStatistics EndGetClientStateStatistics(IAsyncResult r)
        {
            return HandleException(r as Task<ClientStateStatistics>);
        }

        public IAsyncResult BeginResetToDefault(IDsParam netgroupIDs, AsyncCallback c, object s)
        {
            var t = Task.Run(() =>
            {
                _adminService.ResetToDefault(netgroupIDs);
                // Returning true turns the void service call into a Task<bool>. It then completes,
                // signals the callback and works as an IAsyncResult exactly like the query calls.
                // The value itself carries no meaning.
                return true;
            }
            , (CancellationToken)s);
            if (c != null)
                t.ContinueWith(t1 => c(t1));

            return t;
        }

        /// <summary>
        /// The placeholder true from BeginResetToDefault never reaches the caller. This call only
        /// passes the task through HandleException.
        /// </summary>
        public void EndResetToDefault(IAsyncResult r)
        {
            HandleException(r as Task<bool>);
        }

        /// <summary>
        /// The whole AddGuardExcludeParam is forwarded. The task becomes true only when
        /// AddGuardExclude returns without throwing; a throw leaves it faulted.
        /// </summary>
        public IAsyncResult BeginAddGuardExclude(AddGuardExcludeParam machineNameAndExclude, AsyncCallback c, object s)
        {
            var t = Task.Run(() =>
            {
                _adminService.AddGuardExclude(machineNameAndExclude);
                return true;
            }
            , (CancellationToken)s);
            if (c != null)
                t.ContinueWith(t1 => c(t1));

            return t;
        }

        public void EndAddGuardExclude(IAsyncResult r)
        {
            HandleException(r as Task<bool>);
        }

        public IAsyncResult BeginGetPaginatorClientSettingsDataItems(IDsParam netgroupIDs, AsyncCallback c, object s)
        {
            var t = Task.Run(() => _adminService.GetPaginatorClientSettingsDataItems(netgroupIDs), (CancellationToken)s);
            if (c != null)
                t.ContinueWith(t1 => c(t1));

            return t;
        }

        public List<PaginatorClientSettingsDataItem> EndGetPaginatorClientSettingsDataItems(IAsyncResult r)
        {
            return HandleException(r as Task<List<PaginatorClientSettingsDataItem>>);
        }

        /// <summary>
        /// All of machineNames goes to a single GetClientStatistics call, and
        /// EndGetClientStatistics returns that call's single list.
        /// </summary>
        public IAsyncResult BeginGetClientStatistics(IDsParam machineNames, AsyncCallback c, object s)
        {
            var t = Task.Run(() => _adminService.GetClientStatistics(machineNames), (CancellationToken)s);
            if (c != null)
                t.ContinueWith(t1 => c(t1));

            return t;
        }

        public List<ClientStatisticsItem> EndGetClientStatistics(IAsyncResult r)
        {
            return HandleException(r as Task<List<ClientStatisticsItem>>);
        }

        /// <summary>
        /// A completed task keeps its first result. A refreshed list of status items therefore
        /// needs a new Begin and End pair, not a second End on the old task.
        /// </summary>
        public IAsyncResult BeginGetClientStatusItems(IDsParam netgroupIDs, AsyncCallback c, object s)
        {
            var t = Task.Run(() => _adminService.GetClientStatusItems(netgroupIDs), (CancellationToken)s);
            if (c != null)
                t.ContinueWith(t1 => c(t1));

            return t;
        }

        public List<ClientStatusItem> EndGetClientStatusItems(IAsyncResult r)
        {
            return HandleException(r as Task<List<ClientStatusItem>>);
        }

        /// <summary>
        /// The callback is invoked the same way for success and failure. It must inspect the task,
        /// or call EndUninstallClients, to tell them apart.
        /// </summary>
        public IAsyncResult BeginUninstallClients(NetgroupIDSettingsContainer<UninstallClientParam> param, AsyncCallback c, object s)
        {
            var t = Task.Run(() =>
            {
                _adminService.UninstallClients(param);
                return true;
            }
            , (CancellationToken)s);
            if (c != null)
                t.ContinueWith(t1 => c(t1));

            return t;
        }

        public void EndUninstallClients(IAsyncResult r)
        {
            HandleException(r as Task<bool>);
        }

        /// <summary>
        /// Each call queues its own pool task, so two DeleteNodes requests issued back to back may
        /// run at the same time. Nothing here serializes them.
        /// </summary>
        public IAsyncResult BeginDeleteNodes(IDsParam netgroupIds, AsyncCallback c, object s)
        {
            var t = Task.Run(() =>
            {
                _adminService.DeleteNodes(netgroupIds);
                return true;
            }
            , (CancellationToken)s);
            if (c != null)
                t.ContinueWith(t1 => c(t1));

            return t;
        }

        public void EndDeleteNodes(IAsyncResult r)
        {
            HandleException(r as Task<bool>);
        }

        public IAsyncResult BeginGetIdsOfUsedRssAndTheContainingGroups(string serverName, AsyncCallback c, object s)
        {
            // Strings are immutable, so the captured serverName is exactly what Begin was given
            // when the service reads it.
            var t = Task.Run(() => _adminService.GetIdsOfUsedRssAndTheContainingGroups(serverName), (CancellationToken)s);
            if (c != null)
                t.ContinueWith(t1 => c(t1));

            return t;
        }

        public List<int> EndGetIdsOfUsedRssAndTheContainingGroups(IAsyncResult r)
        {
            return HandleException(r as Task<List<int>>);
        }

        public IAsyncResult BeginSetAutoUpdate(SetAutoUpdateParam param, AsyncCallback c, object s)
        {
            var t = Task.Run(() =>
            {
                _adminService.SetAutoUpdate(param);
                return true;
            }
                , (CancellationToken)s);
            if (c != null)
                t.ContinueWith(t1 => c(t1));

            return t;
        }

        public void EndSetAutoUpdate(IAsyncResult r)
        {
            HandleException(r as Task<bool>);
        }

        public IAsyncResult BeginSetUpdate(ItemPair<IDsParam, bool> machineNamesAndProgram, AsyncCallback c, object s)
        {
            var t = Task.Run(() =>
            {
                _adminService.SetUpdate(machineNamesAndProgram);
                return true;
            }
                , (CancellationToken)s);
            if (c != null)
                t.ContinueWith(t1 => c(t1));

            return t;
        }

        public void EndSetUpdate(IAsyncResult r)
        {
            HandleException(r as Task<bool>);
        }

        /// <summary>
        /// EnableGuard, EnableOutbreakShield and EnableOutlookPlugin each take an IDsParam and
        /// return nothing. Their End methods all accept any Task&lt;bool&gt;, so a task from one
        /// passes another's End without error.
        /// </summary>
        public IAsyncResult BeginEnableGuard(IDsParam netgroupIDs, AsyncCallback c, object s)
        {
            var t = Task.Run(() =>
            {
                _adminService.EnableGuard(netgroupIDs);
                return true;
            }
                , (CancellationToken)s);
            if (c != null)
                t.ContinueWith(t1 => c(t1));

            return t;
        }

        public void EndEnableGuard(IAsyncResult r)
        {
            HandleException(r as Task<bool>);
        }

        public IAsyncResult BeginSetRebootMode(ItemPair<IDsParam, RebootModeType> netgroupIDsAndMode, AsyncCallback c, object s)
        {
            var t = Task.Run(() =>
      {
          _adminService.SetRebootMode(netgroupIDsAndMode);
          return true;
      }
                , (CancellationToken)s);
            if (c != null)
                t.ContinueWith(t1 => c(t1));

            return t;
        }

        public void EndSetRebootMode(IAsyncResult r)
        {
            HandleException(r as Task<bool>);
        }

        public IAsyncResult BeginEnableOutbreakShield(IDsParam param, AsyncCallback c, object s)
        {
            var t = Task.Run(() =>
            {
                _adminService.EnableOutbreakShield(param);
                return true;
            }
                , (CancellationToken)s);
            if (c != null)
                t.ContinueWith(t1 => c(t1));

            return t;
        }

        public void EndEnableOutbreakShield(IAsyncResult r)
        {
            HandleException(r as Task<bool>);
        }

        public IAsyncResult BeginEnableOutlookPlugin(IDsParam param, AsyncCallback c, object s)
        {
            var t = Task.Run(() =>
            {
                _adminService.EnableOutlookPlugin(param);
                return true;
            }
            , (CancellationToken)s);
            if (c != null)
                t.ContinueWith(t1 => c(t1));

            return t;
        }

        public void EndEnableOutlookPlugin(IAsyncResult r)
        {
            HandleException(r as Task<bool>);
        }

        public IAsyncResult BeginGetClientView(NetgroupIDSettingsContainer<GetClientsOverViewParam> param, AsyncCallback c, object s)
        {
            var t = Task.Run(() => _adminService.GetClientView(param), (CancellationToken)s);
            if (c != null)
                t.ContinueWith(t1 => c(t1));

            return t;
        }

        public GetClientOverviewResult EndGetClientView(IAsyncResult r)
        {
            // If the token was cancelled before the task started, the task ends as cancelled
            // without calling GetClientView. The callback still fires, and any failure surfaces
            // only through this call.
            return HandleException(r as Task<GetClientOverviewResult>);
        }

        public IAsyncResult BeginGetIsUninstallPending(IDsParam machineName, AsyncCallback c, object s)
        {
            var t = Task.Run(() => _adminService.GetIsUninstallPending(machineName), (CancellationToken)s);
            if (c != null)
                t.ContinueWith(t1 => c(t1));

            return t;
        }

        /// <summary>
        /// Given the task from BeginEnableGuard, this returns the placeholder true, which would
        /// read as an uninstall being pending. Only pairing it with BeginGetIsUninstallPending
        /// makes the value meaningful.
        /// </summary>
        public bool EndGetIsUninstallPending(IAsyncResult r)
        {
            return HandleException(r as Task<bool>);
        }

        public IAsyncResult BeginGetEMailSettings(GetSettingsParam param, AsyncCallback c, object s)
        {
            // GetEMailSettings, GetMonitorSettings and GetClientSettings take the same
            // GetSettingsParam type but return different result types. One param object can go to
            // all three, but each End method must still get the task from its own Begin.
            var t = Task.Run(() => _adminService.GetEMailSettings(param), (CancellationToken)s);
            if (c != null)
                t.ContinueWith(t1 => c(t1));

            return t;
        }

        public GetEMailSettingsResult EndGetEMailSettings(IAsyncResult r)
        {
            return HandleException(r as Task<GetEMailSettingsResult>);
        }

        public IAsyncResult BeginGetMonitorSettings(GetSettingsParam param, AsyncCallback c, object s)
        {
            var t = Task.Run(() => _adminService.GetMonitorSettings(param), (CancellationToken)s);
            if (c != null)
                t.ContinueWith(t1 => c(t1));

            return t;
        }

        public GetMonitorSettingsResult EndGetMonitorSettings(IAsyncResult r)
        {
            return HandleException(r as Task<GetMonitorSettingsResult>);
        }

        public IAsyncResult BeginGetClientSettings(GetSettingsParam param, AsyncCallback c, object s)
        {
            var t = Task.Run(() => _adminService.GetClientSettings(param), (CancellationToken)s);
            if (c != null)
                t.ContinueWith(t1 => c(t1));

            return t;
        }

        public GetClientSettingsResult EndGetClientSettings(IAsyncResult r)
        {
            return HandleException(r as Task<GetClientSettingsResult>);
        }

        public IAsyncResult BeginGetRemoteScanServers(IEnumerable<string> serverNames, AsyncCallback c, object s)
        {
            // Begin does not copy serverNames. The lambda holds the same reference, so a lazy
            // sequence, or a later change to the list behind it, is seen only when the service
            // reads it on the pool thread.
            var t = Task.Run(() => _adminService.GetRemoteScanServers(serverNames), (CancellationToken)s);
            if (c != null)
                t.ContinueWith(t1 => c(t1));

            return t;
        }

        public List<RemoteScanServer> EndGetRemoteScanServers(IAsyncResult r)
        {
            return HandleException(r as Task<List<RemoteScanServer>>);
        }

        /// <summary>
        /// Begin returns before ApplyEMailSettings has started. Settings read straight after Begin,
        /// without waiting for the task, may still show the old values.
        /// </summary>
        public IAsyncResult BeginApplyEMailSettings(ApplySettingsByIDParam<EMailSettingsWithAuditing> param, AsyncCallback c, object s)
        {
            var t = Task.Run(() =>
             {
                 _adminService.ApplyEMailSettings(param);
                 return true;
             }
                , (CancellationToken)s);
            if (c != null)
                t.ContinueWith(t1 => c(t1));

            return t;
        }

        public void EndApplyEMailSettings(IAsyncResult r)
        {
            HandleException(r as Task<bool>);
        }

        public IAsyncResult BeginApplyMonitorSettings(ApplySettingsByIDParam<MonitorSettingsWithAuditing> param, AsyncCallback c, object s)
        {
            var t = Task.Run(() =>
            {
                _adminService.ApplyMonitorSettings(param);
                return true;
            }
                , (CancellationToken)s);
            if (c != null)
                t.ContinueWith(t1 => c(t1));

            return t;
        }

        public void EndApplyMonitorSettings(IAsyncResult r)
        {
            HandleException(r as Task<bool>);
        }

        public IAsyncResult BeginPutAuditingIntoServerLog(AuditingData auditingData, AsyncCallback c, object s)
        {
            // The audit write runs on a thread-pool thread like every other call here. Ordering
            // relative to other Begin calls is not guaranteed unless the caller waits for each
            // task before starting the next.
            var t = Task.Run(() =>
            {
                _adminService.PutAuditingIntoServerLog(auditingData);
                return true;
            }, (CancellationToken)s);

            if (c != null)
                t.ContinueWith(t1 => c(t1));

            return t;
        }

        /// <summary>
        /// A fault in PutAuditingIntoServerLog stays on the task until this call hands it to
        /// HandleException. Nothing else in these methods examines the task.
        /// </summary>
        public void EndPutAuditingIntoServerLog(IAsyncResult r)
        {
            HandleException(r as Task<bool>);
        }
    }
}
