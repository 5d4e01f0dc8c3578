/*
 * Request contract that updates one report document, identified by ReportDocumentID. It carries a
 * new report configuration, a schedule and mail settings. ToString builds a one-line text form and
 * is not itself serialized.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.ReportManager
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Report;


    [DataContractAttribute(Namespace = "http://contracts.dalnolio.de/mms")]
    public sealed class UpdateReportDefinitionParam
    {
        [DataMemberAttribute]
        public List<MailConfigInfo> MailConfigInfos
        {
            get;
            set;
        }

        [DataMemberAttribute]
        public ReportDocumentConfiguration ReportConfig
        {
            get;
            set;
        }

        [DataMemberAttribute]
        public int ReportDocumentID
        {
            get;
            set;
        }

        [DataMemberAttribute]
        public ReportScheduleItem Schedule
        {
            get;
            set;
        }

        /// <summary>
        /// Each nested object's own ToString is used through the null-conditional operator, so a
        /// null member adds nothing between its parentheses. A null MailConfigInfos list is
        /// replaced by an empty one before string.Join, so it does not throw. For example,
        /// ReportDocumentID 5 with every other member null gives "ReportDocumentID:
        /// (5)ReportConfig: (), Schedule: (), MailConfigInfos: ()".
        /// </summary>
        public override string ToString()
        {
            return "ReportDocumentID: (" + ReportDocumentID.ToString() + ")ReportConfig: (" + this.ReportConfig?.ToString() + "), Schedule: (" + this.Schedule?.ToString() + "), MailConfigInfos: (" + string.Join<MailConfigInfo>(",", this.MailConfigInfos ?? new List<MailConfigInfo>()) + ")";
        }
    }
}
