/*
 * Carries the inputs for adding a group as a data contract: the new group's name, the parent
 * netgroup id it goes under, and a flag for assigning the parent's settings.
 */
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Node
{
    /// <summary>
    /// Contract for add group service parameters
    /// </summary>
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    public sealed class AddGroupParam
    {
        [DataMember]
        public string GroupName { get; set; }
        [DataMember]
        public int ParentNetgroupId { get; set; }
        [DataMember]
        public bool AssignParentSettings { get; set; }
    }
}
