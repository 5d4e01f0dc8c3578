/*
 * Links a login to one tenant by name and nullable id, so a tenant reference can arrive without an
 * id.
 */
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Server
{
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    public sealed class LoginTenant
    {
        [DataMember]
        public string TenantName { get; set; }
        [DataMember]
        public long? TenantId { get; set; }
    }
}
