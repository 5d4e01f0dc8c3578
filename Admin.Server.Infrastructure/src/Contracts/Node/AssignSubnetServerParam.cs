/*
 * Pairs a list of netgroup ids with one subnet server netgroup id, so a single request names every
 * netgroup to be assigned to that server.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Node
{
    /// <summary>
    /// Contract for assign subnet server service parameters
    /// </summary>
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    public sealed class AssignSubnetServerParam
    {
        /// <summary>
        /// The list may be null or empty after deserialization when the sender omits it, so readers
        /// should check before iterating.
        /// </summary>
        [DataMember]
        public List<int> NetgroupIds { get; set; }
        [DataMember]
        public int SubnetServerNetgroupId { get; set; }
    }
}
