/*
 * Defines one auto-move rule: priority, enabled flag, group and client text patterns, and integer
 * client and rule types.
 */
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Node
{
    /// <summary>
    /// Contract for move client rule
    /// </summary>
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    public class MoveClientRule
    {
        /// <summary>
        /// Plain int; the contract does not sort rules or reject two rules with the same priority.
        /// </summary>
        [DataMember]
        public int Priority { get; set; }
        [DataMember]
        public bool Enabled { get; set; }
        /// <summary>
        /// Both patterns are plain strings; nothing here checks their syntax.
        /// </summary>
        [DataMember]
        public string GroupPattern { get; set; }
        [DataMember]
        public string ClientPattern { get; set; }
        [DataMember]
        public int ClientType { get; set; }
        [DataMember]
        public int RuleType { get; set; }
    }
}
