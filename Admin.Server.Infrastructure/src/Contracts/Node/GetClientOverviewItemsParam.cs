/*
 * Requests client overview items for a set of netgroups, one page at a time, using Limit and
 * Offset.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Node
{
    /// <summary>
    /// Contract for Client overview service parameters
    /// </summary>
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    public sealed class GetClientOverviewItemsParam
    {
        [DataMember]
        public List<int> NetgroupIds { get; set; }
        /// <summary>
        /// Plain int, so an omitted limit arrives as 0 and is not the same as "no limit".
        /// </summary>
        [DataMember]
        public int Limit { get; set; }
        [DataMember]
        public int Offset { get; set; }
    }
}
