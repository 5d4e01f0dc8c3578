/*
 * Response contract returning a report definition with its schedule and recipient mail
 * configurations. It holds the same kinds of values as AddReportDefinitionParam under different
 * member names: RecipientInfo for MailConfigInfos and ReportDefinition for ReportConfig. Code
 * copying one into the other has to map each member by hand.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Report;
using System.ComponentModel;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.ReportManager
{
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    public sealed class GetReportDefinitionResult : IExtensibleDataObject
    {
        [Browsable(false)]
        public ExtensionDataObject ExtensionData
        {
            get;
            set;
        }

        [DataMember]
        public List<MailConfigInfo> RecipientInfo { get; set; }

        [DataMember]
        public ReportDocumentConfiguration ReportDefinition { get; set; }

        [DataMember]
        public ReportScheduleItem Schedule { get; set; }
    }
}
