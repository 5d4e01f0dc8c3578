/*
 * Report entry contract extending BaseReportItem with extended data, read, dependency, child and
 * unified flags, netgroup id and name, quarantine file data, a mobile name and a tenant. Its
 * contract name is ReportItem, so the serializer keeps it apart from ExportReportItem even though
 * both share the base members.
 */
using System.Runtime.Serialization;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Tenant;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Log
{
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    public class ReportItem : BaseReportItem
    {
        [DataMember]
        public string ExtendedData { get; set; }

        [DataMember]
        public bool IsReportRead { get; set; }

        [DataMember]
        public int NetgroupId { get; set; }

        /// <summary>
        /// Plain int, so an entry sent without a parent id arrives as 0 rather than null.
        /// </summary>
        [DataMember]
        public int ParentReportId { get; set; }

        [DataMember]
        public string QuarFile { get; set; }

        [DataMember]
        public bool IsQuarFilePresentOnMms { get; set; }

        [DataMember]
        public string NetGroupName { get; set; }

        [DataMember]
        public bool IsDependent { get; set; }

        [DataMember]
        public bool HasChildren { get; set; }

        [DataMember]
        public string MobileName { get; set; }

        [DataMember]
        public TenantContract Tenant { get; set; }

        [DataMember]
        public bool IsUnifiedReport { get; set; }

       
    }
}
