/*
 * Serializable request that pairs a report definition with a list of server names, used to preview
 * that definition.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    [DataContract]
    public class GetReportDefinitionPreviewParam
    {
        [DataMember]
        public ReportDefinition ReportDefinition { get; set; }

        [DataMember]
        public List<string> ServerNames { get; set; }
    }
}
