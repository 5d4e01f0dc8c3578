/*
 * Has the same shape as the application control request but carries device control settings: a
 * group flag, the target netgroup ids and one settings object shared by all of them.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Policy
{
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    public sealed class ApplyDeviceCtrlSettingsParam
    {
        [DataMember]
        public bool ApplyForGroup { get; set; }
        [DataMember]
        public List<int> NetgroupIds { get; set; }
        [DataMember]
        public DeviceCtrlSettings Settings { get; set; }
    }
}
