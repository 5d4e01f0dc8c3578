/*
 * Pairs a SyncSettings object with the single netgroup id it belongs to.
 */
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Server
{
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    public class SyncSettingsParam
    {
        [DataMember]
        public SyncSettings SyncSettings { get; set; }
        [DataMember]
        public int NetgroupId { get; set; }
    }
}
