/*
 * Data contract for one infection tally: a count and a name, with the server, tenant and netgroup
 * ID it belongs to.
 */
using System.Runtime.Serialization;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Tenant;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Statistic
{
    [DataContract]
    public class InfectionInfo
    {
        [DataMember]
        public int Count { get; set; }
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string ServerName { get; set; }
        [DataMember]
        public TenantItem Tenant { get; set; }
        [DataMember]
        public int NetgroupId { get; set; }
    }
}
