/*
 * Runs each blocking call on the shared _adminService on a thread-pool task and exposes it as a
 * Begin/End pair in the IAsyncResult pattern. It covers clean-up settings, install packages, the
 * notification bar, process actions, telemetry, the action guid check, admin configuration and
 * software and hardware inventory. Every Begin method unboxes a CancellationToken from its state
 * argument, starts the task, chains the optional callback and returns the task as the
 * IAsyncResult. Every End method casts that IAsyncResult back to its typed task and passes it to
 * HandleException, returning the result where the call has one. Service calls with no result are
 * wrapped into Task<bool>, so the only order the code relies on is Begin first, then End on the
 * task that this Begin returned.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Client;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Install;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Server;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Admin;

namespace Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services {
    internal sealed partial class AdminServiceAsync : IAdminServiceAsync {
        /// <summary>
        /// Begin/End pair in the IAsyncResult pattern: the returned task is the IAsyncResult. The
        /// state object must be a boxed CancellationToken, and any other state, null included,
        /// throws at the cast before any task exists. The token only stops the call if it is
        /// cancelled before the task starts.
        /// </summary>
        public IAsyncResult BeginGetCleanUpSettings(List<string> serverNames, AsyncCallback c, object s) {
            var task = Task.Run(() => _adminService.GetCleanUpSettings(serverNames), (CancellationToken)s);
            if (c != null) {
                // The continuation runs however the task ends, so the callback also fires on fault
                // or cancellation. It receives the task itself, which the matching End method
                // casts back.
                task.ContinueWith(delegate (Task<ServerSettingsCleanUpItem> t) { c(t); });
            }
            return task;
        }

        /// <summary>
        /// The 'as' cast gives null when r is not a Task of this result type, such as a result from
        /// a different Begin method.
        /// </summary>
        public ServerSettingsCleanUpItem EndGetCleanUpSettings(IAsyncResult r) {
            return HandleException(r as Task<ServerSettingsCleanUpItem>);
        }

        /// <summary>
        /// As with every Begin here, param is captured by the lambda and not copied. Any change the
        /// caller makes to it before the pool thread runs ApplyCleanUpSettings is what the service
        /// sees.
        /// </summary>
        public IAsyncResult BeginApplyCleanUpSettings(ServerSettingsContainer<ServerSettingsCleanUpItem> param, AsyncCallback c, object s) {
            // The void server call is wrapped to return true so it fits the Task<bool> shape used
            // by the other calls. The value means nothing.
            var task = Task.Run(delegate {
                _adminService.ApplyCleanUpSettings(param);
                return true;
            }, (CancellationToken)s);
            if (c != null) {
                task.ContinueWith(delegate (Task<bool> t) { c(t); });
            }
            return task;
        }

        /// <summary>
        /// The cast accepts any Task&lt;bool&gt;, so a task from BeginSetProcessAction,
        /// BeginSetTelemetry or BeginIsActionGuidSet passes it just as well as one from
        /// BeginApplyCleanUpSettings.
        /// </summary>
        public void EndApplyCleanUpSettings(IAsyncResult r) {
            HandleException(r as Task<bool>);
        }

        /// <summary>
        /// This follows the same shape as BeginGetCleanUpSettings. The task's result type,
        /// List&lt;InstallPackage&gt;, is also the type EndGetInstallPackages casts back to, so the
        /// two must change together.
        /// </summary>
        public IAsyncResult BeginGetInstallPackages(GetInstallPackagesParam param, AsyncCallback c, object s) {
            var task = Task.Run(() => _adminService.GetInstallPackages(param), (CancellationToken)s);
            if (c != null) {
                task.ContinueWith(delegate (Task<List<InstallPackage>> t) { c(t); });
            }
            return task;
        }

        public List<InstallPackage> EndGetInstallPackages(IAsyncResult r) {
            return HandleException(r as Task<List<InstallPackage>>);
        }

        public IAsyncResult BeginGetNotificationBarData(GetNotificationBarDataParam param, AsyncCallback c, object s) {
            // Each call queues its own pool task. Two overlapping BeginGetNotificationBarData
            // calls run independently and may finish in either order, and each callback gets its
            // own task.
            var task = Task.Run(() => _adminService.GetNotificationBarData(param), (CancellationToken)s);
            if (c != null) {
                task.ContinueWith(delegate (Task<NotificationBarData> t) { c(t); });
            }
            return task;
        }

        public NotificationBarData EndGetNotificationBarData(IAsyncResult r) {
            return HandleException(r as Task<NotificationBarData>);
        }

        /// <summary>
        /// SetProcessAction returns nothing, so the bool here is the same placeholder true as in
        /// BeginApplyCleanUpSettings.
        /// </summary>
        public IAsyncResult BeginSetProcessAction(SetProcessActionParam param, AsyncCallback c, object s) {
            var task = Task.Run(delegate {
                _adminService.SetProcessAction(param);
                return true;
            }, (CancellationToken)s);
            if (c != null) {
                task.ContinueWith(delegate (Task<bool> t) { c(t); });
            }
            return task;
        }

        public void EndSetProcessAction(IAsyncResult r) {
            HandleException(r as Task<bool>);
        }

        public IAsyncResult BeginSetTelemetry(SetTelemetryParam param, AsyncCallback c, object s) {
            var task = Task.Run(delegate {
                _adminService.SetTelemetry(param);
                return true;
            }, (CancellationToken)s);
            if (c != null) {
                task.ContinueWith(delegate (Task<bool> t) { c(t); });
            }
            return task;
        }

        public void EndSetTelemetry(IAsyncResult r) {
            HandleException(r as Task<bool>);
        }

        public IAsyncResult BeginIsActionGuidSet(IsActionGuidSetParam param, AsyncCallback c, object s) {
            // Here the bool is the server's real answer, not the placeholder true of the wrapped
            // void calls.
            var task = Task.Run(() => _adminService.IsActionGuidSet(param), (CancellationToken)s);
            if (c != null) {
                task.ContinueWith(delegate (Task<bool> t) { c(t); });
            }
            return task;
        }

        /// <summary>
        /// The void wrappers also yield Task&lt;bool&gt;, so passing this method the task from
        /// BeginSetTelemetry returns the placeholder true instead of an IsActionGuidSet answer.
        /// Only the caller keeps the pairing right.
        /// </summary>
        public bool EndIsActionGuidSet(IAsyncResult r) {
            return HandleException(r as Task<bool>);
        }

        public IAsyncResult BeginGetAdminConfig(string serverName, AsyncCallback c, object s) {
            // serverName is forwarded as given. This method does not check for null or empty, and
            // either reaches GetAdminConfig unchanged.
            var task = Task.Run(() => _adminService.GetAdminConfig(serverName), (CancellationToken)s);
            if (c != null) {
                task.ContinueWith(delegate (Task<AdminConfigDto> t) { c(t); });
            }
            return task;
        }

        public AdminConfigDto EndGetAdminConfig(IAsyncResult r) {
            return HandleException(r as Task<AdminConfigDto>);
        }

        public IAsyncResult BeginSetAdminConfig(SetAdminConfigParam adminConfig, AsyncCallback c, object s) {
            // The task completes with true only after SetAdminConfig returns without throwing. If
            // SetAdminConfig throws, the task ends faulted, so a true result means the write call
            // finished.
            var task = Task.Run(delegate {
                _adminService.SetAdminConfig(adminConfig);
                return true;
            }, (CancellationToken)s);
            if (c != null) {
                task.ContinueWith(delegate (Task<bool> t) { c(t); });
            }
            return task;
        }

        public void EndSetAdminConfig(IAsyncResult r) {
            HandleException(r as Task<bool>);
        }

        public IAsyncResult BeginGetSoftwareInventory(GetSoftwareInventoryParam param, AsyncCallback c, object s) {
            // The paged result type must match the cast in EndGetSoftwareInventory. A mismatch
            // does not fail to compile; the as-cast just produces null.
            var task = Task.Run(() => _adminService.GetSoftwareInventory(param), (CancellationToken)s);
            if (c != null) {
                task.ContinueWith(delegate (Task<PagedDataResult<SoftwareInventoryItem>> t) { c(t); });
            }
            return task;
        }

        public PagedDataResult<SoftwareInventoryItem> EndGetSoftwareInventory(IAsyncResult r) {
            return HandleException(r as Task<PagedDataResult<SoftwareInventoryItem>>);
        }

        public IAsyncResult BeginGetSoftwareInventoryUpdates(IDParam softwareInventoryId, AsyncCallback c, object s) {
            var task = Task.Run(() => _adminService.GetSoftwareInventoryUpdates(softwareInventoryId), (CancellationToken)s);
            if (c != null) {
                task.ContinueWith(delegate (Task<GetSoftwareInventoryUpdatesResult> t) { c(t); });
            }
            return task;
        }

        public GetSoftwareInventoryUpdatesResult EndGetSoftwareInventoryUpdates(IAsyncResult r) {
            return HandleException(r as Task<GetSoftwareInventoryUpdatesResult>);
        }

        /// <summary>
        /// The hardware and software inventory calls return PagedDataResult with different item
        /// types. A task from one therefore fails the cast in the other's End method.
        /// </summary>
        public IAsyncResult BeginGetHardwareInventory(NetgroupIDSettingsContainer<GetHardwareInventoryParam> param, AsyncCallback c, object s) {
            var task = Task.Run(() => _adminService.GetHardwareInventory(param), (CancellationToken)s);
            if (c != null) {
                task.ContinueWith(delegate (Task<PagedDataResult<HardwareInventoryItem>> t) { c(t); });
            }
            return task;
        }

        public PagedDataResult<HardwareInventoryItem> EndGetHardwareInventory(IAsyncResult r) {
            return HandleException(r as Task<PagedDataResult<HardwareInventoryItem>>);
        }
    }
}
