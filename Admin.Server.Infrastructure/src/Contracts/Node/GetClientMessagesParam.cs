/*
 * Selects client messages for a set of netgroups, with Offset and an optional Limit for paging and
 * two flags for filtering by read state.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Node
{
    /// <summary>
    /// contract for get client messages service
    /// </summary>
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    public class GetClientMessagesParam
    {
        [DataMember]
        public List<int> NetgroupIds { get; set; }
        [DataMember]
        public int Offset { get; set; }
        /// <summary>
        /// Nullable here, unlike the int Limit in GetClientOverviewItemsParam and
        /// GetSoftwareInventoryParam, so a caller can send no limit at all.
        /// </summary>
        [DataMember]
        public int? Limit { get; set; }
        /// <summary>
        /// The two flags are independent booleans; the contract itself does not stop both from
        /// being true.
        /// </summary>
        [DataMember]
        public bool ShowOnlyReadMessages { get; set; }
        [DataMember]
        public bool ShowOnlyUnreadMessages { get; set; }
    }
}
