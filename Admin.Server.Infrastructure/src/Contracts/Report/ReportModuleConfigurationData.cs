/*
 * Serializable contract for one report module: title, category, description, base query id,
 * current and available formats, supported clients, preview limit, edition and patch-management
 * flags, the inputs it needs, and an optional ValueSubstitutionInfo.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Report
{
    /// <summary>
    /// Has no ToString override, so ReportDocumentConfiguration.ToString prints this type's full
    /// name for each module in its list.
    /// </summary>
    [System.Serializable]
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    public sealed class ReportModuleConfigurationData
    {
        [DataMember]
        public bool AllowedDueToEdition { get; set; }
        [DataMember]
        public List<int> AvailableModuleFormats { get; set; }
        [DataMember]
        public int BaseQueryId { get; set; }
        [DataMember]
        public string Category { get; set; }
        [DataMember]
        public string Description { get; set; }
        [DataMember]
        public bool ForceDateTime { get; set; }
        [DataMember]
        public bool IsPatchManagement { get; set; }
        [DataMember]
        public int ModuleFormat { get; set; }
        [DataMember]
        public bool NeedsClientType { get; set; }
        [DataMember]
        public bool NeedsDateTime { get; set; }
        [DataMember]
        public bool NeedsTopCount { get; set; }
        [DataMember]
        public int PreviewLimit { get; set; }
        [DataMember]
        public List<int> SupportedClients { get; set; }
        [DataMember]
        public string Title { get; set; }
        [DataMember]
        public ValueSubstitutionInfo ValueSubstitutionInfo { get; set; }
    }
}
