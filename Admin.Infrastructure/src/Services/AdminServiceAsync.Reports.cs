/*
 * Exposes the report, statistic, comment, quarantine and mail-group calls of the synchronous admin
 * service through the Begin/End asynchronous pattern. Each Begin method runs one call on
 * _adminService inside Task.Run and unboxes the state argument as that task's CancellationToken.
 * It then chains the caller's callback onto the task with ContinueWith and returns the task itself
 * as the IAsyncResult. The matching End method casts that IAsyncResult back to the same Task type
 * and passes it to HandleException, which produces the result. Calls whose service result is not
 * used are wrapped as Task<bool> yielding true, so every pair here has the same shape.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;

using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.ServiceModel;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabReport;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Report;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Statistic;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.ReportManager;

/// <summary>
/// Provides asynchronous implementation of the admin service (IAdminService).
/// This is used only for the server communication at the moment.
/// This class is only for the lowest level communication between server and client.
/// </summary>
internal sealed partial class AdminServiceAsync : IAdminServiceAsync
{
    /// <summary>
    /// Begins an asynchronous task to add as value to anti-spam black- or whitelist on server.
    /// </summary>
    /// <param name="param">Value to add.</param>
    /// <param name="c">Callback.</param>
    /// <param name="s">State.</param>
    /// <returns>Task in progress.</returns>
    public IAsyncResult BeginAddToAntiSpamBlackWhitelist(AddToAntiSpamBlackWhitelistParam param, AsyncCallback c, object s)
    {
        // The state object must be a boxed CancellationToken, because unboxing a null or any other
        // type throws inside this method before a task exists. The token only prevents the
        // delegate from starting if it is cancelled before the task is scheduled. Once the service
        // call is running, cancelling the token does not interrupt it.
        var task = Task<bool>.Run(() =>
        {
            this._adminService.AddToAntiSpamBlackWhitelist(param);
            // Return true as no specific value is needed.
            return true;
        }, (CancellationToken)s);
        // ContinueWith with no options runs the callback however the task ends, including faulted
        // and cancelled. The callback should therefore call the End method to see the outcome.
        // Without a callback, the caller has to wait on or poll the returned task instead.
        if (c != null)
        {
            task.ContinueWith(t => c(t));
        }

        // The task doubles as the IAsyncResult. The End method relies on getting this exact object
        // back so that its cast to Task<bool> succeeds.
        return task;
    }

    /// <summary>
    /// Ends asynchronous task to add as value to anti-spam black- or whitelist on server.
    /// </summary>
    /// <param name="r">IAsyncResult value.</param>
    public void EndAddToAntiSpamBlackWhitelist(IAsyncResult r)
    {
        // The as cast has to match the Task<bool> built in the Begin method. The constant true is
        // discarded here, so this call only reports the outcome, including any failure, through
        // HandleException.
        HandleException<bool>(r as Task<bool>);
    }

    /// <summary>
    /// Begins an asynchronous task to load report children on server.
    /// </summary>
    /// <param name="reportId">Parent report id.</param>
    /// <param name="c">Callback.</param>
    /// <param name="s">State.</param>
    /// <returns>Task in progress.</returns>
    public IAsyncResult BeginLoadReportChildren(IDParam reportId, AsyncCallback c, object s)
    {
        var task = Task<List<ReportItem>>.Run(() =>
        {
            // The report id is handed to the service unchanged, and the list the service returns
            // becomes the task result.
            return this._adminService.LoadReportChildren(reportId);
        }, (CancellationToken)s);
        if (c != null)
        {
            task.ContinueWith(t => c(t));
        }

        return task;
    }

    /// <summary>
    /// Ends asynchronous task to load report children on server.
    /// </summary>
    /// <param name="r">IAsyncResult value.</param>
    /// <returns>The result list.</returns>
    public List<ReportItem> EndLoadReportChildren(IAsyncResult r)
    {
        // Begin methods that produce Task<List<ReportItem>> (this one and BeginGetReportItemsById)
        // pair with an End method that uses this same cast.
        return HandleException<List<ReportItem>>(r as Task<List<ReportItem>>);
    }

    public IAsyncResult BeginGetToplistInfectedClients(StatisticParam param, AsyncCallback c, object s)
    {
        // The statistic filter goes to the service as is, and the resulting infection list becomes
        // the task result. The callback and cancellation rules match the methods above.
        var task = Task<List<InfectionInfo>>.Run(() =>
        {
            return this._adminService.GetToplistInfectedClients(param);
        }, (CancellationToken)s);
        if (c != null)
        {
            task.ContinueWith(t => c(t));
        }

        return task;
    }

    public List<InfectionInfo> EndGetToplistInfectedClients(IAsyncResult r)
    {
        // The type argument must match the List<InfectionInfo> task from
        // BeginGetToplistInfectedClients, or the as cast yields null.
        return HandleException<List<InfectionInfo>>(r as Task<List<InfectionInfo>>);
    }

    public IAsyncResult BeginGetToplistVirusNames(StatisticParam param, AsyncCallback c, object s)
    {
        // The result is a list of string/int pairs taken from the service's virus-name toplist,
        // using the same statistic filter type as the other toplists.
        var task = Task<List<ItemPair<string, int>>>.Run(() =>
        {
            return this._adminService.GetToplistVirusNames(param);
        }, (CancellationToken)s);
        if (c != null)
        {
            task.ContinueWith(t => c(t));
        }

        return task;
    }

    public List<ItemPair<string, int>> EndGetToplistVirusNames(IAsyncResult r)
    {
        // The as cast to the nested generic type must match exactly what BeginGetToplistVirusNames
        // created.
        return HandleException<List<ItemPair<string, int>>>(r as Task<List<ItemPair<string, int>>>);
    }

    public IAsyncResult BeginGetToplistSenders(StatisticParam param, AsyncCallback c, object s)
    {
        // The result maps each Sender to an int count, as returned by the service. Its key and
        // ordering behaviour follows the service's Dictionary.
        var task = Task<Dictionary<Sender, int>>.Run(() =>
        {
            return this._adminService.GetToplistSenders(param);
        }, (CancellationToken)s);
        if (c != null)
        {
            task.ContinueWith(t => c(t));
        }

        return task;
    }

    public Dictionary<Sender, int> EndGetToplistSenders(IAsyncResult r)
    {
        return HandleException<Dictionary<Sender, int>>(r as Task<Dictionary<Sender, int>>);
    }

    public IAsyncResult BeginGetReportItems(NetgroupIDSettingsContainer<GetReportItemsParam> param, AsyncCallback c, object s)
    {
        // The parameter comes wrapped in a settings container and is forwarded whole. The paged
        // result returned by the service becomes the task value.
        var task = Task<PagedDataResult<ReportItem>>.Run(() =>
        {
            return this._adminService.GetReportItems(param);
        }, (CancellationToken)s);
        if (c != null)
        {
            task.ContinueWith(t => c(t));
        }

        return task;
    }

    public PagedDataResult<ReportItem> EndGetReportItems(IAsyncResult r)
    {
        // The cast must be to PagedDataResult<ReportItem>, the type produced by
        // BeginGetReportItems.
        return HandleException<PagedDataResult<ReportItem>>(r as Task<PagedDataResult<ReportItem>>);
    }

    public IAsyncResult BeginGetReportItemsById(IDsParam param, AsyncCallback c, object s)
    {
        var task = Task<List<ReportItem>>.Run(() =>
        {
            // Several ids go in as one IDsParam, and the service returns the matching report items
            // as a list.
            return this._adminService.GetReportItemsById(param);
        }, (CancellationToken)s);
        if (c != null)
        {
            task.ContinueWith(t => c(t));
        }

        return task;
    }

    public List<ReportItem> EndGetReportItemsById(IAsyncResult r)
    {
        return HandleException<List<ReportItem>>(r as Task<List<ReportItem>>);
    }

    public IAsyncResult BeginSetReportsAsRead(ItemPair<IDsParam, bool> idsAndRead, AsyncCallback c, object s)
    {
        // The ids and the bool flag travel together as one pair to the service. The wrapper
        // returns true only so the work fits the Task<bool> shape shared with the End method.
        var task = Task<bool>.Run(() =>
        {
            this._adminService.SetReportsAsRead(idsAndRead);
            // Return true as no specific value is needed.
            return true;
        }, (CancellationToken)s);
        if (c != null)
        {
            task.ContinueWith(t => c(t));
        }

        return task;
    }

    public void EndSetReportsAsRead(IAsyncResult r)
    {
        // Only HandleException's handling of the outcome matters here; the bool it yields is
        // ignored.
        HandleException<bool>(r as Task<bool>);
    }

    public IAsyncResult BeginSetLogsAsRead(ItemPair<IDsParam, bool> idsAndRead, AsyncCallback c, object s)
    {
        // Same shape as BeginSetReportsAsRead, but the pair is sent to the service's
        // SetLogsAsRead.
        var task = Task<bool>.Run(() =>
        {
            this._adminService.SetLogsAsRead(idsAndRead);
            // Return true as no specific value is needed.
            return true;
        }, (CancellationToken)s);
        if (c != null)
        {
            task.ContinueWith(t => c(t));
        }

        return task;
    }

    public void EndSetLogsAsRead(IAsyncResult r)
    {
        HandleException<bool>(r as Task<bool>);
    }

    public IAsyncResult BeginDeleteQuarantaineFile(DeleteReportsParam param, AsyncCallback c, object s)
    {
        // The delete parameter is forwarded as is, and the service outcome is replaced by a
        // constant true.
        var task = Task<bool>.Run(() =>
        {
            this._adminService.DeleteQuarantaineFile(param);
            // Return true as no specific value is needed.
            return true;
        }, (CancellationToken)s);
        if (c != null)
        {
            task.ContinueWith(t => c(t));
        }

        return task;
    }

    public void EndDeleteQuarantaineFile(IAsyncResult r)
    {
        HandleException<bool>(r as Task<bool>);
    }

    public IAsyncResult BeginDeleteReports(DeleteReportsParam param, AsyncCallback c, object s)
    {
        // This uses the same DeleteReportsParam type as BeginDeleteQuarantaineFile but calls the
        // service's DeleteReports.
        var task = Task<bool>.Run(() =>
        {
            this._adminService.DeleteReports(param);
            // Return true as no specific value is needed.
            return true;
        }, (CancellationToken)s);
        if (c != null)
        {
            task.ContinueWith(t => c(t));
        }

        return task;
    }

    public void EndDeleteReports(IAsyncResult r)
    {
        HandleException<bool>(r as Task<bool>);
    }

    public IAsyncResult BeginExportReportItems(IDsParam param, AsyncCallback c, object s)
    {
        var task = Task<List<ExportReportItem>>.Run(() =>
        {
            // The export list returned by the service is passed through unchanged as the task
            // result.
            return this._adminService.ExportReportItems(param);
        }, (CancellationToken)s);
        if (c != null)
        {
            task.ContinueWith(t => c(t));
        }

        return task;
    }

    public List<ExportReportItem> EndExportReportItems(IAsyncResult r)
    {
        // The cast must be to Task<List<ExportReportItem>>, which matches BeginExportReportItems.
        return HandleException<List<ExportReportItem>>(r as Task<List<ExportReportItem>>);
    }

    public IAsyncResult BeginAddTestAlert(AddTestAlertParam param, AsyncCallback c, object s)
    {
        var task = Task<bool>.Run(() =>
        {
            // The service call runs first, and the constant true that follows is only reached if
            // that call does not throw.
            this._adminService.AddTestAlert(param);

            // Return true as no specific value is needed.
            return true;
        }, (CancellationToken)s);
        if (c != null)
        {
            task.ContinueWith(t => c(t));
        }

        return task;
    }

    public void EndAddTestAlert(IAsyncResult r)
    {
        HandleException<bool>(r as Task<bool>);
    }

    public IAsyncResult BeginEditComments(EditCommentsParam param, AsyncCallback c, object s)
    {
        var task = Task<bool>.Run(() =>
        {
            // Comment edits are forwarded as one parameter object, and no value from the service
            // is kept.
            this._adminService.EditComments(param);

            // Return true as no specific value is needed.
            return true;
        }, (CancellationToken)s);
        if (c != null)
        {
            task.ContinueWith(t => c(t));
        }

        return task;
    }

    public void EndEditComments(IAsyncResult r)
    {
        HandleException<bool>(r as Task<bool>);
    }

    public IAsyncResult BeginGetCommentHistory(IDParam reportId, AsyncCallback c, object s)
    {
        var task = Task<List<CommentItem>>.Run(() =>
        {
            // The report id goes to the service, and its list of comment items becomes the task
            // result.
            return this._adminService.GetCommentHistory(reportId);
        }, (CancellationToken)s);
        if (c != null)
        {
            task.ContinueWith(t => c(t));
        }

        return task;
    }

    public List<CommentItem> EndGetCommentHistory(IAsyncResult r)
    {
        return HandleException<List<CommentItem>>(r as Task<List<CommentItem>>);
    }

    public IAsyncResult BeginDownloadQuarantineFile(IDParam param, AsyncCallback c, object s)
    {
        var task = Task<string>.Run(() =>
        {
            // The service returns a string for the requested quarantine id, and that string is the
            // task result.
            return this._adminService.DownloadQuarantineFile(param);
        }, (CancellationToken)s);
        if (c != null)
        {
            task.ContinueWith(t => c(t));
        }

        return task;
    }

    public string EndDownloadQuarantineFile(IAsyncResult r)
    {
        // The cast to Task<string> matches both BeginDownloadQuarantineFile and
        // BeginGetExecutedReport, so either task type is accepted here without the as cast
        // yielding null.
        return HandleException<string>(r as Task<string>);
    }

    public IAsyncResult BeginDeleteReportHistoryItems(IDsParam p, AsyncCallback c, object s)
    {
        var task = Task<bool>.Run(() =>
        {
            // Several history ids are forwarded together in one IDsParam, and the constant true
            // stands in for a result.
            this._adminService.DeleteReportHistoryItems(p);

            // Return true as no specific value is needed.
            return true;
        }, (CancellationToken)s);
        if (c != null)
        {
            task.ContinueWith(t => c(t));
        }

        return task;
    }

    public void EndDeleteReportHistoryItems(IAsyncResult r)
    {
        HandleException<bool>(r as Task<bool>);
    }

    public IAsyncResult BeginExecuteReportNow(IDsParam param, AsyncCallback c, object s)
    {
        var task = Task<bool>.Run(() =>
        {
            // The ids are handed to the service's ExecuteReportNow, and no value from that call is
            // kept.
            this._adminService.ExecuteReportNow(param);

            // Return true as no specific value is needed.
            return true;
        }, (CancellationToken)s);
        if (c != null)
        {
            task.ContinueWith(t => c(t));
        }

        return task;
    }

    public void EndExecuteReportNow(IAsyncResult r)
    {
        HandleException<bool>(r as Task<bool>);
    }

    public IAsyncResult BeginGetExecutedReport(IDParam param, AsyncCallback c, object s)
    {
        var task = Task<string>.Run(() =>
        {
            // The string returned by the service for the given id is passed through as the task
            // result.
            return this._adminService.GetExecutedReport(param);
        }, (CancellationToken)s);
        if (c != null)
        {
            task.ContinueWith(t => c(t));
        }

        return task;
    }

    public string EndGetExecutedReport(IAsyncResult r)
    {
        return HandleException<string>(r as Task<string>);
    }

    public IAsyncResult BeginGetReportHistory(IDParam param, AsyncCallback c, object s)
    {
        var task = Task<List<ReportHistoryItem>>.Run(() =>
        {
            // The report id goes to the service, and the history list it returns becomes the task
            // result.
            return this._adminService.GetReportHistory(param);
        }, (CancellationToken)s);
        if (c != null)
        {
            task.ContinueWith(t => c(t));
        }

        return task;
    }

    public List<ReportHistoryItem> EndGetReportHistory(IAsyncResult r)
    {
        return HandleException<List<ReportHistoryItem>>(r as Task<List<ReportHistoryItem>>);
    }

    public IAsyncResult BeginUpdateReportDefinition(UpdateReportDefinitionParam report, AsyncCallback c, object s)
    {
        var task = Task<bool>.Run(() =>
        {
            // Unlike the other Task<bool> wrappers, this bool is the service's own return value.
            // EndUpdateReportDefinition therefore hands it back to the caller rather than
            // discarding a constant.
            return this._adminService.UpdateReportDefinition(report);
        }, (CancellationToken)s);
        if (c != null)
        {
            task.ContinueWith(t => c(t));
        }

        return task;
    }

    public bool EndUpdateReportDefinition(IAsyncResult r)
    {
        // This is the one End method in this file that returns the bool from HandleException to
        // its caller.
        return HandleException<bool>(r as Task<bool>);
    }

    public IAsyncResult BeginUpdateReportDefinitionByStartupWizard(UpdateReportDefinitionByGuid definition, AsyncCallback c, object s)
    {
        var task = Task<bool>.Run(() =>
        {
            // The definition is forwarded as is, and the service outcome is reduced to the
            // constant true.
            this._adminService.UpdateReportDefinitionByStartupWizard(definition);

            // Return true as no specific value is needed.
            return true;
        }, (CancellationToken)s);
        if (c != null)
        {
            task.ContinueWith(t => c(t));
        }

        return task;
    }

    public void EndUpdateReportDefinitionByStartupWizard(IAsyncResult r)
    {
        HandleException<bool>(r as Task<bool>);
    }

    public IAsyncResult BeginDeleteMailGroups(IDsParam items, AsyncCallback c, object s)
    {
        var task = Task<List<IDParam>>.Run(() =>
        {
            // The service returns a list of IDParam from the delete, and that list becomes the
            // task result for EndDeleteMailGroups.
            return this._adminService.DeleteMailGroups(items);
        }, (CancellationToken)s);
        if (c != null)
        {
            task.ContinueWith(t => c(t));
        }

        return task;
    }

    public List<IDParam> EndDeleteMailGroups(IAsyncResult r)
    {
        return HandleException<List<IDParam>>(r as Task<List<IDParam>>);
    }

    public IAsyncResult BeginAddMailGroups(AddMailGroupItemsParam items, AsyncCallback c, object s)
    {
        var task = Task<bool>.Run(() =>
        {
            // All items are sent in a single AddMailGroupItemsParam, and no value from the service
            // is kept.
            this._adminService.AddMailGroups(items);

            // Return true as no specific value is needed.
            return true;
        }, (CancellationToken)s);
        if (c != null)
        {
            task.ContinueWith(t => c(t));
        }

        return task;
    }

    public void EndAddMailGroups(IAsyncResult r)
    {
        HandleException<bool>(r as Task<bool>);
    }

    public IAsyncResult BeginGetReportDefinition(GetReportDefinitionParam id, AsyncCallback c, object s)
    {
        var task = Task<GetReportDefinitionResult>.Run(() =>
        {
            // The parameter object goes to the service unchanged, and its
            // GetReportDefinitionResult is the task result.
            return this._adminService.GetReportDefinition(id);
        }, (CancellationToken)s);
        if (c != null)
        {
            task.ContinueWith(t => c(t));
        }

        return task;
    }

    public GetReportDefinitionResult EndGetReportDefinition(IAsyncResult r)
    {
        // The cast must be to Task<GetReportDefinitionResult>, which matches the task created by
        // BeginGetReportDefinition.
        return HandleException<GetReportDefinitionResult>(r as Task<GetReportDefinitionResult>);
    }
}
