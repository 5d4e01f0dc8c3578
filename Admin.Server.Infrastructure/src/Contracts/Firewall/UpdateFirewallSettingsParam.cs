/*
 * Request contract pairing one FirewallSettings value with the list of netgroup ids it is sent
 * for.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Firewall
{
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    public sealed class UpdateFirewallSettingsParam
    {
        [DataMember]
        public FirewallSettings Settings { get; set; }

        [DataMember]
        public List<int> NetgroupIds { get; set; }
    }
}
