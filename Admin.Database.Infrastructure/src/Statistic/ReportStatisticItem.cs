/*
 * Data contract for one point of a report statistic series: an integer value at a date, tagged
 * with its statistic type.
 */
using System;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Statistic
{
    [DataContract]
    public class ReportStatisticItem
    {
        [DataMember] public int Value { get; set; }

        [DataMember] public DateTime Date { get; set; }

        [DataMember] public ReportStatisticType Type { get; set; }
    }
}
