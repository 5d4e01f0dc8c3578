/*
 * Moves the listed netgroups to one target netgroup, with flags for keeping the clients' jobs and
 * exclusions.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Node
{
    /// <summary>
    /// Contract for move clients service parameters
    /// </summary>
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]    
    public sealed class MoveClientsParam
    {
        [DataMember]
        public List<int> NetgroupIds { get; set; }
        [DataMember]
        public int TargetNetgroupId { get; set; }
        /// <summary>
        /// The two Preserve flags are independent, and an omitted flag arrives as false.
        /// </summary>
        [DataMember]
        public bool PreserveClientJobs { get; set; }
        [DataMember]
        public bool PreserveClientExclusions { get; set; }
    }
}
