/*
 * Requests software inventory for a set of netgroups, with an integer filter code and Limit/Offset
 * paging.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Node
{
    /// <summary>
    /// Contract for get software inventory service parameters
    /// </summary>
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    public sealed class GetSoftwareInventoryParam
    {
        [DataMember]
        public List<int> NetgroupIds { get; set; }
        /// <summary>
        /// An int code whose values are not named in this contract.
        /// </summary>
        [DataMember]
        public int Filter { get; set; }
        [DataMember]
        public int Limit { get; set; }
        [DataMember]
        public int Offset { get; set; }
    }
}
