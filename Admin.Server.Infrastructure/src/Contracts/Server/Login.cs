/*
 * One login account: access and login type codes, id, name, password, and the tenants it is linked
 * to.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Server
{
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    public sealed class Login
    {
        [DataMember]
        public int AccessType { get; set; }
        [DataMember]
        public long Id { get; set; }
        [DataMember]
        public int LoginType { get; set; }
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string Password { get; set; }
        /// <summary>
        /// Tenants is typed as IEnumerable, so the serializer enumerates whatever concrete
        /// collection is assigned to it.
        /// </summary>
        [DataMember]
        public IEnumerable<LoginTenant> Tenants { get; set; }
    }
}
