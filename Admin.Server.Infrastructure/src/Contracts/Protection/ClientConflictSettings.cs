/*
 * Boolean conflict flags, with the update-related ones grouped in a nested ClientUpdateConflicts
 * object. Many names pair with a ClientSettings member plus a Conflict suffix; for example,
 * RebootModeConflict sits beside ClientSettings.RebootMode. All flags are non-nullable, so any
 * flag absent from a message reads as false. Adding a matching setting to ClientSettings means
 * adding its flag here and keeping the name pairing.
 */
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Protection
{
  [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
  public sealed class ClientConflictSettings
  {
    [DataMember]
    public bool AllowClientIUpdateConflict { get; set; }

    [DataMember]
    public bool AllowQuarantineConflict { get; set; }

    [DataMember]
    public bool AllowScanjobConflict { get; set; }

    [DataMember]
    public bool AssignedServerConflict { get; set; }

    [DataMember]
    public bool AssignedRemoteScanServerConflict { get; set; }

    [DataMember]
    public bool AutoUpdateProgramConflict { get; set; }

    [DataMember]
    public bool AutoUpdateVirusDBConflict { get; set; }

    [DataMember]
    public bool BackgroundScanEnabledConflict { get; set; }

    /// <summary>
    /// This is a reference rather than a flag, so it can be null; readers must check it before
    /// reading its members.
    /// </summary>
    [DataMember]
    public ClientUpdateConflicts ClientUpdateConflicts { get; set; }

    [DataMember]
    public bool EnablePasswordProtectionConflict { get; set; }

    [DataMember]
    public bool MiiEnabledConflict { get; set; }

    [DataMember]
    public bool PasswordConflict { get; set; }

    [DataMember]
    public bool RebootModeConflict { get; set; }

    [DataMember]
    public bool TrayIconModeConflict { get; set; }

    [DataMember]
    public bool UserMayChangeEMailConflict { get; set; }

    [DataMember]
    public bool UserMayChangeGuardConflict { get; set; }

    [DataMember]
    public bool UserMayChangeWebConflict { get; set; }

    /// <summary>
    /// The proxy flags sit beside the ClientSettings.ProxySettings object, not inside
    /// ClientUpdateConflicts, even though that type has its own ProxyPort and ProxyServer flags.
    /// </summary>
    [DataMember]
    public bool ProxyUsernameConflict { get; set; }

    [DataMember]
    public bool ProxyPasswordConflict { get; set; }

    [DataMember]
    public bool ProxyPortConflict { get; set; }

    [DataMember]
    public bool ProxyServerConflict { get; set; }

    [DataMember]
    public bool UseProxyServerConflict { get; set; }

    [DataMember]
    public bool UseUserProxyServerConflict { get; set; }
  }
}
