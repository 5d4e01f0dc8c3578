/*
 * Starts a client search over an IP range, with a ping timeout in milliseconds and a flag to list
 * only reachable hosts.
 */
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Node
{
    /// <summary>
    /// Contract for start client search service parameters
    /// </summary>
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    public sealed class StartClientSearchParam
    {
        /// <summary>
        /// StartIP and EndIP are strings, so neither their format nor their order is checked during
        /// deserialization.
        /// </summary>
        [DataMember]
        public string EndIP { get; set; }
        [DataMember]
        public int PingTimeoutMS { get; set; }
        [DataMember]
        public bool ShowOnlyReachable { get; set; }
        [DataMember]
        public string StartIP { get; set; }
    }
}
