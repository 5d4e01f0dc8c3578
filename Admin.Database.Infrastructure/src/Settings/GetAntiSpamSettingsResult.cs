using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Settings
{
    /// <summary>
    /// The anti-spam settings of the selected clients merged into one, with a flag for each
    /// setting whose value differs between them and the clients that differ.
    /// </summary>
    [DataContract]
    public class GetAntiSpamSettingsResult
    {
        [DataMember] public AntiSpamSettings Settings { get; set; }

        [DataMember] public bool SettingsApplied { get; set; }

        [DataMember] public List<DiffNetgroupItem> ConflictingClients { get; set; }

        [DataMember] public bool EnabledGroupConflict { get; set; }

        [DataMember] public bool PossibleSpamPrefixGroupConflict { get; set; }

        [DataMember] public bool SpamPrefixGroupConflict { get; set; }
    }
}
