using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Node
{
    /// <summary>
    /// Contract for get software inventory count service parameters
    /// </summary>
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    public sealed class GetSoftwareInventoryCountParam
    {
        [DataMember]
        public List<int> NetgroupIds { get; set; }
        /// <summary>
        /// Filter is a raw int. Serialization accepts any value, and an omitted one arrives as 0.
        /// </summary>
        [DataMember]
        public int Filter { get; set; }
    }
}
