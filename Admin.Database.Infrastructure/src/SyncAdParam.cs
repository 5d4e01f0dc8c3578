/*
 * Serializable data contract pairing a server name with a netgroup ID.
 */
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    [DataContract]
    public sealed class SyncAdParam
    {
        [DataMember]
        public string ServerName { get; set; }

        [DataMember]
        public int NetgroupId { get; set; }
    }
}
