/*
 * Data contract for update server access: an optional region code, nested ProxySettings, two
 * username and password pairs (one prefixed Xdr), and an optional version-check flag.
 */
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Update
{
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    public sealed class UpdateServerSettings
    {
        [DataMember]
        public int? UpdateRegion { get; set; }
        [DataMember]
        public ProxySettings ProxySettings { get; set; }
        [DataMember]
        public string Username { get; set; }
        [DataMember]
        public string Password { get; set; }
        [DataMember]
        public bool? VersionCheck { get; set; }
        [DataMember]
        public string XdrUsername { get; set; }
        [DataMember]
        public string XdrPassword { get; set; }
    }
}
