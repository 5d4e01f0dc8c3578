using Dalnolio.AntiVirus.Business.Admin.Database.PolicyManager.Infrastructure;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.PolicyManager
{
    /// <summary>
    /// Device control settings for the selected clients. Each Conflict flag marks a value on which
    /// a multi-selection differs.
    /// </summary>
    [DataContract]
    public class GetDeviceControlSettingsResult
    {
        [DataMember]
        public List<DiffNetgroupItem> ConflictingClients { get; set; }

        [DataMember]
        public bool SettingsApplied { get; set; }

        [DataMember]
        public DeviceControlSettings Settings { get; set; }

        // When several Clients are multi-selected, this is set to true if the selected Clients have different values for the Type.
        [DataMember]
        public bool TypeConflict { get; set; }

        [DataMember]
        public bool AskNotifyConflict { get; set; }
    }
}
