using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Settings
{
    /// <summary>
    /// The web protection settings of the selected clients merged into one, with a flag for each
    /// setting whose value differs between them and the clients that differ.
    /// </summary>
    [DataContract]
    public class GetWebSettingsResult
    {
        [DataMember] public WebSettings Settings { get; set; }

        [DataMember] public bool SettingsApplied { get; set; }

        [DataMember] public List<DiffNetgroupItem> ConflictingClients { get; set; }

        [DataMember] public bool AVAuditSizeLimitSizeConflict { get; set; }

        [DataMember] public bool AccessControlEnabledConflict { get; set; }

        [DataMember] public bool ContentControlEnabledConflict { get; set; }

        [DataMember] public bool EnableBankGuardConflict { get; set; }

        [DataMember] public bool HttpAVScanSizeLimitConflict { get; set; }

        [DataMember] public bool HttpAvoidTimeoutConflict { get; set; }

        [DataMember] public bool HttpPortConflict { get; set; }

        [DataMember] public bool HttpScanEnabledConflict { get; set; }

        [DataMember] public bool WebExtensionEnabledConflict { get; set; }
    }
}
