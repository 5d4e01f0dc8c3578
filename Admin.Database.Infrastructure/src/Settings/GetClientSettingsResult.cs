/*
 * Carries, as a data contract, one merged ClientSettings object together with a boolean per
 * setting that is true when the selected clients disagree on it, so a view can mark that setting
 * rather than show one value as shared. Besides the flags it carries the differing clients, the
 * MmsItems and RemoteScanServers lists and a nested ClientUpdateConflicts object. A member absent
 * from incoming data keeps its default, false for a flag and null for an object or list.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Settings
{
    /// <summary>
    /// The client settings of the selected clients merged into one, with a flag for each
    /// setting whose value differs between them and the clients that differ.
    /// </summary>
    [DataContract]
    public class GetClientSettingsResult
    {
        [DataMember] public ClientSettings Settings { get; set; }

        [DataMember] public bool SettingsApplied { get; set; }

        /// <summary>
        /// Nothing here initialises the lists, so each can be null as well as empty.
        /// </summary>
        [DataMember] public List<DiffNetgroupItem> ConflictingClients { get; set; }

        [DataMember] public bool AllowClientIUpdateConflict { get; set; }

        [DataMember] public bool AllowQuarantineConflict { get; set; }

        [DataMember] public bool AllowScanjobConflict { get; set; }

        [DataMember] public bool AssignedRemoteScanServerConflict { get; set; }

        [DataMember] public bool AssignedServerConflict { get; set; }

        [DataMember] public bool AutoUpdateProgramConflict { get; set; }

        [DataMember] public bool AutoUpdateVirusDBConflict { get; set; }

        [DataMember] public bool BackgroundScanEnabledConflict { get; set; }

        /// <summary>
        /// Update conflicts come as their own ClientUpdateConflicts object instead of single flags,
        /// so this member can be null where the flags default to false.
        /// </summary>
        [DataMember] public ClientUpdateConflicts ClientUpdateConflicts { get; set; }

        [DataMember] public bool EnablePasswordProtectionConflict { get; set; }

        [DataMember] public bool MiiEnabledConflict { get; set; }

        [DataMember] public List<MmsItem> MmsItems { get; set; }

        [DataMember] public bool PasswordConflict { get; set; }

        [DataMember] public bool ProxyPasswordConflict { get; set; }

        [DataMember] public bool ProxyPortConflict { get; set; }

        [DataMember] public bool ProxyServerConflict { get; set; }

        [DataMember] public bool ProxyUsernameConflict { get; set; }

        [DataMember] public bool RebootModeConflict { get; set; }

        [DataMember] public List<RemoteScanServer> RemoteScanServers { get; set; }

        [DataMember] public bool TrayIconModeConflict { get; set; }

        [DataMember] public bool UseProxyServerConflict { get; set; }

        [DataMember] public bool UseUserProxyServerConflict { get; set; }

        [DataMember] public bool UserMayChangeEMailConflict { get; set; }

        [DataMember] public bool UserMayChangeGuardConflict { get; set; }

        [DataMember] public bool UserMayChangeWebConflict { get; set; }
    }
}
