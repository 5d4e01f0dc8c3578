/*
 * Describes a tenant by id, name, description, custom identifier, Regnumber, an optional GUID and
 * the last change date, plus its login users as TenantLogin entries.
 */
using System;
using System.Runtime.Serialization;
using System.Collections.Generic;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Tenant
{
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    public sealed class TenantContract
    {
        [DataMember]
        public string CustomIdentifier { get; set; }
        [DataMember]
        public string Description { get; set; }
        [DataMember]
        public long Id { get; set; }
        [DataMember]
        public DateTime LastChangeDate { get; set; }
        [DataMember]
        public IEnumerable<TenantLogin> LoginUsers { get; set; }
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public Guid? DalnoLio365Id { get; set; }
        [DataMember]
        public string Regnumber { get; set; }
    }

    /// <summary>
    /// A minimal login reference holding only the id and user name, without the password that Login
    /// carries.
    /// </summary>
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    public sealed class TenantLogin
    {
        [DataMember]
        public long Id { get; set; }
        [DataMember]
        public string UserName { get; set; }
    }
}
