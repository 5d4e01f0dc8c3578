using Dalnolio.AntiVirus.Business.Admin.Database.PolicyManager.Infrastructure;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.PolicyManager
{
    /// <summary>
    /// Content control settings for the selected clients. The Conflict flags follow the same
    /// multi-selection rule as the other policy results.
    /// </summary>
    [DataContract]
    public class GetContentControlSettingsResult
    {
        [DataMember]
        public List<DiffNetgroupItem> ConflictingClients { get; set; }

        [DataMember]
        public bool SettingsApplied { get; set; }

        [DataMember]
        public WebContentSettings Settings { get; set; }

        // When several Clients are multi-selected, this is set to true if the selected Clients have different values for the listed item.
        [DataMember]
        public bool AskNotifyConflict { get; set; }

        [DataMember]
        public bool StateConflict { get; set; }
    }
}
