/*
 * Exposes the synchronous admin service operations through the Begin/End asynchronous pattern.
 * These cover report definitions, mail options, restore jobs, server state and logs, update and
 * client-move settings, authorization, source migration and client search. Each Begin method runs
 * one `_adminService` call on the thread pool with Task.Run, using the state argument as a
 * CancellationToken, attaches the optional callback as a continuation, and returns the task itself
 * as the IAsyncResult. The matching End method casts that IAsyncResult back to the same Task type
 * and returns what HandleException gives for it. Calls are paired by type, so an End method only
 * understands a task produced by its own Begin method.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Job;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Server;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.ServerSettings;

namespace Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services
{
    internal sealed partial class AdminServiceAsync : IAdminServiceAsync
    {
        /// <summary>
        /// The state argument must be a boxed CancellationToken: a null or any other object makes
        /// the unboxing cast throw in the caller's thread, before any task is created. Every Begin
        /// method in this class has the same requirement.
        /// </summary>
        public IAsyncResult BeginGetReportModuleInfos(GetReportModuleInfosParam p, AsyncCallback c, object s)
        {
            // The token is checked only when the task is scheduled: if it is already cancelled,
            // the service is never called and the task ends canceled. Once the lambda runs, the
            // token is not looked at, so the service call finishes regardless.
            Task<List<ReportModuleInfo>> task = Task.Run(() => _adminService.GetReportModuleInfos(p), (CancellationToken)s);
            // The callback receives the task itself, which the caller can pass straight to the End
            // method. A plain ContinueWith runs whether the task succeeded, faulted or was
            // canceled, so the callback fires in every case.
            if (c != null) task.ContinueWith(t => c(t));
            // A task created by Task.Run has a null AsyncState, so the state argument cannot be
            // read back from the returned IAsyncResult.
            return task;
        }

        public List<ReportModuleInfo> EndGetReportModuleInfos(IAsyncResult r)
        {
            // The `as` cast yields null instead of throwing when the IAsyncResult came from a
            // Begin method with a different result type, and that null is what reaches
            // HandleException.
            return HandleException(r as Task<List<ReportModuleInfo>>);
        }

        public IAsyncResult BeginGetReportDefinitionPreview(GetReportDefinitionPreviewParam report, AsyncCallback c, object s)
        {
            // The preview is built entirely by the service; this wrapper only moves the call off
            // the caller's thread and returns the string unchanged.
            Task<string> task = Task.Run(() => _adminService.GetReportDefinitionPreview(report), (CancellationToken)s);
            if (c != null) task.ContinueWith(t => c(t));
            return task;
        }

        public string EndGetReportDefinitionPreview(IAsyncResult r)
        {
            return HandleException(r as Task<string>);
        }

        public IAsyncResult BeginAddReportDefinition(AddReportDefinitionParam report, AsyncCallback c, object s)
        {
            // Here the bool is the service's own answer, unlike the void operations below whose
            // wrapper always produces true.
            Task<bool> task = Task.Run(() => _adminService.AddReportDefinition(report), (CancellationToken)s);
            if (c != null) task.ContinueWith(t => c(t));
            return task;
        }

        public bool EndAddReportDefinition(IAsyncResult r)
        {
            return HandleException(r as Task<bool>);
        }

        public IAsyncResult BeginGetReportDefinitions(GetReportDefinitionsParam p, AsyncCallback c, object s)
        {
            // The paging is done inside the service from the settings in `p`, and the whole page
            // object is handed back as one result.
            Task<PagedDataResult<ReportDefinition>> task = Task.Run(() => _adminService.GetReportDefinitions(p), (CancellationToken)s);
            if (c != null) task.ContinueWith(t => c(t));
            return task;
        }

        public PagedDataResult<ReportDefinition> EndGetReportDefinitions(IAsyncResult r)
        {
            return HandleException(r as Task<PagedDataResult<ReportDefinition>>);
        }

        public IAsyncResult BeginDeleteReportDefinition(IDsParam p, AsyncCallback c, object s)
        {
            // The service call returns nothing, so the lambda returns a fixed true only to give
            // the task the Task<bool> shape that the End method expects. If DeleteReportDefinition
            // throws, the task faults and the true is never produced.
            Task<bool> task = Task.Run(() =>
            {
                _adminService.DeleteReportDefinition(p);
                return true;
            }, (CancellationToken)s);
            if (c != null) task.ContinueWith(t => c(t));
            return task;
        }

        /// <summary>
        /// The task is passed to HandleException, so this waits for the delete and any exception
        /// the service threw surfaces here. Every End method of a call with no result does the
        /// same.
        /// </summary>
        public void EndDeleteReportDefinition(IAsyncResult r)
        {
            HandleException(r as Task<bool>);
        }

        public IAsyncResult BeginGetMailGroupItems(List<string> serverNames, AsyncCallback c, object s)
        {
            // The lambda captures the list reference, not a copy, so changes the caller makes to
            // `serverNames` before the task runs are seen by the service.
            Task<List<MailGroupItem>> task = Task.Run(() => _adminService.GetMailGroupItems(serverNames), (CancellationToken)s);
            if (c != null) task.ContinueWith(t => c(t));
            return task;
        }

        public List<MailGroupItem> EndGetMailGroupItems(IAsyncResult r)
        {
            return HandleException(r as Task<List<MailGroupItem>>);
        }

        public IAsyncResult BeginGetMailOptions(List<string> serverNames, AsyncCallback c, object s)
        {
            // Takes the same list of server names as GetMailGroupItems, but the two calls are
            // independent tasks with no ordering between them.
            Task<GetMailOptionsResult> task = Task.Run(() => _adminService.GetMailOptions(serverNames), (CancellationToken)s);
            if (c != null) task.ContinueWith(t => c(t));
            return task;
        }

        public GetMailOptionsResult EndGetMailOptions(IAsyncResult r)
        {
            return HandleException(r as Task<GetMailOptionsResult>);
        }

        public IAsyncResult BeginSetMailOptions(SetMailOptionsParam param, AsyncCallback c, object s)
        {
            // As with the delete wrapper, true only fills the Task<bool> result; whether the
            // options were stored is known only by the task not faulting.
            Task<bool> task = Task.Run(() =>
            {
                _adminService.SetMailOptions(param);
                return true;
            }, (CancellationToken)s);
            if (c != null) task.ContinueWith(t => c(t));
            return task;
        }

        public void EndSetMailOptions(IAsyncResult r)
        {
            HandleException(r as Task<bool>);
        }

        public IAsyncResult BeginCloneReportDefinitions(IDsParam param, AsyncCallback c, object s)
        {
            // Cloning reports nothing back, so the caller learns the new definitions only by
            // fetching the list again after End returns.
            Task<bool> task = Task.Run(() =>
            {
                _adminService.CloneReportDefinitions(param);
                return true;
            }, (CancellationToken)s);
            if (c != null) task.ContinueWith(t => c(t));
            return task;
        }

        public void EndCloneReportDefinitions(IAsyncResult r)
        {
            HandleException(r as Task<bool>);
        }

        public IAsyncResult BeginGetRestoreJobSummary(IDParam id, AsyncCallback c, object s)
        {
            // The summary comes back as one string for the single restore job that `id` selects.
            Task<string> task = Task.Run(() => _adminService.GetRestoreJobSummary(id), (CancellationToken)s);
            if (c != null) task.ContinueWith(t => c(t));
            return task;
        }

        public string EndGetRestoreJobSummary(IAsyncResult r)
        {
            return HandleException(r as Task<string>);
        }

        public IAsyncResult BeginEnableRestoreJobs(EnableJobParam jobs, AsyncCallback c, object s)
        {
            // The EnableJobParam is passed through untouched; any per-job handling is up to the
            // service.
            Task<bool> task = Task.Run(() =>
            {
                _adminService.EnableRestoreJobs(jobs);
                return true;
            }, (CancellationToken)s);
            if (c != null) task.ContinueWith(t => c(t));
            return task;
        }

        public void EndEnableRestoreJobs(IAsyncResult r)
        {
            HandleException(r as Task<bool>);
        }

        public IAsyncResult BeginAddRestoreJob(ItemPair<IDParam, AddRestoreJobParam> param, AsyncCallback c, object s)
        {
            // Unlike most write operations here, adding a restore job returns data, namely the
            // list of RestoreJobItem the service produces, so its End method returns it.
            Task<List<RestoreJobItem>> task = Task.Run(() => _adminService.AddRestoreJob(param), (CancellationToken)s);
            if (c != null) task.ContinueWith(t => c(t));
            return task;
        }

        public List<RestoreJobItem> EndAddRestoreJob(IAsyncResult r)
        {
            return HandleException(r as Task<List<RestoreJobItem>>);
        }

        public IAsyncResult BeginUpdateRestoreJobsById(List<RestoreJobItem> jobs, AsyncCallback c, object s)
        {
            // As with the server name lists, the jobs list is shared with the task, so it should
            // not be changed until the End method has returned.
            Task< bool> task = Task.Run(() =>
            {
                _adminService.UpdateRestoreJobsById(jobs);
                return true;
            }, (CancellationToken)s);
            if (c != null) task.ContinueWith(t => c(t));
            return task;
        }

        public void EndUpdateRestoreJobsById(IAsyncResult r)
        {
            HandleException(r as Task<bool>);
        }

        public IAsyncResult BeginGetServerStatusLogFile(string serverName, AsyncCallback c, object s)
        {
            // The log is returned as one string for the named server, so its full size is held in
            // memory.
            Task<string> task = Task.Run(() => _adminService.GetServerStatusLogFile(serverName), (CancellationToken)s);
            if (c != null) task.ContinueWith(t => c(t));
            return task;
        }

        public string EndGetServerStatusLogFile(IAsyncResult r)
        {
            return HandleException(r as Task<string>);
        }

        public IAsyncResult BeginGetServerState(ItemPair<string, bool> param, AsyncCallback c, object s)
        {
            // Both parts of the ItemPair are forwarded together as a single argument.
            Task<GetServerStateResult> task = Task.Run(() => _adminService.GetServerState(param), (CancellationToken)s);
            if (c != null) task.ContinueWith(t => c(t));
            return task;
        }

        public GetServerStateResult EndGetServerState(IAsyncResult r)
        {
            return HandleException(r as Task<GetServerStateResult>);
        }

        public IAsyncResult BeginApplyApplicationFilesUpdateSettings(ServerSettingsContainer<ApplicationFilesUpdateSettingsItem> settings, AsyncCallback c, object s)
        {
            // Apply returns no data, so the matching Get call further down is the only way to read
            // the settings back.
            Task<bool> task = Task.Run(() =>
            {
                _adminService.ApplyApplicationFilesUpdateSettings(settings);
                return true;
            }, (CancellationToken)s);
            if (c != null) task.ContinueWith(t => c(t));
            return task;
        }

        public void EndApplyApplicationFilesUpdateSettings(IAsyncResult r)
        {
            HandleException(r as Task<bool>);
        }

        public IAsyncResult BeginGetApplicationFilesUpdateSettings(List<string> serverNames, AsyncCallback c, object s)
        {
            Task<ApplicationFilesUpdateSettingsItem> task = Task.Run(() => _adminService.GetApplicationFilesUpdateSettings(serverNames), (CancellationToken)s);
            if (c != null) task.ContinueWith(t => c(t));
            return task;
        }

        public ApplicationFilesUpdateSettingsItem EndGetApplicationFilesUpdateSettings(IAsyncResult r)
        {
            return HandleException(r as Task<ApplicationFilesUpdateSettingsItem>);
        }

        public IAsyncResult BeginSetMoveClientSettings(SetMoveClientSettingsParam param, AsyncCallback c, object s)
        {
            // SetMoveClientSettings and MoveClientsByRules take the same parameter type but call
            // different service methods, so each must be ended with its own End method.
            Task<bool> task = Task.Run(() =>
            {
                _adminService.SetMoveClientSettings(param);
                return true;
            }, (CancellationToken)s);
            if (c != null) task.ContinueWith(t => c(t));
            return task;
        }

        public void EndSetMoveClientSettings(IAsyncResult r)
        {
            HandleException(r as Task<bool>);
        }

        public IAsyncResult BeginMoveClientsByRules(SetMoveClientSettingsParam param, AsyncCallback c, object s)
        {
            // Moving clients produces no result, so completion of the task is the only signal the
            // move has finished.
            Task<bool> task = Task.Run(() =>
            {
                _adminService.MoveClientsByRules(param);
                return true;
            }, (CancellationToken)s);
            if (c != null) task.ContinueWith(t => c(t));
            return task;
        }

        public void EndMoveClientsByRules(IAsyncResult r)
        {
            HandleException(r as Task<bool>);
        }

        public IAsyncResult BeginGetMoveClientSettings(string serverName, AsyncCallback c, object s)
        {
            Task<MoveClientSettings> task = Task.Run(() => _adminService.GetMoveClientSettings(serverName), (CancellationToken)s);
            if (c != null) task.ContinueWith(t => c(t));
            return task;
        }

        public MoveClientSettings EndGetMoveClientSettings(IAsyncResult r)
        {
            return HandleException(r as Task<MoveClientSettings>);
        }

        public IAsyncResult BeginCheckPathForArchive(ItemPair<string, string> path, AsyncCallback c, object s)
        {
            // The bool is produced by the service from the two strings in the pair; the wrapper
            // adds no checks of its own.
            Task<bool> task = Task.Run(() => _adminService.CheckPathForArchive(path), (CancellationToken)s);
            if (c != null) task.ContinueWith(t => c(t));
            return task;
        }

        public bool EndCheckPathForArchive(IAsyncResult r)
        {
            return HandleException(r as Task<bool>);
        }

        public IAsyncResult BeginUpdateAuthorization(UpdateAuthorizationParam param, AsyncCallback c, object s)
        {
            // The wrapper adds nothing to authorization; a failure shows up only when
            // EndUpdateAuthorization is called.
            Task <bool> task = Task.Run(() =>
            {
                _adminService.UpdateAuthorization(param);
                return true;
            }, (CancellationToken)s);
            if (c != null) task.ContinueWith(t => c(t));
            return task;
        }

        public void EndUpdateAuthorization(IAsyncResult r)
        {
            HandleException(r as Task<bool>);
        }

        public IAsyncResult BeginMigrateSources(IDsParam sources, AsyncCallback c, object s)
        {
            // The IDsParam type is shared with the delete and clone calls; here it is forwarded to
            // MigrateSources.
            Task <bool> task = Task.Run(() =>
            {
                _adminService.MigrateSources(sources);
                return true;
            }, (CancellationToken)s);
            if (c != null) task.ContinueWith(t => c(t));
            return task;
        }

        public void EndMigrateSources(IAsyncResult r)
        {
            HandleException(r as Task<bool>);
        }

        public IAsyncResult BeginGetNewReportDefinitionData(List<string> serverNames, AsyncCallback c, object s)
        {
            // One call returns all the data for a new report definition across the given servers,
            // as a single result object.
            Task<GetNewReportDefinitionDataResult> task = Task.Run(() => _adminService.GetNewReportDefinitionData(serverNames), (CancellationToken)s);
            if (c != null) task.ContinueWith(t => c(t));
            return task;
        }

        public GetNewReportDefinitionDataResult EndGetNewReportDefinitionData(IAsyncResult r)
        {
            return HandleException(r as Task<GetNewReportDefinitionDataResult>);
        }

        public IAsyncResult BeginGetSearchClientData(GetClientSearchStateParam p, AsyncCallback c, object s)
        {
            // Reads the current client search state; StartClientSearch below is the call that
            // begins a search.
            Task<GetClientSearchStateResult> task = Task.Run(() => _adminService.GetSearchClientData(p), (CancellationToken)s);
            if (c != null) task.ContinueWith(t => c(t));
            return task;
        }

        public GetClientSearchStateResult EndGetSearchClientData(IAsyncResult r)
        {
            return HandleException(r as Task<GetClientSearchStateResult>);
        }

        public IAsyncResult BeginStartClientSearch(SearchClientsParam p, AsyncCallback c, object s)
        {
            // Starting a search returns a SearchClientsResult right away, once the service method
            // returns, and this wrapper does no polling.
            Task<SearchClientsResult> task = Task.Run(() => _adminService.StartClientSearch(p), (CancellationToken)s);
            if (c != null) task.ContinueWith(t => c(t));
            return task;
        }

        public SearchClientsResult EndStartClientSearch(IAsyncResult r)
        {
            return HandleException(r as Task<SearchClientsResult>);
        }
    }
}
