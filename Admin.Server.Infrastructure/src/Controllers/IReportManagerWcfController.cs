/*
 * Declares the WCF contract for report definitions: adding, reading, updating, cloning, previewing
 * and deleting them, executing them, and reading their history, languages and module definitions.
 * Definitions and history entries are addressed by integer ids. Several operations accept a list
 * of those ids so one call acts on many.
 */
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.ReportManager;
using System.Collections.Generic;
using System.ServiceModel;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Controllers
{
    [ServiceContract(Namespace = "http://services.dalnolio.de/mms/admin", Name = "ReportManagerChannel")]
    public interface IReportManagerWcfController
    {
        [OperationContract(Name = "AddReportDefinition")]
        AddReportDefinitionResult AddReportDefinition(AddReportDefinitionParam param);

        [OperationContract(Name = "DeleteReportDefinitions")]
        void DeleteReportDefinitions(List<int> reportIds);

        [OperationContract(Name = "DeleteReportHistory")]
        void DeleteReportHistory(List<int> reportHistoryIds);

        [OperationContract(Name = "ExecuteReports")]
        void ExecuteReports(List<int> reportIds);

        [OperationContract(Name = "GetAvailableLanguages")]
        List<int> GetAvailableLanguages();

        /// <summary>
        /// The executed report comes back as a single string rather than a structured result, and
        /// GetReportDefinitionPreview returns the same way.
        /// </summary>
        [OperationContract(Name = "GetExecutedReport")]
        string GetExecutedReport(int reportId);

        [OperationContract(Name = "GetReportDefinition")]
        GetReportDefinitionResult GetReportDefinition(GetReportDefinitionParam param);

        /// <summary>
        /// The language arrives here as a string, while GetAvailableLanguages returns ints, so a
        /// caller must convert between the two forms.
        /// </summary>
        [OperationContract(Name = "GetModuleDefinitions")]
        GetModuleDefinitionsResult GetModuleDefinitions(string language);

        [OperationContract(Name = "GetReportDefinitionPreview")]
        string GetReportDefinitionPreview(GetReportDefinitionPreviewParam param);

        [OperationContract(Name = "GetReportDefinitions")]
        List<GetReportDefinitionsResult> GetReportDefinitions(GetReportDefinitionsParam param);

        [OperationContract(Name = "GetReportDefinitionsCount")]
        int GetReportDefinitionsCount();

        [OperationContract(Name = "GetReportHistory")]
        List<ReportHistoryResult> GetReportHistory(int reportId);

        [OperationContract(Name = "UpdateReportDefinition")]
        void UpdateReportDefinition(UpdateReportDefinitionParam param);

        /// <summary>
        /// One bool reports the outcome for the whole list, not one result per id.
        /// </summary>
        [OperationContract(Name = "CloneReportDefinitions")]
        bool CloneReportDefinitions(List<int> reportDocIds);

        [OperationContract(Name = "UpdateReportDefinitionByGuid")]
        void UpdateReportDefinitionByGuid(UpdateReportDefinitionByGuidParam param);
    }
}
