/*
 * A request that applies one application control settings object to a list of netgroup ids, with a
 * flag for whether it applies for the group.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Policy
{
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    public sealed class ApplyAppCtrlSettingsParam
    {
        [DataMember]
        public bool ApplyForGroup { get; set; }
        [DataMember]
        public List<int> NetgroupIds { get; set; }
        [DataMember]
        public AppCtrlSettings Settings { get; set; }
    }
}
