/*
 * Bundles the arguments for adding a report definition on the named servers: the definition
 * itself, its schedule, the mail group IDs and further recipients kept as one string.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    [DataContract]
    public class AddReportDefinitionParam
    {
        [DataMember]
        public List<string> ServerNames { get; set; }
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
