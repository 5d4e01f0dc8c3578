/*
 * Data contract naming a server and the GUID of the process action to set.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    using System;
    using System.Runtime.Serialization;

    [DataContract]
    public class SetProcessActionParam
    {
        [DataMember]
        public string ServerName { get; set; }

        [DataMember]
        public Guid Guid { get; set; }
    }
}
