/*
 * One time-stamped int value, used in lists such as the disk free-space series in
 * HardwareInventoryItem.
 */
using System;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Node
{
    /// <summary>
    /// Contract for statistics data item
    /// </summary>
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    public class StatisticsEntry
    {
        [DataMember]
        public DateTime DateTime { get; set; }
        [DataMember]
        public int Value { get; set; }
    }
}
