/*
 * Exposes the patching calls of the synchronous admin service in the Begin/End asynchronous
 * pattern. Each Begin method runs one _adminService call on the thread pool with Task.Run and
 * returns that task as the IAsyncResult. When a callback is given, the callback receives the same
 * task once it finishes. The matching End method casts the IAsyncResult back to the exact task
 * type its Begin created and passes it to HandleException, so Begin and End must be paired by
 * operation. Calls that return nothing are wrapped to return true, which makes their tasks
 * Task<bool>.
 */
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Patching;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services
{
    /// <summary>
    /// The patching operations, in the shape of the other pieces.
    /// </summary>
    internal sealed partial class AdminServiceAsync
    {
        /// <summary>
        /// The state argument s is unboxed as the CancellationToken for Task.Run, so callers must
        /// pass a token; null or any other object throws here before a task is created. The token
        /// can stop the call only if it is cancelled before the delegate starts, because the
        /// service call itself never observes it.
        /// </summary>
        public IAsyncResult BeginGetPatchingOverview(GetPatchingOverviewParam param, AsyncCallback c, object s)
        {
            var task = Task.Run(() => _adminService.GetPatchingOverview(param), (CancellationToken)s);
            // The continuation runs on every outcome, including fault and cancellation, and hands
            // the callback the task itself as its IAsyncResult. The callback therefore has to call
            // the End method to get the result or the error.
            if (c != null) task.ContinueWith(t => c(t));
            return task;
        }
        /// <summary>
        /// The as cast yields null when r is not a Task&lt;GetPatchingOverviewResult&gt;, so only
        /// the task returned by BeginGetPatchingOverview fits here.
        /// </summary>
        public GetPatchingOverviewResult EndGetPatchingOverview(IAsyncResult r) => HandleException(r as Task<GetPatchingOverviewResult>);

        public IAsyncResult BeginGetSupersededOverview(GetSupersededOverviewParam param, AsyncCallback c, object s)
        {
            var task = Task.Run(() => _adminService.GetSupersededOverview(param), (CancellationToken)s);
            if (c != null) task.ContinueWith(t => c(t));
            return task;
        }
        public List<PatchingOverviewItem> EndGetSupersededOverview(IAsyncResult r) => HandleException(r as Task<List<PatchingOverviewItem>>);

        public IAsyncResult BeginHasDisabledPatchManagement(IDsParam netgroupIDs, AsyncCallback c, object s)
        {
            var task = Task.Run(() => _adminService.HasDisabledPatchManagement(netgroupIDs), (CancellationToken)s);
            if (c != null) task.ContinueWith(t => c(t));
            return task;
        }
        /// <summary>
        /// Returns the bool computed by the service call itself, unlike the void End methods below,
        /// whose Task&lt;bool&gt; only carries a placeholder.
        /// </summary>
        public bool EndHasDisabledPatchManagement(IAsyncResult r) => HandleException(r as Task<bool>);

        public IAsyncResult BeginGetPatchSignatures(NetgroupPagingContainer<GetPatchSignaturesParam> param, AsyncCallback c, object s)
        {
            var task = Task.Run(() => _adminService.GetPatchSignatures(param), (CancellationToken)s);
            if (c != null) task.ContinueWith(t => c(t));
            return task;
        }
        public GetPatchSignaturesResult EndGetPatchSignatures(IAsyncResult r) => HandleException(r as Task<GetPatchSignaturesResult>);

        public IAsyncResult BeginGetPatchSignaturesByIDs(IDsParam ids, AsyncCallback c, object s)
        {
            var task = Task.Run(() => _adminService.GetPatchSignaturesByIDs(ids), (CancellationToken)s);
            if (c != null) task.ContinueWith(t => c(t));
            return task;
        }
        public List<PatchSignature> EndGetPatchSignaturesByIDs(IAsyncResult r) => HandleException(r as Task<List<PatchSignature>>);

        /// <summary>
        /// The pair bundles an ID with signature filter parameters, so the single-argument Begin
        /// shape can carry both.
        /// </summary>
        public IAsyncResult BeginGetSupersededPatches(ItemPair<IDParam, GetPatchSignaturesParam> param, AsyncCallback c, object s)
        {
            var task = Task.Run(() => _adminService.GetSupersededPatches(param), (CancellationToken)s);
            if (c != null) task.ContinueWith(t => c(t));
            return task;
        }
        public List<PatchSignature> EndGetSupersededPatches(IAsyncResult r) => HandleException(r as Task<List<PatchSignature>>);

        public IAsyncResult BeginBlacklistPatches(BlacklistPatchParam param, AsyncCallback c, object s)
        {
            // The void service call is wrapped in a lambda that returns true, so the task is a
            // Task<bool>. The value means nothing; it only lets EndBlacklistPatches use the same
            // cast-and-HandleException path as the calls that return results.
            var task = Task.Run(() => { _adminService.BlacklistPatches(param); return true; }, (CancellationToken)s);
            if (c != null) task.ContinueWith(t => c(t));
            return task;
        }
        /// <summary>
        /// Discards the placeholder true; only the pass through HandleException matters here.
        /// </summary>
        public void EndBlacklistPatches(IAsyncResult r) => HandleException(r as Task<bool>);

        public IAsyncResult BeginSetPatchPriority(SetPatchPriorityParam param, AsyncCallback c, object s)
        {
            var task = Task.Run(() => { _adminService.SetPatchPriority(param); return true; }, (CancellationToken)s);
            if (c != null) task.ContinueWith(t => c(t));
            return task;
        }
        public void EndSetPatchPriority(IAsyncResult r) => HandleException(r as Task<bool>);

        public IAsyncResult BeginGetPatchSettings(GetSettingsParam param, AsyncCallback c, object s)
        {
            var task = Task.Run(() => _adminService.GetPatchSettings(param), (CancellationToken)s);
            if (c != null) task.ContinueWith(t => c(t));
            return task;
        }
        public GetPatchSettingsResult EndGetPatchSettings(IAsyncResult r) => HandleException(r as Task<GetPatchSettingsResult>);

        public IAsyncResult BeginApplyPatchSettings(ApplySettingsByIDParam<PatchSettings> param, AsyncCallback c, object s)
        {
            var task = Task.Run(() => { _adminService.ApplyPatchSettings(param); return true; }, (CancellationToken)s);
            if (c != null) task.ContinueWith(t => c(t));
            return task;
        }
        public void EndApplyPatchSettings(IAsyncResult r) => HandleException(r as Task<bool>);

        /// <summary>
        /// The whole job list goes to the service in one call on one pool thread. The lambda
        /// captures the list reference, so changes made to the list before the task runs change
        /// what the service receives.
        /// </summary>
        public IAsyncResult BeginAddNewDeployJobs(List<AddDeployJobsParam> jobs, AsyncCallback c, object s)
        {
            var task = Task.Run(() => { _adminService.AddNewDeployJobs(jobs); return true; }, (CancellationToken)s);
            if (c != null) task.ContinueWith(t => c(t));
            return task;
        }
        public void EndAddNewDeployJobs(IAsyncResult r) => HandleException(r as Task<bool>);

        public IAsyncResult BeginAddDeployJobsByPatchID(AddDeployJobsByPatchIDParam param, AsyncCallback c, object s)
        {
            var task = Task.Run(() => { _adminService.AddDeployJobsByPatchID(param); return true; }, (CancellationToken)s);
            if (c != null) task.ContinueWith(t => c(t));
            return task;
        }
        public void EndAddDeployJobsByPatchID(IAsyncResult r) => HandleException(r as Task<bool>);

        public IAsyncResult BeginAddNewDetectJobs(List<AddDetectJobsParam> jobs, AsyncCallback c, object s)
        {
            var task = Task.Run(() => { _adminService.AddNewDetectJobs(jobs); return true; }, (CancellationToken)s);
            if (c != null) task.ContinueWith(t => c(t));
            return task;
        }
        public void EndAddNewDetectJobs(IAsyncResult r) => HandleException(r as Task<bool>);

        public IAsyncResult BeginAddDetectJobsByPatchID(AddDetectJobsByPatchIDParam param, AsyncCallback c, object s)
        {
            var task = Task.Run(() => { _adminService.AddDetectJobsByPatchID(param); return true; }, (CancellationToken)s);
            if (c != null) task.ContinueWith(t => c(t));
            return task;
        }
        public void EndAddDetectJobsByPatchID(IAsyncResult r) => HandleException(r as Task<bool>);
    }
}
