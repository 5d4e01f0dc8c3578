/*
 * Runs auto-move immediately with the same flag and rule fields as
 * SetAutoMoveClientsSettingsParam, but without a start time or intervals.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Node
{
    /// <summary>
    /// Contract for trigger auto move client service parameters
    /// </summary>
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    public sealed class TriggerAutoMoveClientsParam
    {
        [DataMember]
        public bool UseDefaultSettings { get; set; }
        [DataMember]
        public bool MoveOnlySelfActivated { get; set; }
        /// <summary>
        /// May be null or empty after deserialization when the sender omits it.
        /// </summary>
        [DataMember]
        public List<MoveClientRule> Rules { get; set; }
    }
}
