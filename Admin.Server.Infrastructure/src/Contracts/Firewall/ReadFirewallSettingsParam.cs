/*
 * Request contract with a list of netgroup ids and an optional selected netgroup id; nothing here
 * requires the selected id to appear in the list.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Firewall
{
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    public sealed class ReadFirewallSettingsParam
    {
        [DataMember]
        public List<int> NetgroupIds { get; set; }

        [DataMember]
        public int? SelectedNetgroupId { get; set; }
    }
}
