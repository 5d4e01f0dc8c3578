/*
 * Data contract for one netgroup entry: its group, a GroupNetgroupTypes string, name, alias,
 * numeric NetgroupId and a NetgroupType.
 */
using System.Runtime.Serialization;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts
{
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    public sealed class DiffNetgroupItem
    {
        [DataMember]
        public string Group { get; set; }
        [DataMember]
        public string GroupNetgroupTypes { get; set; }
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string Alias { get; set; }
        [DataMember]
        public int NetgroupId { get; set; }
        /// <summary>
        /// Uses the TabNetgroup model's nested NetgroupType directly, so no mapping step sits
        /// between model and contract.
        /// </summary>
        [DataMember]
        public TabNetgroup.NetgroupType NetgroupType { get; set; }
    }
}
