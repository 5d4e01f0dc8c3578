/*
 * Exposes the admin service's operations on scan-job logs, report actions, Postfix and Squid
 * settings, account logins and servers through the Begin/End asynchronous pattern. Each Begin
 * method runs the matching synchronous _adminService call on a thread pool thread with Task.Run,
 * using the state argument as the cancellation token. It attaches the caller's callback when one
 * is given and returns the task as the IAsyncResult. The paired End method casts that IAsyncResult
 * back to the same task type and passes it to HandleException to get the outcome. Service calls
 * with no return value are wrapped to yield true, so they share the Task<bool> shape and its End
 * handling.
 */
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Linux;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Netgroups;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.ServerSettings;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
namespace Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services
{
    internal sealed partial class AdminServiceAsync : IAdminServiceAsync
    {
        #region GetScanJobLogs
        /// <summary>
        /// s must be a boxed CancellationToken because the next line unboxes it; a null state
        /// throws NullReferenceException and any other object throws InvalidCastException, in both
        /// cases before any work is queued.
        /// </summary>
        public IAsyncResult BeginGetScanJobLogs(IDParam jobID, AsyncCallback c, object s)
        {
            // The token only affects scheduling. If it is already canceled when Task.Run queues
            // the delegate, the task ends Canceled and GetScanJobLogs is never called. Once the
            // service call is running, nothing here checks the token again.
            Task<List<ScanJobLogItem>> result = Task.Run(() => _adminService.GetScanJobLogs(jobID), (System.Threading.CancellationToken)s);
            if (c != null)
            {
                // No continuation options are given, so the callback runs once the task finishes
                // in any state, faulted or canceled included. It receives the task itself as its
                // IAsyncResult, which it can pass to EndGetScanJobLogs.
                result.ContinueWith(t => c(t));
            }
            return result;
        }

        public List<ScanJobLogItem> EndGetScanJobLogs(IAsyncResult r)
        {
            // The as cast expects the exact Task<List<ScanJobLogItem>> that BeginGetScanJobLogs
            // returned; any other IAsyncResult turns into null before it reaches HandleException.
            return HandleException(r as Task<List<ScanJobLogItem>>);
        }
        #endregion

        #region ReportActionDeleteFiles
        public IAsyncResult BeginReportActionDeleteFiles(IDsParam param, AsyncCallback c, object s)
        {
            // ReportActionDeleteFiles returns nothing, so the lambda returns true to fit
            // Task<bool>. The true carries no information, and the End method discards it, so only
            // normal completion or the service's exception comes out.
            Task<bool> result = Task.Run(() => { _adminService.ReportActionDeleteFiles(param); return true; }, (System.Threading.CancellationToken)s);
            if (c != null)
            {
                result.ContinueWith(t => c(t));
            }
            return result;
        }

        /// <summary>
        /// r must come from BeginReportActionDeleteFiles. The task is passed to HandleException, so
        /// the outcome of the call, including an exception from the service, is observed here.
        /// </summary>
        public void EndReportActionDeleteFiles(IAsyncResult r)
        {
            HandleException(r as Task<bool>);
        }
        #endregion

        #region ReportActionMoveToQuarantine
        public IAsyncResult BeginReportActionMoveToQuarantine(IDsParam param, AsyncCallback c, object s)
        {
            // Same wrapping as the delete action, with param forwarded unchanged to
            // ReportActionMoveToQuarantine; pass the returned task to
            // EndReportActionMoveToQuarantine.
            Task<bool> result = Task.Run(() => { _adminService.ReportActionMoveToQuarantine(param); return true; }, (System.Threading.CancellationToken)s);
            if (c != null)
            {
                result.ContinueWith(t => c(t));
            }
            return result;
        }

        public void EndReportActionMoveToQuarantine(IAsyncResult r)
        {
            // The bool held by the task is thrown away, and the method returns nothing. Call it to
            // observe the result of the quarantine move, including any exception.
            HandleException(r as Task<bool>);
        }
        #endregion

        #region ReportActionMoveFromQuarantine
        public IAsyncResult BeginReportActionMoveFromQuarantine(IDsParam param, AsyncCallback c, object s)
        {
            // param goes unchanged to ReportActionMoveFromQuarantine on the worker thread.
            // Completion reaches the caller only through c or EndReportActionMoveFromQuarantine.
            Task<bool> result = Task.Run(() => { _adminService.ReportActionMoveFromQuarantine(param); return true; }, (System.Threading.CancellationToken)s);
            if (c != null)
            {
                result.ContinueWith(t => c(t));
            }
            return result;
        }

        public void EndReportActionMoveFromQuarantine(IAsyncResult r)
        {
            HandleException(r as Task<bool>);
        }
        #endregion

        #region ReportActionCureVirus
        public IAsyncResult BeginReportActionCureVirus(IDsParam netgroupIDs, AsyncCallback c, object s)
        {
            // netgroupIDs is an IDsParam, passed as it stands to ReportActionCureVirus, like the
            // param of the other report actions.
            Task<bool> result = Task.Run(() => { _adminService.ReportActionCureVirus(netgroupIDs); return true; }, (System.Threading.CancellationToken)s);
            if (c != null)
            {
                result.ContinueWith(t => c(t));
            }
            return result;
        }

        public void EndReportActionCureVirus(IAsyncResult r)
        {
            HandleException(r as Task<bool>);
        }
        #endregion

        #region ReportActionCureVirusMoveFromQuarantine
        public IAsyncResult BeginReportActionCureVirusMoveFromQuarantine(IDsParam netgroupIDs, AsyncCallback c, object s)
        {
            // A single service call carries the combined cure and move-from-quarantine action. The
            // task only completes with true or faults, so
            // EndReportActionCureVirusMoveFromQuarantine can report no finer outcome than that.
            Task<bool> result = Task.Run(() => { _adminService.ReportActionCureVirusMoveFromQuarantine(netgroupIDs); return true; }, (System.Threading.CancellationToken)s);
            if (c != null)
            {
                result.ContinueWith(t => c(t));
            }
            return result;
        }

        public void EndReportActionCureVirusMoveFromQuarantine(IAsyncResult r)
        {
            HandleException(r as Task<bool>);
        }
        #endregion

        #region UpdateScanJobById
        public IAsyncResult BeginUpdateScanJobById(JobItem job, AsyncCallback c, object s)
        {
            // The JobItem is handed whole to UpdateScanJobById. The placeholder true again only
            // marks that the update returned without throwing.
            Task<bool> result = Task.Run(() => { _adminService.UpdateScanJobById(job); return true; }, (System.Threading.CancellationToken)s);
            if (c != null)
            {
                result.ContinueWith(t => c(t));
            }
            return result;
        }

        public void EndUpdateScanJobById(IAsyncResult r)
        {
            HandleException(r as Task<bool>);
        }
        #endregion

        #region GetPostfixAntiSpamSettings
        public IAsyncResult BeginGetPostfixAntiSpamSettings(GetSettingsParam netgroupIDs, AsyncCallback c, object s)
        {
            // netgroupIDs here is a GetSettingsParam forwarded unchanged. The task result is the
            // GetPostfixAntiSpamSettingsResult built by the service, which
            // EndGetPostfixAntiSpamSettings hands back.
            Task<GetPostfixAntiSpamSettingsResult> result = Task.Run(() => _adminService.GetPostfixAntiSpamSettings(netgroupIDs), (System.Threading.CancellationToken)s);
            if (c != null)
            {
                result.ContinueWith(t => c(t));
            }
            return result;
        }

        public GetPostfixAntiSpamSettingsResult EndGetPostfixAntiSpamSettings(IAsyncResult r)
        {
            // Pair this only with BeginGetPostfixAntiSpamSettings. A task from another Begin
            // method, such as a Task<bool>, fails the as cast and arrives at HandleException as
            // null.
            return HandleException(r as Task<GetPostfixAntiSpamSettingsResult>);
        }
        #endregion

        #region ApplyPostfixAntiSpamSettings
        public IAsyncResult BeginApplyPostfixAntiSpamSettings(ApplySettingsByIDParam<PostfixAntiSpamSettings> param, AsyncCallback c, object s)
        {
            // The settings in param reach ApplyPostfixAntiSpamSettings unchanged. The true result
            // exists only so EndApplyPostfixAntiSpamSettings can use the same Task<bool> handling
            // as the other void calls.
            Task<bool> result = Task.Run(() => { _adminService.ApplyPostfixAntiSpamSettings(param); return true; }, (System.Threading.CancellationToken)s);
            if (c != null)
            {
                result.ContinueWith(t => c(t));
            }
            return result;
        }

        public void EndApplyPostfixAntiSpamSettings(IAsyncResult r)
        {
            HandleException(r as Task<bool>);
        }
        #endregion

        #region GetPostfixCommonSettings
        public IAsyncResult BeginGetPostfixCommonSettings(GetSettingsParam netgroupIDs, AsyncCallback c, object s)
        {
            // Same read pattern as the anti-spam settings, but it calls GetPostfixCommonSettings
            // and yields a GetPostfixCommonSettingsResult.
            Task<GetPostfixCommonSettingsResult> result = Task.Run(() => _adminService.GetPostfixCommonSettings(netgroupIDs), (System.Threading.CancellationToken)s);
            if (c != null)
            {
                result.ContinueWith(t => c(t));
            }
            return result;
        }

        public GetPostfixCommonSettingsResult EndGetPostfixCommonSettings(IAsyncResult r)
        {
            return HandleException(r as Task<GetPostfixCommonSettingsResult>);
        }
        #endregion

        #region ApplyPostfixCommonSettings
        public IAsyncResult BeginApplyPostfixCommonSettings(ApplySettingsByIDParam<PostfixCommonSettings> param, AsyncCallback c, object s)
        {
            // Applies PostfixCommonSettings through the void-wrapper shape. A fault in the service
            // call shows up only when EndApplyPostfixCommonSettings is called.
            Task<bool> result = Task.Run(() => { _adminService.ApplyPostfixCommonSettings(param); return true; }, (System.Threading.CancellationToken)s);
            if (c != null)
            {
                result.ContinueWith(t => c(t));
            }
            return result;
        }

        public void EndApplyPostfixCommonSettings(IAsyncResult r)
        {
            HandleException(r as Task<bool>);
        }
        #endregion

        #region GetSquidSettings
        public IAsyncResult BeginGetSquidSettings(GetSettingsParam netgroupIDs, AsyncCallback c, object s)
        {
            // Reads Squid settings for the given GetSettingsParam. The End method must cast to
            // Task<GetSquidSettingsResult>, matching this task's type.
            Task<GetSquidSettingsResult> result = Task.Run(() => _adminService.GetSquidSettings(netgroupIDs), (System.Threading.CancellationToken)s);
            if (c != null)
            {
                result.ContinueWith(t => c(t));
            }
            return result;
        }

        public GetSquidSettingsResult EndGetSquidSettings(IAsyncResult r)
        {
            return HandleException(r as Task<GetSquidSettingsResult>);
        }
        #endregion

        #region ApplySquidSettings
        public IAsyncResult BeginApplySquidSettings(ApplySettingsByIDParam<SquidSettings> param, AsyncCallback c, object s)
        {
            // The Squid settings are applied with one service call, and its completion is reported
            // through a placeholder true.
            Task<bool> result = Task.Run(() => { _adminService.ApplySquidSettings(param); return true; }, (System.Threading.CancellationToken)s);
            if (c != null)
            {
                result.ContinueWith(t => c(t));
            }
            return result;
        }

        public void EndApplySquidSettings(IAsyncResult r)
        {
            HandleException(r as Task<bool>);
        }
        #endregion

        #region GetAccountLoginItems
        public IAsyncResult BeginGetAccountLoginItems(List<string> serverName, AsyncCallback c, object s)
        {
            // serverName is a list of names passed to GetAccountLoginItems as one argument. An
            // empty list is passed through as it is, and the service decides what it yields.
            Task<List<AccountLoginItem>> result = Task.Run(() => _adminService.GetAccountLoginItems(serverName), (System.Threading.CancellationToken)s);
            if (c != null)
            {
                result.ContinueWith(t => c(t));
            }
            return result;
        }

        public List<AccountLoginItem> EndGetAccountLoginItems(IAsyncResult r)
        {
            return HandleException(r as Task<List<AccountLoginItem>>);
        }
        #endregion

        #region AddAccountLogin
        public IAsyncResult BeginAddAccountLogin(List<AccountLoginItem> item, AsyncCallback c, object s)
        {
            // Unlike the void wrappers, the task carries the service's own List<long>, which
            // EndAddAccountLogin returns to the caller. The list of items is sent in a single
            // call.
            Task<List<long>> result = Task.Run(() => _adminService.AddAccountLogin(item), (System.Threading.CancellationToken)s);
            if (c != null)
            {
                result.ContinueWith(t => c(t));
            }
            return result;
        }

        public List<long> EndAddAccountLogin(IAsyncResult r)
        {
            return HandleException(r as Task<List<long>>);
        }
        #endregion

        #region UpdateAccountLoginById
        public IAsyncResult BeginUpdateAccountLoginById(AccountLoginItem item, AsyncCallback c, object s)
        {
            // Updates the login item by its identity through UpdateAccountLoginById. Password
            // changes go through the separate BeginUpdateAccountLoginPassword below.
            Task<bool> result = Task.Run(() => { _adminService.UpdateAccountLoginById(item); return true; }, (System.Threading.CancellationToken)s);
            if (c != null)
            {
                result.ContinueWith(t => c(t));
            }
            return result;
        }

        public void EndUpdateAccountLoginById(IAsyncResult r)
        {
            HandleException(r as Task<bool>);
        }
        #endregion

        #region UpdateAccountLoginPassword
        public IAsyncResult BeginUpdateAccountLoginPassword(AccountLoginItem item, AsyncCallback c, object s)
        {
            // Takes the same AccountLoginItem type as UpdateAccountLoginById but calls
            // UpdateAccountLoginPassword. Which wrapper is called decides which service operation
            // runs.
            Task<bool> result = Task.Run(() => { _adminService.UpdateAccountLoginPassword(item); return true; }, (System.Threading.CancellationToken)s);
            if (c != null)
            {
                result.ContinueWith(t => c(t));
            }
            return result;
        }

        public void EndUpdateAccountLoginPassword(IAsyncResult r)
        {
            HandleException(r as Task<bool>);
        }
        #endregion

        #region DeleteAccountLogin
        public IAsyncResult BeginDeleteAccountLogin(Dictionary<string, List<long>> item, AsyncCallback c, object s)
        {
            // The whole dictionary of name to id lists goes to DeleteAccountLogin in one call. It
            // is not split per key here, so a failure surfaces as one fault for the entire
            // request.
            Task<bool> result = Task.Run(() => { _adminService.DeleteAccountLogin(item); return true; }, (System.Threading.CancellationToken)s);
            if (c != null)
            {
                result.ContinueWith(t => c(t));
            }
            return result;
        }

        public void EndDeleteAccountLogin(IAsyncResult r)
        {
            HandleException(r as Task<bool>);
        }
        #endregion

        #region GetAssignedClients
        public IAsyncResult BeginGetAssignedClients(IDParam param, AsyncCallback c, object s)
        {
            // Returns the NetgroupMmsItem list the service builds for the given IDParam, typed to
            // match EndGetAssignedClients.
            Task<List<NetgroupMmsItem>> result = Task.Run(() => _adminService.GetAssignedClients(param), (System.Threading.CancellationToken)s);
            if (c != null)
            {
                result.ContinueWith(t => c(t));
            }
            return result;
        }

        public List<NetgroupMmsItem> EndGetAssignedClients(IAsyncResult r)
        {
            return HandleException(r as Task<List<NetgroupMmsItem>>);
        }
        #endregion

        #region GetClientServerMapping
        public IAsyncResult BeginGetClientServerMapping(string serverName, AsyncCallback c, object s)
        {
            // Takes a single server name string, unlike GetAccountLoginItems, which takes a list.
            // The result type is the same List<NetgroupMmsItem> as GetAssignedClients.
            Task<List<NetgroupMmsItem>> result = Task.Run(() => _adminService.GetClientServerMapping(serverName), (System.Threading.CancellationToken)s);
            if (c != null)
            {
                result.ContinueWith(t => c(t));
            }
            return result;
        }

        public List<NetgroupMmsItem> EndGetClientServerMapping(IAsyncResult r)
        {
            return HandleException(r as Task<List<NetgroupMmsItem>>);
        }
        #endregion

        #region GetServerOverviewData
        public IAsyncResult BeginGetServerOverviewData(IDsParam param, AsyncCallback c, object s)
        {
            // Fetches ServerItem rows for the ids in param. EndGetServerOverviewData must receive
            // this exact Task<List<ServerItem>>.
            Task<List<ServerItem>> result = Task.Run(() => _adminService.GetServerOverviewData(param), (System.Threading.CancellationToken)s);
            if (c != null)
            {
                result.ContinueWith(t => c(t));
            }
            return result;
        }

        public List<ServerItem> EndGetServerOverviewData(IAsyncResult r)
        {
            return HandleException(r as Task<List<ServerItem>>);
        }
        #endregion

        #region SyncSubnetServer
        public IAsyncResult BeginSyncSubnetServer(NamesParam names, AsyncCallback c, object s)
        {
            // names is forwarded unchanged to SyncSubnetServer. As with the other void calls, only
            // completion or an exception can be seen afterwards.
            Task<bool> result = Task.Run(() => { _adminService.SyncSubnetServer(names); return true; }, (System.Threading.CancellationToken)s);
            if (c != null)
            {
                result.ContinueWith(t => c(t));
            }
            return result;
        }

        public void EndSyncSubnetServer(IAsyncResult r)
        {
            HandleException(r as Task<bool>);
        }
        #endregion

        #region DeleteServer
        public IAsyncResult BeginDeleteServer(IDsParam id, AsyncCallback c, object s)
        {
            // Deletes the servers identified by id in one service call. Cancellation takes effect
            // only if the token is already canceled before the task starts.
            Task<bool> result = Task.Run(() => { _adminService.DeleteServer(id); return true; }, (System.Threading.CancellationToken)s);
            if (c != null)
            {
                result.ContinueWith(t => c(t));
            }
            return result;
        }

        public void EndDeleteServer(IAsyncResult r)
        {
            HandleException(r as Task<bool>);
        }
        #endregion

        #region AllowSubnetAutoUpdate
        public IAsyncResult BeginAllowSubnetAutoUpdate(IDsParam ids, AsyncCallback c, object s)
        {
            // Forwards ids to AllowSubnetAutoUpdate; the true result only marks that the call
            // returned.
            Task<bool> result = Task.Run(() => { _adminService.AllowSubnetAutoUpdate(ids); return true; }, (System.Threading.CancellationToken)s);
            if (c != null)
            {
                result.ContinueWith(t => c(t));
            }
            return result;
        }

        public void EndAllowSubnetAutoUpdate(IAsyncResult r)
        {
            HandleException(r as Task<bool>);
        }
        #endregion

        #region GetNodes
        public IAsyncResult BeginGetNodes(GetNodesParam parentId, AsyncCallback c, object s)
        {
            // parentId is a GetNodesParam passed as it stands. The ClientTreeItem list from
            // GetNodes becomes the task result.
            Task<List<ClientTreeItem>> result = Task.Run(() => _adminService.GetNodes(parentId), (System.Threading.CancellationToken)s);
            if (c != null)
            {
                result.ContinueWith(t => c(t));
            }
            return result;
        }

        public List<ClientTreeItem> EndGetNodes(IAsyncResult r)
        {
            return HandleException(r as Task<List<ClientTreeItem>>);
        }
        #endregion

        #region CanBeMovedToOtherTenant
        public IAsyncResult BeginCanBeMovedToOtherTenant(IDsParam param, AsyncCallback c, object s)
        {
            // Here the task's bool is the service's real answer, not a placeholder, so
            // EndCanBeMovedToOtherTenant returns it. A false result and a faulted task are
            // separate outcomes.
            Task<bool> result = Task.Run(() => _adminService.CanBeMovedToOtherTenant(param), (System.Threading.CancellationToken)s);
            if (c != null)
            {
                result.ContinueWith(t => c(t));
            }
            return result;
        }

        public bool EndCanBeMovedToOtherTenant(IAsyncResult r)
        {
            return HandleException(r as Task<bool>);
        }
        #endregion

        #region UpdateComment
        public IAsyncResult BeginUpdateComment(UpdateCommentParam param, AsyncCallback c, object s)
        {
            // UpdateCommentParam goes unchanged to UpdateComment, wrapped to complete with true
            // like the other void calls.
            Task<bool> result = Task.Run(() => { _adminService.UpdateComment(param); return true; }, (System.Threading.CancellationToken)s);
            if (c != null)
            {
                result.ContinueWith(t => c(t));
            }
            return result;
        }

        public void EndUpdateComment(IAsyncResult r)
        {
            // Returns nothing; calling it observes the outcome of the comment update, including
            // any exception raised by the service.
            HandleException(r as Task<bool>);
        }
        #endregion
    }
}
