/*
 * Pairs a list of firewall profiles with one FirewallSettings object so that both travel as a
 * single data contract.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Firewall
{
    [DataContract]
    public class FirewallDefaultsViewData
    {
        [DataMember]
        public List<ProfileItemData> Profiles { get; set; }

        [DataMember]
        public FirewallSettings RuleSetItem { get; set; }
    }
}
