/*
 * Serializable data contract bundling a report definition with its schedule, a list of mail group
 * IDs and an additional-recipients string.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    [DataContract]
    public class UpdateReportDefinitionParam
    {
        [DataMember]
        public ReportDefinition ReportDefinition { get; set; }

        [DataMember]
        public ReportScheduleItem Schedule { get; set; }

        [DataMember]
        public List<int> MailGroupIDs { get; set; }

        [DataMember]
        public string AdditionalRecipients { get; set; }
    }
}
