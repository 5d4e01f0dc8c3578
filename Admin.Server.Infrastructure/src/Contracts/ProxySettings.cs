/*
 * Data contract with proxy connection settings. Port is a string, and the flags are nullable
 * bools, so an unset value stays distinct from an explicit true or false; UpdateServerSettings
 * carries this type as a member.
 */
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts {
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    public sealed class ProxySettings {
        [DataMember]
        public string Username { get; set; }
        [DataMember]
        public string Password { get; set; }
        [DataMember]
        public string Port { get; set; }
        [DataMember]
        public bool? Enabled { get; set; }
        [DataMember]
        public string Server { get; set; }
        [DataMember]
        public bool? UseUserProxyServer { get; set; }
        [DataMember]
        public bool? IsSecondaryMms { get; set; }
    }
}
