/*
 * Request contract bundling a report configuration, its schedule and a list of mail
 * configurations. ExtensionData keeps data members this type does not declare across a deserialize
 * and serialize round trip.
 */
using System.Runtime.Serialization;
using System.Collections.Generic;
using System.ComponentModel;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Report;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.ReportManager
{
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    public sealed class AddReportDefinitionParam : IExtensibleDataObject
    {
        [Browsable(false)]
        public ExtensionDataObject ExtensionData
        {
            get;
            set;
        }

        [DataMember]
        public List<MailConfigInfo> MailConfigInfos { get; set; }

        [DataMember]
        public ReportDocumentConfiguration ReportConfig { get; set; }

        [DataMember]
        public ReportScheduleItem Schedule { get; set; }

        /// <summary>
        /// The null-conditional calls and the empty-list fallback keep this from throwing on null
        /// members. With all three null it returns ReportConfig: (), Schedule: (), MailConfigInfos:
        /// (). Two mail entries are joined with a comma, using each entry's ToString.
        /// </summary>
        public override string ToString()
        {
            return "ReportConfig: (" + ReportConfig?.ToString() + "), Schedule: (" + 
                   Schedule?.ToString() + "), MailConfigInfos: (" + string.Join(",", MailConfigInfos ?? new List<MailConfigInfo>()) + ")";
        }
    }
}
