/*
 * Serializable argument for assigning an AD group, identified by AdServer, AdDomain and AdGuid, to
 * a netgroup through a named server. It also carries remote credentials, a language code and the
 * AutoClientSetup flag.
 */
using System;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    [DataContract]
    public sealed class AssignAdGroupParam
    {
        [DataMember]
        public String ServerName { get; set; }
        [DataMember]
        public String RemoteUsername { get; set; }
        [DataMember]
        public String RemotePassword { get; set; }
        [DataMember]
        public String AdServer { get; set; }
        [DataMember]
        public String AdDomain { get; set; }
        /// <summary>
        /// A plain Int32, so an unset value arrives as 0.
        /// </summary>
        [DataMember]
        public Int32 NetgroupId { get; set; }
        [DataMember]
        public String AdGuid { get; set; }
        [DataMember]
        public String LanguageCode { get; set; }
        [DataMember]
        public Boolean AutoClientSetup { get; set; }
    }
}
