/*
 * Carries, as a data contract, one merged MonitorSettings object, the clients that differ and one
 * boolean per monitor setting that is true when the selected clients disagree on it. Most members
 * follow the SettingNameConflict pattern, and the few that do not are marked below. A member
 * absent from incoming data keeps its default, false or null, so an unset flag reads as no
 * conflict.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Settings
{
    /// <summary>
    /// The monitor settings of the selected clients merged into one, with a flag for each
    /// setting whose value differs between them and the clients that differ.
    /// </summary>
    [DataContract]
    public class GetMonitorSettingsResult
    {
        /// <summary>
        /// Settings holds the one merged object; the flags below say which of its values are not
        /// shared by every selected client.
        /// </summary>
        [DataMember] public MonitorSettings Settings { get; set; }

        [DataMember] public bool SettingsApplied { get; set; }

        /// <summary>
        /// Nothing here initialises this list, so it can be null as well as empty.
        /// </summary>
        [DataMember] public List<DiffNetgroupItem> ConflictingClients { get; set; }

        /// <summary>
        /// Each ActionOn flag stands alone, so one set to true says nothing about the other three.
        /// </summary>
        [DataMember] public bool ActionOnExploitConflict { get; set; }

        [DataMember] public bool ActionOnInfectedArchiveConflict { get; set; }

        [DataMember] public bool ActionOnRansomwareConflict { get; set; }

        [DataMember] public bool ActionOnVirusConflict { get; set; }

        [DataMember] public bool AmsiEnabledConflict { get; set; }

        [DataMember] public bool AmsiNotifyUserEnabledConflict { get; set; }

        /// <summary>
        /// AppCtrlEnabled carries no Conflict suffix, unlike the members around it.
        /// </summary>
        [DataMember] public bool AppCtrlEnabled { get; set; }

        [DataMember] public bool BeastActionConflict { get; set; }

        [DataMember] public bool BeastAutoWhiteListEnabledConflict { get; set; }

        /// <summary>
        /// This flag is separate from BeastAutoWhiteListEnabledConflict, so the switch and its
        /// DateTime can conflict independently.
        /// </summary>
        [DataMember] public bool BeastAutoWhiteListEnabled_DateTimeConflict { get; set; }

        [DataMember] public bool BeastEnabledConflict { get; set; }

        [DataMember] public bool BehaviourBlockerActionConflict { get; set; }

        [DataMember] public bool BehaviourBlockerEnabledConflict { get; set; }

        [DataMember] public bool CheckNetworkAccessConflict { get; set; }

        [DataMember] public bool CheckSystemAreaOnMediaChangeConflict { get; set; }

        [DataMember] public bool CheckSystemAreaOnStartConflict { get; set; }

        /// <summary>
        /// ContainsCloseGapClient also lacks the Conflict suffix and sits apart from the
        /// per-setting flags.
        /// </summary>
        [DataMember] public bool ContainsCloseGapClient { get; set; }

        [DataMember] public bool DeepRayEnabledConflict { get; set; }

        [DataMember] public bool EnableAntiRansomwareConflict { get; set; }

        [DataMember] public bool EnableExploitProtectionConflict { get; set; }

        [DataMember] public bool EngineTypeConflict { get; set; }

        [DataMember] public bool FileTypesConflict { get; set; }

        [DataMember] public bool KeyboardGuardEnabledConflict { get; set; }

        [DataMember] public bool MonitorArchiveLimitConflict { get; set; }

        [DataMember] public bool MonitorEnabledConflict { get; set; }

        [DataMember] public bool MonitorFileLimitConflict { get; set; }

        [DataMember] public bool NotifyUserOnBeastDetectionConflict { get; set; }

        [DataMember] public bool NotifyUserOnDeepRayDetectionConflict { get; set; }

        [DataMember] public bool NotifyUserOnExploitConflict { get; set; }

        [DataMember] public bool NotifyUserOnInfectionConflict { get; set; }

        [DataMember] public bool NotifyUserOnRansomwareConflict { get; set; }

        [DataMember] public bool ScanArchivesConflict { get; set; }

        [DataMember] public bool ScanDialerSpywareRiskwareConflict { get; set; }

        [DataMember] public bool ScanEMailArchivesConflict { get; set; }

        [DataMember] public bool ScanModeConflict { get; set; }

        [DataMember] public bool TrayModeConflict { get; set; }

        [DataMember] public bool UseHeuristicConflict { get; set; }

        [DataMember] public bool UserMayChangeEMailOptionsConflict { get; set; }

        [DataMember] public bool UserMayChangeMonitorOptionsConflict { get; set; }

        [DataMember] public bool UserMayChangeWebOptionsConflict { get; set; }
    }
}
