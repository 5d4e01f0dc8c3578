using Dalnolio.AntiVirus.Business.Admin.Database.PolicyManager.Infrastructure;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.PolicyManager
{
    /// <summary>
    /// Application control settings for the selected clients. Each Conflict flag marks a value that
    /// differs across a multi-selection, which Settings alone cannot show.
    /// </summary>
    [DataContract]
    public class GetApplicationControlSettingsResult
    {
        [DataMember]
        public List<DiffNetgroupItem> ConflictingClients { get; set; }

        [DataMember]
        public bool SettingsApplied { get; set; }

        [DataMember]
        public ApplicationControlSettings Settings { get; set; }

        // When several Clients are multi-selected, this is set to true if the selected Clients have different values for the Mode.
        [DataMember]
        public bool ModeConflict { get; set; }

        // When several Clients are multi-selected, this is set to true if the selected Clients have different values for the State.
        [DataMember]
        public bool StateConflict { get; set; }

        /// <summary>
        /// Follows the same multi-selection rule as the other Conflict flags, here for the ask and
        /// notify value.
        /// </summary>
        [DataMember]
        public bool AskNotifyConflict { get; set; }

        [DataMember, IgnoreDataMember]
        public bool IsAppCtrlTurnOffByGuardSettings { get; set; }

        [DataMember, IgnoreDataMember]
        public bool IsUNCPathsTurnedOffByGuardSettings { get; set; }
    }
}
