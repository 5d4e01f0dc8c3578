/*
 * Declares the WCF contract for reading and managing logs, reports, report comments and the server
 * status log. Paged lists are fetched by sending a filter object together with an offset and a
 * limit. A separate count operation takes the same filter type, so a client can size its pages
 * with one filter object. Report ids and server log ids are passed between the query, export,
 * read-marking, state and delete calls.
 */
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Log;
using System.Collections.Generic;
using System.ServiceModel;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Controllers
{
    [ServiceContract(Name = "LogChannel", Namespace = "http://services.example/mms/admin")]
    public interface ILogWcfController
    {
        [OperationContract(Name = "AuditingData")]
        void AuditingData(AuditingDataParam param);

        [OperationContract(Name = "DeleteReports")]
        void DeleteReports(List<int> reportIds);

        [OperationContract(Name = "ExportReportItems")]
        List<ExportReportItem> ExportReportItems(List<int> reportIds);

        /// <summary>
        /// Takes the same GetPagedLogItemsParam as GetPagedLogItems but without offset and limit,
        /// so one filter object can be passed to both calls.
        /// </summary>
        [OperationContract(Name = "GetLogItemsCount")]
        int GetLogItemsCount(GetPagedLogItemsParam param);

        /// <summary>
        /// Offset and limit are plain ints, and the contract sets no range for either one.
        /// </summary>
        [OperationContract(Name = "GetPagedLogItems")]
        List<LogItem> GetPagedLogItems(GetPagedLogItemsParam p, int offset, int limit);

        [OperationContract(Name = "GetPagedReportItems")]
        List<ReportItem> GetPagedReportItems(GetPagedReportItemsParam p, int offset, int limit);

        [OperationContract(Name = "GetReportIncidentSourceInfo")]
        List<ReportIncidentSourceInfo> GetReportIncidentSourceInfo(GetReportIncidentSourceInfoParam param);

        [OperationContract(Name = "GetQuarantineFile")]
        string GetQuarantineFile(int reportId);

        [OperationContract(Name = "GetReportItems")]
        List<ReportItem> GetReportItems(List<int> reportIds);

        /// <summary>
        /// Counterpart of GetPagedReportItems: it takes the same GetPagedReportItemsParam, without
        /// paging values.
        /// </summary>
        [OperationContract(Name = "GetPagedReportItemsCount")]
        int GetPagedReportItemsCount(GetPagedReportItemsParam p);

        [OperationContract(Name = "GetServerStatusLogFile")]
        GetServerStatusLogFileResult GetServerStatusLogFile();

        [OperationContract(Name = "LoadChildren")]
        LoadChildrenResult LoadChildren(List<int> reportIds);

        [OperationContract(Name = "MarkLogAsRead")]
        void MarkLogAsRead(MarkLogAsReadParam p);

        [OperationContract(Name = "MarkReportAsRead")]
        void MarkReportAsRead(MarkReportAsReadParam p);

        [OperationContract(Name = "SetReportState")]
        void SetReportState(SetReportStateParam p);

        /// <summary>
        /// Server logs are addressed by their own id list, separate from the report ids used by
        /// DeleteReports and ExportReportItems.
        /// </summary>
        [OperationContract(Name = "DeleteServerLogs")]
        void DeleteServerLogs(List<int> serverLogIds);

        [OperationContract(Name = "ExportServerLogItems")]
        List<LogItem> ExportServerLogItems(List<int> serverLogIds);

        [OperationContract(Name = "EditComments")]
        void EditComments(EditCommentsParam p);

        /// <summary>
        /// Takes a single report id and returns a list, unlike EditComments, which takes a
        /// parameter object.
        /// </summary>
        [OperationContract(Name = "GetCommentHistory")]
        List<CommentItem> GetCommentHistory(int reportId);

    }
}
