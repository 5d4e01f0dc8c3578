/*
 * A request that applies one content control settings object to each listed netgroup id; unlike
 * the app and device requests, it has no ApplyForGroup flag.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Policy
{
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    public sealed class ApplyContentCtrlSettingsParam
    {
        [DataMember]
        public List<int> NetgroupIds { get; set; }
        [DataMember]
        public ContentCtrlSettings Settings { get; set; }
    }
}
