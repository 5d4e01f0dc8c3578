/*
 * Wraps each blocking call of an admin service in a Begin/End pair: Begin queues the call on the
 * thread pool and returns the Task as the IAsyncResult, and End unwraps that task through
 * HandleException. The only shared state is the service instance, so calls started by separate
 * Begin methods can reach it at the same time from different pool threads. Each End must receive
 * the task from its own Begin, since the cast checks only the result type. Calls with no result
 * are made into Task<bool> so they fit the same pattern.
 */
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Settings;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services
{
    internal sealed partial class AdminServiceAsync : IAdminServiceAsync
    {
        /// <summary>
        /// Set once by the constructor and never replaced. Every queued delegate reads it, so
        /// whatever it does about concurrent calls governs the whole wrapper.
        /// </summary>
        private readonly IAdminService _adminService;

        /// <summary>
        /// No null check: a null service only appears when a queued delegate runs, and then End
        /// rethrows a NullReferenceException from HandleException.
        /// </summary>
        internal AdminServiceAsync(IAdminService adminService)
        {
            _adminService = adminService;
        }

        /// <summary>
        /// Unwraps the result of a task returned by one of the Begin methods. It blocks until the
        /// task completes, so calling it from the callback returns at once, while calling it
        /// earlier waits for the service call.
        /// </summary>
        private static T HandleException<T>(Task<T> task)
        {
            // Only AggregateException is caught. A null task, from a failed cast in an End method,
            // throws NullReferenceException straight out of task.Result.
            try
            {
                // Result wraps any failure, including cancellation, in an AggregateException.
                return task.Result;
            }
            catch (AggregateException ex)
            {
                // Rethrows the inner exception so callers catch the service's own exception type,
                // or TaskCanceledException when the token was cancelled before the call started.
                // Task.Run over a single delegate puts one inner exception here.
                throw ex.InnerException;
            }
        }

        /// <summary>
        /// Begin/End pair in the asynchronous programming model shape: the returned Task is the
        /// IAsyncResult handed to End. The state argument is not user state. It must be a boxed
        /// CancellationToken, and null or any other type throws when unboxed, before any work is
        /// queued.
        /// </summary>
        public IAsyncResult BeginDeleteAdServerDomainItem(IDsParam param, AsyncCallback c, object s)
        {
            // Returning true only makes the task a Task<bool>, so calls without a result have the
            // same shape as the others. The token only stops the task from starting; once the
            // service call runs, cancelling does not interrupt it.
            var task = Task.Run(() => { _adminService.DeleteAdServerDomainItem(param); return true; }, (CancellationToken)s);
            // The continuation runs whether the task succeeds, faults or is cancelled. It also
            // runs when the task has already finished before it is attached, so the callback still
            // fires. The callback receives the same task that is returned below.
            if (c != null) task.ContinueWith(t => c(t));
            return task;
        }
        /// <summary>
        /// Discards the bool and keeps only the rethrow. A service failure from
        /// DeleteAdServerDomainItem therefore surfaces here, not in Begin or in the callback.
        /// </summary>
        public void EndDeleteAdServerDomainItem(IAsyncResult r) => HandleException(r as Task<bool>);

        /// <summary>
        /// Same shape as the annotated pair above: the task's type comes from the return type of
        /// GetAdGroups, and EndGetAdGroups casts back to exactly that.
        /// </summary>
        public IAsyncResult BeginGetAdGroups(GetAdGroupsParam param, AsyncCallback c, object s)
        {
            var task = Task.Run(() => _adminService.GetAdGroups(param), (CancellationToken)s);
            if (c != null) task.ContinueWith(t => c(t));
            return task;
        }
        /// <summary>
        /// r must be the task from BeginGetAdGroups. Any other IAsyncResult makes the cast yield
        /// null, and reading its result then throws NullReferenceException instead of the service's
        /// exception.
        /// </summary>
        public GetAdGroupsResult EndGetAdGroups(IAsyncResult r) => HandleException(r as Task<GetAdGroupsResult>);

        /// <summary>
        /// The whole parameter object goes to the service in one call, so the work for all server
        /// domains runs inside a single pool task rather than one task per domain.
        /// </summary>
        public IAsyncResult BeginGetAdGroupsFromAllServerDomains(GetAllAdGroupsParam getAllAdGroupsParam, AsyncCallback c, object s)
        {
            var task = Task.Run(() => _adminService.GetAdGroupsFromAllServerDomains(getAllAdGroupsParam), (CancellationToken)s);
            if (c != null) task.ContinueWith(t => c(t));
            return task;
        }
        /// <summary>
        /// Returns the dictionary built by the service unchanged; what the int keys stand for is
        /// decided by GetAdGroupsFromAllServerDomains, not here.
        /// </summary>
        public Dictionary<int, GetAdGroupsResult> EndGetAdGroupsFromAllServerDomains(IAsyncResult r) => HandleException(r as Task<Dictionary<int, GetAdGroupsResult>>);

        public IAsyncResult BeginAssignAdGroup(AssignAdGroupParam param, AsyncCallback c, object s)
        {
            // AssignAdGroup returns a state value rather than throwing for every outcome, so
            // callers read both the returned state and any rethrown exception.
            var task = Task.Run(() => _adminService.AssignAdGroup(param), (CancellationToken)s);
            if (c != null) task.ContinueWith(t => c(t));
            return task;
        }
        /// <summary>
        /// The result is a value type, but a failed task never yields a default value here, because
        /// HandleException rethrows before returning.
        /// </summary>
        public AssignAdGroupState EndAssignAdGroup(IAsyncResult r) => HandleException(r as Task<AssignAdGroupState>);

        public IAsyncResult BeginGetAdServerDomains(string server, AsyncCallback c, object s)
        {
            var task = Task.Run(() => _adminService.GetAdServerDomains(server), (CancellationToken)s);
            if (c != null) task.ContinueWith(t => c(t));
            return task;
        }
        /// <summary>
        /// The string is passed to the service untouched; an empty or null server name is handled,
        /// or not, by GetAdServerDomains.
        /// </summary>
        public List<AdServerDomainItem> EndGetAdServerDomains(IAsyncResult r) => HandleException(r as Task<List<AdServerDomainItem>>);

        public IAsyncResult BeginGetAdServerDomain(IDParam id, AsyncCallback c, object s)
        {
            var task = Task.Run(() => _adminService.GetAdServerDomain(id), (CancellationToken)s);
            if (c != null) task.ContinueWith(t => c(t));
            return task;
        }
        /// <summary>
        /// The result type is AdLoginItem, the same type BeginAddAdDomain and
        /// BeginAdCheckServerDomain take, not an AdServerDomainItem like the list read above.
        /// </summary>
        public AdLoginItem EndGetAdServerDomain(IAsyncResult r) => HandleException(r as Task<AdLoginItem>);

        public IAsyncResult BeginAddAdDomain(AdLoginItem login, AsyncCallback c, object s)
        {
            // Fire-and-wait: nothing is returned, so End is the only place a failure of
            // AddAdDomain can be observed.
            var task = Task.Run(() => { _adminService.AddAdDomain(login); return true; }, (CancellationToken)s);
            if (c != null) task.ContinueWith(t => c(t));
            return task;
        }
        public void EndAddAdDomain(IAsyncResult r) => HandleException(r as Task<bool>);

        public IAsyncResult BeginUpdateAdDomain(ItemPair<IDParam, AdLoginItem> login, AsyncCallback c, object s)
        {
            // The pair carries the ID and the new values together, so UpdateAdDomain receives both
            // in one call.
            var task = Task.Run(() => { _adminService.UpdateAdDomain(login); return true; }, (CancellationToken)s);
            if (c != null) task.ContinueWith(t => c(t));
            return task;
        }
        public void EndUpdateAdDomain(IAsyncResult r) => HandleException(r as Task<bool>);

        public IAsyncResult BeginSyncAd(SyncAdParam param, AsyncCallback c, object s)
        {
            // SyncAd may run long, and the token only prevents the start, so a sync already
            // running continues even if the caller cancels.
            var task = Task.Run(() => { _adminService.SyncAd(param); return true; }, (CancellationToken)s);
            if (c != null) task.ContinueWith(t => c(t));
            return task;
        }
        public void EndSyncAd(IAsyncResult r) => HandleException(r as Task<bool>);

        public IAsyncResult BeginAdCheckServerDomain(AdLoginItem credentials, AsyncCallback c, object s)
        {
            // The check outcome comes back as an enum value, so a completed task means the check
            // ran, not that the domain passed it.
            var task = Task.Run(() => _adminService.AdCheckServerDomain(credentials), (CancellationToken)s);
            if (c != null) task.ContinueWith(t => c(t));
            return task;
        }
        /// <summary>
        /// Like the other value-type results, a wrong IAsyncResult here gives
        /// NullReferenceException, not a false-looking enum value.
        /// </summary>
        public AdCheckServerDomainResultEnum EndAdCheckServerDomain(IAsyncResult r) => HandleException(r as Task<AdCheckServerDomainResultEnum>);

        public IAsyncResult BeginEnableBackupJobs(EnableJobParam ids, AsyncCallback c, object s)
        {
            // The parameter object is captured by the lambda, so any change made to it after Begin
            // returns, before the delegate runs, is seen by EnableBackupJobs.
            var task = Task.Run(() => { _adminService.EnableBackupJobs(ids); return true; }, (CancellationToken)s);
            if (c != null) task.ContinueWith(t => c(t));
            return task;
        }
        public void EndEnableBackupJobs(IAsyncResult r) => HandleException(r as Task<bool>);

        public IAsyncResult BeginImportBackupArchives(ImportBackupArchivesParam pathsAndPassword, AsyncCallback c, object s)
        {
            // Paths and password travel together in one parameter object and reach
            // ImportBackupArchives in a single call.
            var task = Task.Run(() => { _adminService.ImportBackupArchives(pathsAndPassword); return true; }, (CancellationToken)s);
            if (c != null) task.ContinueWith(t => c(t));
            return task;
        }
        public void EndImportBackupArchives(IAsyncResult r) => HandleException(r as Task<bool>);

        public IAsyncResult BeginAddBackupJobDefinitionItem(AddBackupJobParam job, AsyncCallback c, object s)
        {
            // Adding and updating a backup job are separate service calls; this one takes
            // AddBackupJobParam, while the update below takes a full BackupJobDefinitionItem.
            var task = Task.Run(() => { _adminService.AddBackupJobDefinitionItem(job); return true; }, (CancellationToken)s);
            if (c != null) task.ContinueWith(t => c(t));
            return task;
        }
        public void EndAddBackupJobDefinitionItem(IAsyncResult r) => HandleException(r as Task<bool>);

        public IAsyncResult BeginUpdateBackupJobByID(BackupJobDefinitionItem job, AsyncCallback c, object s)
        {
            var task = Task.Run(() => { _adminService.UpdateBackupJobByID(job); return true; }, (CancellationToken)s);
            if (c != null) task.ContinueWith(t => c(t));
            return task;
        }
        public void EndUpdateBackupJobByID(IAsyncResult r) => HandleException(r as Task<bool>);

        public IAsyncResult BeginGetBackups(BackupJobDefinitionItem jobDef, AsyncCallback c, object s)
        {
            // Backups are read for one job definition; the list returned by GetBackups is handed
            // to End as is.
            var task = Task.Run(() => _adminService.GetBackups(jobDef), (CancellationToken)s);
            if (c != null) task.ContinueWith(t => c(t));
            return task;
        }
        public List<BackupItem> EndGetBackups(IAsyncResult r) => HandleException(r as Task<List<BackupItem>>);

        public IAsyncResult BeginGetBackupArchiveFileTree(BackupArchiveFileTreeParam param, AsyncCallback c, object s)
        {
            // The file tree comes back as a list of entries, so any nesting is expressed inside
            // BackupArchiveEntryItem rather than by this wrapper.
            var task = Task.Run(() => _adminService.GetBackupArchiveFileTree(param), (CancellationToken)s);
            if (c != null) task.ContinueWith(t => c(t));
            return task;
        }
        public List<BackupArchiveEntryItem> EndGetBackupArchiveFileTree(IAsyncResult r) => HandleException(r as Task<List<BackupArchiveEntryItem>>);

        public IAsyncResult BeginDeleteAntiRansomwareWhitelistItems(IDsParam p, AsyncCallback c, object s)
        {
            // The four whitelist kinds below follow the same pattern: delete takes IDsParam and
            // returns nothing, get takes a list of tenant pairs and returns that kind's items.
            var task = Task.Run(() => { _adminService.DeleteAntiRansomwareWhitelistItems(p); return true; }, (CancellationToken)s);
            if (c != null) task.ContinueWith(t => c(t));
            return task;
        }
        public void EndDeleteAntiRansomwareWhitelistItems(IAsyncResult r) => HandleException(r as Task<bool>);

        /// <summary>
        /// The tenant list is captured by reference, not copied here, so changes to it before the
        /// delegate runs reach the service call.
        /// </summary>
        public IAsyncResult BeginGetAntiRansomwareWhitelistItems(List<CollectionItemPair<long?, string>> tenantIds, AsyncCallback c, object s)
        {
            var task = Task.Run(() => _adminService.GetAntiRansomwareWhitelistItems(tenantIds), (CancellationToken)s);
            if (c != null) task.ContinueWith(t => c(t));
            return task;
        }
        /// <summary>
        /// Casts to the list type of this whitelist kind; a task from another kind's Begin yields
        /// null and fails with NullReferenceException.
        /// </summary>
        public List<AntiRansomwareWhitelistItem> EndGetAntiRansomwareWhitelistItems(IAsyncResult r) => HandleException(r as Task<List<AntiRansomwareWhitelistItem>>);

        public IAsyncResult BeginDeleteExploitProtectionWhitelistItems(IDsParam p, AsyncCallback c, object s)
        {
            // Same delete shape as the anti-ransomware pair, routed to the exploit protection
            // whitelist call.
            var task = Task.Run(() => { _adminService.DeleteExploitProtectionWhitelistItems(p); return true; }, (CancellationToken)s);
            if (c != null) task.ContinueWith(t => c(t));
            return task;
        }
        public void EndDeleteExploitProtectionWhitelistItems(IAsyncResult r) => HandleException(r as Task<bool>);

        /// <summary>
        /// Each tenant pair holds a nullable long, so entries with a null first value reach
        /// GetExploitProtectionWhitelistItems as given.
        /// </summary>
        public IAsyncResult BeginGetExploitProtectionWhitelistItems(List<CollectionItemPair<long?, string>> tenantIds, AsyncCallback c, object s)
        {
            var task = Task.Run(() => _adminService.GetExploitProtectionWhitelistItems(tenantIds), (CancellationToken)s);
            if (c != null) task.ContinueWith(t => c(t));
            return task;
        }
        public List<ExploitProtectionWhitelistItem> EndGetExploitProtectionWhitelistItems(IAsyncResult r) => HandleException(r as Task<List<ExploitProtectionWhitelistItem>>);

        public IAsyncResult BeginDeleteBehaviorBlockerWhitelistItems(IDsParam p, AsyncCallback c, object s)
        {
            // Same delete shape as the other whitelists, routed to the behavior blocker whitelist
            // call.
            var task = Task.Run(() => { _adminService.DeleteBehaviorBlockerWhitelistItems(p); return true; }, (CancellationToken)s);
            if (c != null) task.ContinueWith(t => c(t));
            return task;
        }
        public void EndDeleteBehaviorBlockerWhitelistItems(IAsyncResult r) => HandleException(r as Task<bool>);

        public IAsyncResult BeginGetBehaviorBlockerWhitelistItems(List<CollectionItemPair<long?, string>> tenantIds, AsyncCallback c, object s)
        {
            // Read for behavior blocker whitelist items, with the same tenant list shape as the
            // other whitelist reads.
            var task = Task.Run(() => _adminService.GetBehaviorBlockerWhitelistItems(tenantIds), (CancellationToken)s);
            if (c != null) task.ContinueWith(t => c(t));
            return task;
        }
        public List<BehaviorBlockerWhitelistItem> EndGetBehaviorBlockerWhitelistItems(IAsyncResult r) => HandleException(r as Task<List<BehaviorBlockerWhitelistItem>>);

        public IAsyncResult BeginDeleteBeastWhitelistItems(IDsParam p, AsyncCallback c, object s)
        {
            // Same delete shape as the other whitelists, routed to DeleteBeastWhitelistItems.
            var task = Task.Run(() => { _adminService.DeleteBeastWhitelistItems(p); return true; }, (CancellationToken)s);
            if (c != null) task.ContinueWith(t => c(t));
            return task;
        }
        public void EndDeleteBeastWhitelistItems(IAsyncResult r) => HandleException(r as Task<bool>);

        public IAsyncResult BeginGetBeastWhitelistItems(List<CollectionItemPair<long?, string>> tenantIds, AsyncCallback c, object s)
        {
            // The task's type is Task of whatever GetBeastWhitelistItems returns, so only a cast
            // to exactly that type can read its result.
            var task = Task.Run(() => _adminService.GetBeastWhitelistItems(tenantIds), (CancellationToken)s);
            if (c != null) task.ContinueWith(t => c(t));
            return task;
        }
    }
}
