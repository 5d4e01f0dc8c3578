/*
 * Data contract for a report statistic request: a set of netgroup IDs and a date range whose two
 * bounds are both nullable.
 */
using System;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Statistic
{
    [DataContract]
    public sealed class GetReportStatisticParam
    {
        [DataMember] public IDsParam NetgroupIDs { get; set; }

        [DataMember] public DateTime? DateFrom { get; set; }

        [DataMember] public DateTime? DateTo { get; set; }
    }
}
