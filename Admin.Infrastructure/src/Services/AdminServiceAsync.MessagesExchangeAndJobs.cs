/*
 * Exposes synchronous admin-service operations for device info, client messages, dashboard
 * connectivity, Exchange settings, mailboxes and jobs, install packages and jobs through the
 * Begin/End asynchronous pattern. Each Begin method starts a thread-pool task that calls the
 * matching method on _adminService. It attaches the caller's callback as a continuation and
 * returns the task itself as the IAsyncResult. The matching End method later receives that object,
 * casts it back to the task type and passes it to HandleException to obtain the outcome.
 * Operations with no result are wrapped to return true so they share a Task<bool> path, and every
 * Begin method unboxes its state argument as a CancellationToken.
 */
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Clientmessage;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Dashboard;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Exchange;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Install;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Job;
using System;
using System.Collections.Generic;

namespace Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services
{
    internal sealed partial class AdminServiceAsync : IAdminServiceAsync
    {
        #region DeviceInfos
        /// <summary>
        /// Template for every Begin method below: the query runs on the thread pool through
        /// _adminService.GetDeviceInfo, and the returned task is itself the IAsyncResult the caller
        /// keeps for EndGetDeviceInfo.
        /// </summary>
        public IAsyncResult BeginGetDeviceInfo(DeviceInfoQuery query, AsyncCallback c, object s)
        {
            // The state object is unboxed to CancellationToken, so callers must pass one. A null
            // state throws NullReferenceException and any other type throws InvalidCastException,
            // both on the calling thread before any task exists. If the token is already
            // cancelled, the task ends cancelled and GetDeviceInfo is never called. Cancelling it
            // after the work has started does not interrupt it, because the delegate never checks
            // the token.
            var t = System.Threading.Tasks.Task.Run(() => _adminService.GetDeviceInfo(query), (System.Threading.CancellationToken)s);
            // With no callback, no continuation is attached, and the caller learns of completion
            // only through the returned IAsyncResult or by calling EndGetDeviceInfo.
            if (c != null)
            {
                // ContinueWith with no options runs the callback once the task finishes in any
                // state, faulted and cancelled included. The callback therefore has to call
                // EndGetDeviceInfo to learn the outcome rather than assume success.
                t.ContinueWith((System.Threading.Tasks.Task<DeviceInfoResult> actionTask) =>
                {
                    // The callback receives the same task object that Begin returns, so either
                    // reference may be passed to the End method.
                    c(actionTask);
                });
            }
            // Returned as soon as the task is scheduled; Begin itself does not wait for
            // GetDeviceInfo.
            return t;
        }

        public DeviceInfoResult EndGetDeviceInfo(IAsyncResult r)
        {
            // The as-cast yields null for any IAsyncResult that is not a Task<DeviceInfoResult>,
            // such as one from BeginGetClientMessageItems; what happens then is decided by
            // HandleException.
            return HandleException<DeviceInfoResult>(r as System.Threading.Tasks.Task<DeviceInfoResult>);
        }
        #endregion

        #region ClientMessage
        /// <summary>
        /// The ItemPair carries the message and its IDs as one argument and is passed unchanged to
        /// AddClientMessage.
        /// </summary>
        public IAsyncResult BeginAddClientMessage(ItemPair<ClientMessageParam, IDsParam> param, AsyncCallback c, object s)
        {
            var t = System.Threading.Tasks.Task.Run(() =>
            {
                _adminService.AddClientMessage(param);
                // AddClientMessage returns nothing; the constant true only gives the task a result
                // type so it can be a Task<bool> and go through HandleException<bool>. The value
                // carries no meaning and EndAddClientMessage discards it.
                return true;
            }, (System.Threading.CancellationToken)s);
            if (c != null)
            {
                t.ContinueWith((System.Threading.Tasks.Task<bool> actionTask) =>
                {
                    c(actionTask);
                });
            }
            return t;
        }

        /// <summary>
        /// The task is passed to HandleException, so this waits for AddClientMessage and an
        /// exception from it surfaces here.
        /// </summary>
        public void EndAddClientMessage(IAsyncResult r)
        {
            HandleException<bool>(r as System.Threading.Tasks.Task<bool>);
        }

        /// <summary>
        /// Same pattern as BeginAddClientMessage: the deletion runs on the thread pool, and the
        /// true result of the Task&lt;bool&gt; means only that DeleteMessageItems returned without
        /// throwing.
        /// </summary>
        public IAsyncResult BeginDeleteMessageItems(IDsParam ids, AsyncCallback c, object s)
        {
            var t = System.Threading.Tasks.Task.Run(() =>
            {
                _adminService.DeleteMessageItems(ids);
                return true;
            }, (System.Threading.CancellationToken)s);
            if (c != null)
            {
                t.ContinueWith((System.Threading.Tasks.Task<bool> actionTask) =>
                {
                    c(actionTask);
                });
            }
            return t;
        }

        /// <summary>
        /// Like the other void End methods in this class, this passes the task to
        /// HandleException, so a failure surfaces here.
        /// </summary>
        public void EndDeleteMessageItems(IAsyncResult r)
        {
            HandleException<bool>(r as System.Threading.Tasks.Task<bool>);
        }

        /// <summary>
        /// Unlike the two methods above, the task's result is the service's own return value, which
        /// EndGetClientMessageItems hands back.
        /// </summary>
        public IAsyncResult BeginGetClientMessageItems(GetClientMessagesParam param, AsyncCallback c, object s)
        {
            var t = System.Threading.Tasks.Task.Run(() => _adminService.GetClientMessageItems(param), (System.Threading.CancellationToken)s);
            if (c != null)
            {
                t.ContinueWith((System.Threading.Tasks.Task<GetClientMessagesResult> actionTask) =>
                {
                    c(actionTask);
                });
            }
            return t;
        }

        public GetClientMessagesResult EndGetClientMessageItems(IAsyncResult r)
        {
            return HandleException<GetClientMessagesResult>(r as System.Threading.Tasks.Task<GetClientMessagesResult>);
        }
        #endregion

        #region Dashboard
        /// <summary>
        /// The list is captured by reference in the lambda, not copied, so any change made to it
        /// before the task runs is what CheckConnectivity sees.
        /// </summary>
        public IAsyncResult BeginCheckConnectivity(List<string> serverNames, AsyncCallback c, object s)
        {
            var t = System.Threading.Tasks.Task.Run(() => _adminService.CheckConnectivity(serverNames), (System.Threading.CancellationToken)s);
            if (c != null)
            {
                t.ContinueWith((System.Threading.Tasks.Task<IEnumerable<ServerEndpointConnectivity>> actionTask) =>
                {
                    c(actionTask);
                });
            }
            return t;
        }

        public IEnumerable<ServerEndpointConnectivity> EndCheckConnectivity(IAsyncResult r)
        {
            return HandleException<IEnumerable<ServerEndpointConnectivity>>(r as System.Threading.Tasks.Task<IEnumerable<ServerEndpointConnectivity>>);
        }
        #endregion

        #region Exchange

        #region AntiSpam
        /// <summary>
        /// The result is bool?, so the task is a Task&lt;bool?&gt; and a null from
        /// IsAntiSpamEnabled passes straight through EndIsAntiSpamEnabled; callers must handle
        /// three outcomes, not two.
        /// </summary>
        public IAsyncResult BeginIsAntiSpamEnabled(IDsParam param, AsyncCallback c, object s)
        {
            var t = System.Threading.Tasks.Task.Run(() => _adminService.IsAntiSpamEnabled(param), (System.Threading.CancellationToken)s);
            if (c != null)
            {
                t.ContinueWith((System.Threading.Tasks.Task<bool?> actionTask) =>
                {
                    c(actionTask);
                });
            }
            return t;
        }

        public bool? EndIsAntiSpamEnabled(IAsyncResult r)
        {
            // The cast must target Task<bool?>; a Task<bool> from BeginIsExchangeScanJobEnabled
            // does not match and becomes null.
            return HandleException<bool?>(r as System.Threading.Tasks.Task<bool?>);
        }
        #endregion

        #region Mobile Settings
        /// <summary>
        /// A single IDParam goes in and one settings object comes out, forwarded unchanged from
        /// GetMobileExchangeSettings.
        /// </summary>
        public IAsyncResult BeginGetMobileExchangeSettings(IDParam netgroupId, AsyncCallback c, object s)
        {
            var t = System.Threading.Tasks.Task.Run(() => _adminService.GetMobileExchangeSettings(netgroupId), (System.Threading.CancellationToken)s);
            if (c != null)
            {
                t.ContinueWith((System.Threading.Tasks.Task<GetExchangeMobileSettingsResult> actionTask) =>
                {
                    c(actionTask);
                });
            }
            return t;
        }

        public GetExchangeMobileSettingsResult EndGetMobileExchangeSettings(IAsyncResult r)
        {
            return HandleException<GetExchangeMobileSettingsResult>(r as System.Threading.Tasks.Task<GetExchangeMobileSettingsResult>);
        }
        #endregion

        #region Settings
        /// <summary>
        /// Several netgroup IDs go in but the result is one plain bool, so the caller gets whatever
        /// single answer IsExchangeScanJobEnabled gives for the whole set.
        /// </summary>
        public IAsyncResult BeginIsExchangeScanJobEnabled(IDsParam netgroupIDs, AsyncCallback c, object s)
        {
            var t = System.Threading.Tasks.Task.Run(() => _adminService.IsExchangeScanJobEnabled(netgroupIDs), (System.Threading.CancellationToken)s);
            if (c != null)
            {
                t.ContinueWith((System.Threading.Tasks.Task<bool> actionTask) =>
                {
                    c(actionTask);
                });
            }
            return t;
        }

        public bool EndIsExchangeScanJobEnabled(IAsyncResult r)
        {
            return HandleException<bool>(r as System.Threading.Tasks.Task<bool>);
        }

        /// <summary>
        /// The parameter is named netgroupIDs but is a GetSettingsParam, forwarded unchanged to
        /// GetExchangeSettings.
        /// </summary>
        public IAsyncResult BeginGetExchangeSettings(GetSettingsParam netgroupIDs, AsyncCallback c, object s)
        {
            var t = System.Threading.Tasks.Task.Run(() => _adminService.GetExchangeSettings(netgroupIDs), (System.Threading.CancellationToken)s);
            if (c != null)
            {
                t.ContinueWith((System.Threading.Tasks.Task<GetExchangeSettingsResult> actionTask) =>
                {
                    c(actionTask);
                });
            }
            return t;
        }

        public GetExchangeSettingsResult EndGetExchangeSettings(IAsyncResult r)
        {
            return HandleException<GetExchangeSettingsResult>(r as System.Threading.Tasks.Task<GetExchangeSettingsResult>);
        }

        /// <summary>
        /// The IDs and the settings travel as one ItemPair to ApplyExchangeSettings; the true
        /// result only marks that the call returned.
        /// </summary>
        public IAsyncResult BeginApplyExchangeSettings(ItemPair<IDsParam, ExchangeSettings> machineNamesAndItem, AsyncCallback c, object s)
        {
            var t = System.Threading.Tasks.Task.Run(() =>
            {
                _adminService.ApplyExchangeSettings(machineNamesAndItem);
                return true;
            }, (System.Threading.CancellationToken)s);
            if (c != null)
            {
                t.ContinueWith((System.Threading.Tasks.Task<bool> actionTask) =>
                {
                    c(actionTask);
                });
            }
            return t;
        }

        public void EndApplyExchangeSettings(IAsyncResult r)
        {
            // Nothing is returned, so any report of a failed apply has to come through
            // HandleException.
            HandleException<bool>(r as System.Threading.Tasks.Task<bool>);
        }
        #endregion

        #region Mailboxes
        public IAsyncResult BeginGetExchangeMailboxes(IDsParam netgroupIds, AsyncCallback c, object s)
        {
            var t = System.Threading.Tasks.Task.Run(() => _adminService.GetExchangeMailboxes(netgroupIds), (System.Threading.CancellationToken)s);
            if (c != null)
            {
                // The result type is List, not IEnumerable, and it is named in the continuation,
                // in the End cast and in the End return type. Changing the service's return type
                // means changing all three, or the cast yields null.
                t.ContinueWith((System.Threading.Tasks.Task<List<GetExchangeMailboxResult>> actionTask) =>
                {
                    c(actionTask);
                });
            }
            return t;
        }

        public List<GetExchangeMailboxResult> EndGetExchangeMailboxes(IAsyncResult r)
        {
            return HandleException<List<GetExchangeMailboxResult>>(r as System.Threading.Tasks.Task<List<GetExchangeMailboxResult>>);
        }
        #endregion

        #region Job
        /// <summary>
        /// Same shape as BeginGetMobileExchangeSettings: one IDParam in, one
        /// InitExchangeScanJobData out from GetInitExchangeScanJobData.
        /// </summary>
        public IAsyncResult BeginGetInitExchangeScanJobData(IDParam netgroupId, AsyncCallback c, object s)
        {
            var t = System.Threading.Tasks.Task.Run(() => _adminService.GetInitExchangeScanJobData(netgroupId), (System.Threading.CancellationToken)s);
            if (c != null)
            {
                t.ContinueWith((System.Threading.Tasks.Task<InitExchangeScanJobData> actionTask) =>
                {
                    c(actionTask);
                });
            }
            return t;
        }

        public InitExchangeScanJobData EndGetInitExchangeScanJobData(IAsyncResult r)
        {
            return HandleException<InitExchangeScanJobData>(r as System.Threading.Tasks.Task<InitExchangeScanJobData>);
        }
        #endregion

        #region AntiSpam
        /// <summary>
        /// The result pairs a bool? with the settings. EndGetExchangeAntiSpamSettings returns the
        /// pair whole, and nothing here reads either part.
        /// </summary>
        public IAsyncResult BeginGetExchangeAntiSpamSettings(GetSettingsParam param, AsyncCallback c, object s)
        {
            var t = System.Threading.Tasks.Task.Run(() => _adminService.GetExchangeAntiSpamSettings(param), (System.Threading.CancellationToken)s);
            if (c != null)
            {
                t.ContinueWith((System.Threading.Tasks.Task<ItemPair<bool?, GetExchangeAntiSpamSettingsResult>> actionTask) =>
                {
                    c(actionTask);
                });
            }
            return t;
        }

        public ItemPair<bool?, GetExchangeAntiSpamSettingsResult> EndGetExchangeAntiSpamSettings(IAsyncResult r)
        {
            return HandleException<ItemPair<bool?, GetExchangeAntiSpamSettingsResult>>(r as System.Threading.Tasks.Task<ItemPair<bool?, GetExchangeAntiSpamSettingsResult>>);
        }

        /// <summary>
        /// The generic ApplySettingsByIDParam carries the target and the AntiSpamSettings together;
        /// as with the other void operations, the true result is only a completion marker.
        /// </summary>
        public IAsyncResult BeginApplyExchangeAntiSpamSettings(ApplySettingsByIDParam<AntiSpamSettings> p, AsyncCallback c, object s)
        {
            var t = System.Threading.Tasks.Task.Run(() =>
            {
                _adminService.ApplyExchangeAntiSpamSettings(p);
                return true;
            }, (System.Threading.CancellationToken)s);
            if (c != null)
            {
                t.ContinueWith((System.Threading.Tasks.Task<bool> actionTask) =>
                {
                    c(actionTask);
                });
            }
            return t;
        }

        public void EndApplyExchangeAntiSpamSettings(IAsyncResult r)
        {
            HandleException<bool>(r as System.Threading.Tasks.Task<bool>);
        }
        #endregion
        #endregion

        #region Install
        /// <summary>
        /// CreateLiMaInstallScript and CreateMacInstallPackage both take a
        /// CreateLiMaInstallScriptParam and both yield a CreateInstallPackageResult, so their tasks
        /// have the same type.
        /// </summary>
        public IAsyncResult BeginCreateLiMaInstallScript(CreateLiMaInstallScriptParam param, AsyncCallback c, object s)
        {
            var t = System.Threading.Tasks.Task.Run(() => _adminService.CreateLiMaInstallScript(param), (System.Threading.CancellationToken)s);
            if (c != null)
            {
                t.ContinueWith((System.Threading.Tasks.Task<CreateInstallPackageResult> actionTask) =>
                {
                    c(actionTask);
                });
            }
            return t;
        }

        public CreateInstallPackageResult EndCreateLiMaInstallScript(IAsyncResult r)
        {
            return HandleException<CreateInstallPackageResult>(r as System.Threading.Tasks.Task<CreateInstallPackageResult>);
        }

        public IAsyncResult BeginCreateMacInstallPackage(CreateLiMaInstallScriptParam param, AsyncCallback c, object s)
        {
            var t = System.Threading.Tasks.Task.Run(() => _adminService.CreateMacInstallPackage(param), (System.Threading.CancellationToken)s);
            if (c != null)
            {
                t.ContinueWith((System.Threading.Tasks.Task<CreateInstallPackageResult> actionTask) =>
                {
                    c(actionTask);
                });
            }
            return t;
        }

        /// <summary>
        /// The cast checks only the task type, so this also accepts a task from
        /// BeginCreateLiMaInstallScript or BeginCreateWindowsInstallPackage and returns that task's
        /// result.
        /// </summary>
        public CreateInstallPackageResult EndCreateMacInstallPackage(IAsyncResult r)
        {
            return HandleException<CreateInstallPackageResult>(r as System.Threading.Tasks.Task<CreateInstallPackageResult>);
        }

        /// <summary>
        /// Differs from the two methods above only in its parameter type and in calling
        /// CreateWindowsInstallPackage; the result type is shared with them.
        /// </summary>
        public IAsyncResult BeginCreateWindowsInstallPackage(CreateWindowsInstallPackageParam param, AsyncCallback c, object s)
        {
            var t = System.Threading.Tasks.Task.Run(() => _adminService.CreateWindowsInstallPackage(param), (System.Threading.CancellationToken)s);
            if (c != null)
            {
                t.ContinueWith((System.Threading.Tasks.Task<CreateInstallPackageResult> actionTask) =>
                {
                    c(actionTask);
                });
            }
            return t;
        }

        public CreateInstallPackageResult EndCreateWindowsInstallPackage(IAsyncResult r)
        {
            return HandleException<CreateInstallPackageResult>(r as System.Threading.Tasks.Task<CreateInstallPackageResult>);
        }
        #endregion

        #region Jobs
        /// <summary>
        /// The parameter is named id but is an EnableJobParam, forwarded unchanged; the true result
        /// only marks that EnableScanJobs returned.
        /// </summary>
        public IAsyncResult BeginEnableScanJobs(EnableJobParam id, AsyncCallback c, object s)
        {
            var t = System.Threading.Tasks.Task.Run(() =>
            {
                _adminService.EnableScanJobs(id);
                return true;
            }, (System.Threading.CancellationToken)s);
            if (c != null)
            {
                t.ContinueWith((System.Threading.Tasks.Task<bool> actionTask) =>
                {
                    c(actionTask);
                });
            }
            return t;
        }

        /// <summary>
        /// The task is passed to HandleException, so a failure of EnableScanJobs surfaces here.
        /// </summary>
        public void EndEnableScanJobs(IAsyncResult r)
        {
            HandleException<bool>(r as System.Threading.Tasks.Task<bool>);
        }

        /// <summary>
        /// LoadJobs is the only call in this region whose task carries the service's own result;
        /// the other Jobs calls report completion only.
        /// </summary>
        public IAsyncResult BeginLoadJobs(LoadJobsParam param, AsyncCallback c, object s)
        {
            var t = System.Threading.Tasks.Task.Run(() => _adminService.LoadJobs(param), (System.Threading.CancellationToken)s);
            if (c != null)
            {
                t.ContinueWith((System.Threading.Tasks.Task<LoadJobsResult> actionTask) =>
                {
                    c(actionTask);
                });
            }
            return t;
        }

        public LoadJobsResult EndLoadJobs(IAsyncResult r)
        {
            return HandleException<LoadJobsResult>(r as System.Threading.Tasks.Task<LoadJobsResult>);
        }

        /// <summary>
        /// DeleteJobs and AbortJobs take the same JobIDsParam and both produce a Task&lt;bool&gt;,
        /// so the End methods cannot tell their tasks apart.
        /// </summary>
        public IAsyncResult BeginDeleteJobs(JobIDsParam param, AsyncCallback c, object s)
        {
            var t = System.Threading.Tasks.Task.Run(() =>
            {
                _adminService.DeleteJobs(param);
                return true;
            }, (System.Threading.CancellationToken)s);
            if (c != null)
            {
                t.ContinueWith((System.Threading.Tasks.Task<bool> actionTask) =>
                {
                    c(actionTask);
                });
            }
            return t;
        }

        public void EndDeleteJobs(IAsyncResult r)
        {
            HandleException<bool>(r as System.Threading.Tasks.Task<bool>);
        }

        /// <summary>
        /// Cancelling the state token after the task has started does not stop AbortJobs, since
        /// Task.Run checks the token only before the delegate begins.
        /// </summary>
        public IAsyncResult BeginAbortJobs(JobIDsParam param, AsyncCallback c, object s)
        {
            var t = System.Threading.Tasks.Task.Run(() =>
            {
                _adminService.AbortJobs(param);
                return true;
            }, (System.Threading.CancellationToken)s);
            if (c != null)
            {
                t.ContinueWith((System.Threading.Tasks.Task<bool> actionTask) =>
                {
                    c(actionTask);
                });
            }
            return t;
        }

        public void EndAbortJobs(IAsyncResult r)
        {
            HandleException<bool>(r as System.Threading.Tasks.Task<bool>);
        }

        /// <summary>
        /// RestartJobsParam is forwarded unchanged to RestartJobs, and this method returns before
        /// any restart work is done.
        /// </summary>
        public IAsyncResult BeginRestartJobs(RestartJobsParam param, AsyncCallback c, object s)
        {
            var t = System.Threading.Tasks.Task.Run(() =>
            {
                _adminService.RestartJobs(param);
                return true;
            }, (System.Threading.CancellationToken)s);
            if (c != null)
            {
                t.ContinueWith((System.Threading.Tasks.Task<bool> actionTask) =>
                {
                    c(actionTask);
                });
            }
            return t;
        }

        public void EndRestartJobs(IAsyncResult r)
        {
            HandleException<bool>(r as System.Threading.Tasks.Task<bool>);
        }

        /// <summary>
        /// Follows the void pattern: the true result says only that AddScanJobs returned, not how
        /// many jobs were added.
        /// </summary>
        public IAsyncResult BeginAddScanJobs(AddScanJobsParam param, AsyncCallback c, object s)
        {
            var t = System.Threading.Tasks.Task.Run(() =>
            {
                _adminService.AddScanJobs(param);
                return true;
            }, (System.Threading.CancellationToken)s);
            if (c != null)
            {
                t.ContinueWith((System.Threading.Tasks.Task<bool> actionTask) =>
                {
                    c(actionTask);
                });
            }
            return t;
        }

        public void EndAddScanJobs(IAsyncResult r)
        {
            HandleException<bool>(r as System.Threading.Tasks.Task<bool>);
        }

        /// <summary>
        /// Despite the name logIDs, the argument is the general IDsParam, forwarded unchanged to
        /// DeleteScanJobLogs.
        /// </summary>
        public IAsyncResult BeginDeleteScanJobLogs(IDsParam logIDs, AsyncCallback c, object s)
        {
            var t = System.Threading.Tasks.Task.Run(() =>
            {
                _adminService.DeleteScanJobLogs(logIDs);
                return true;
            }, (System.Threading.CancellationToken)s);
            if (c != null)
            {
                t.ContinueWith((System.Threading.Tasks.Task<bool> actionTask) =>
                {
                    c(actionTask);
                });
            }
            return t;
        }

        public void EndDeleteScanJobLogs(IAsyncResult r)
        {
            // As in every void End method, the bool that HandleException returns is discarded.
            HandleException<bool>(r as System.Threading.Tasks.Task<bool>);
        }
        #endregion
    }
}
