/*
 * Data contract for one profile entry: its integer ID, name, server name and an optional tenant
 * ID.
 */
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    [DataContract]
    public class ProfileItemData
    {
        [DataMember]
        public int ID { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string ServerName { get; set; }

        [DataMember]
        public long? TenantId { get; set; }
    }
}
