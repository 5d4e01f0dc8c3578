/*
 * Moves a single netgroup, given by id, under the target netgroup id.
 */
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Node
{
    /// <summary>
    /// Contract for move group service parameters
    /// </summary>
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    public sealed class MoveGroupParam
    {
        [DataMember]
        public int NetgroupId { get; set; }
        [DataMember]
        public int TargetNetgroupId { get; set; }

    }
}
