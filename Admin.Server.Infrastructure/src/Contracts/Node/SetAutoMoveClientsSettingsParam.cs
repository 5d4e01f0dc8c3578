/*
 * Saves auto-move settings: a start DateTime, two integer intervals, a default-settings flag, a
 * self-activated-only flag and the list of move rules.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Node
{
    /// <summary>
    /// Contract for set auto move client settings service parameters
    /// </summary>
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    public sealed class SetAutoMoveClientsSettingsParam
    {
        /// <summary>
        /// The property is named DateTime after its own type; C# allows this, and the element is
        /// written as DateTime.
        /// </summary>
        [DataMember]
        public DateTime DateTime { get; set; }
        [DataMember]
        public int ClientAutoMoveInterval { get; set; }
        /// <summary>
        /// ClientAutoMoveInterval and Interval are two separate ints with no units stated here.
        /// </summary>
        [DataMember]
        public int Interval { get; set; }
        [DataMember]
        public bool UseDefaultSettings { get; set; }
        [DataMember]
        public bool MoveOnlySelfActivated { get; set; }
        /// <summary>
        /// The same rule type used by TriggerAutoMoveClientsParam, so a rule list can be passed
        /// between the two.
        /// </summary>
        [DataMember]
        public List<MoveClientRule> Rules { get; set; }
    }
}
