/*
 * Request data for a paged log query over netgroups. It holds a nullable page size with a page
 * index, an optional date range, a flag to hide read entries and a server mode flag.
 */
using System;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Report
{
    [DataContract]
    public class GetLogsParam
    {
        [DataMember]
        public IDsParam NetgroupIDs { get; set; }

        [DataMember]
        public bool ServerMode { get; set; }

        [DataMember]
        public int? PageSize { get; set; }

        [DataMember]
        public int PageIndex { get; set; }

        [DataMember]
        public bool HideRead { get; set; }

        [DataMember]
        public DateTime? DateTo { get; set; }

        [DataMember]
        public DateTime? DateFrom { get; set; }
    }
}
