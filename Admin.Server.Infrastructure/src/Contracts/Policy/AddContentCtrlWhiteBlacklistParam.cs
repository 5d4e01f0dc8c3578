/*
 * Carries one URL with a description, an int profile type and the ids of the netgroups the entry
 * targets.
 */
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Policy
{
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    public sealed class AddContentCtrlWhiteBlacklistParam
    {
        [DataMember]
        public string Description { get; set; }
        [DataMember]
        public int[] NetgroupIds { get; set; }
        /// <summary>
        /// A plain int, and this contract enforces no range on it.
        /// </summary>
        [DataMember]
        public int ProfileType { get; set; }
        [DataMember]
        public string Url { get; set; }
    }
}
