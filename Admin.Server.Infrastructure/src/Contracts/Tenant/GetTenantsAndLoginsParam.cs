/*
 * Carries a single flag for a tenants-and-logins query; an omitted NoLogin deserializes as false.
 */
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Tenant
{
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    public sealed class GetTenantsAndLoginsParam
    {
        [DataMember]
        public bool NoLogin { get; set; }
    }
}
