/*
 * Data contract for a statistics query over netgroup IDs and a date range whose two bounds are
 * both nullable, with an integer Count. The two constructors differ only in whether Count is set.
 */
using System;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Statistic
{
    [DataContract]
    public sealed class StatisticParam
    {
        public StatisticParam(IDsParam netgroupIDs, DateTime? dateFrom, DateTime? dateTo, int count)
        {
            NetgroupIDs = netgroupIDs;
            DateFrom = dateFrom;
            DateTo = dateTo;
            Count = count;
        }

        /// <summary>
        /// Count is not assigned here, so it stays at zero.
        /// </summary>
        public StatisticParam(IDsParam netgroupIDs, DateTime? dateFrom, DateTime? dateTo)
        {
            NetgroupIDs = netgroupIDs;
            DateFrom = dateFrom;
            DateTo = dateTo;
        }

        [DataMember] public IDsParam NetgroupIDs { get; set; }
        [DataMember] public DateTime? DateFrom { get; set; }
        [DataMember] public DateTime? DateTo { get; set; }
        [DataMember] public int Count { get; set; }
    }
}
