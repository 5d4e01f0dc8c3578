/*
 * Non-nullable conflict flags for signature-update settings, nested as
 * ClientConflictSettings.ClientUpdateConflicts. Several names pair with ClientSigUpdateSettings
 * members, such as UpdateTypeConflict with UpdateType; the internet-login and proxy flags have no
 * matching member there.
 */
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Protection
{
  [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
  public sealed class ClientUpdateConflicts
  {
    [DataMember]
    public bool CheckVersionConflict { get; set; }

    [DataMember]
    public bool InternetLoginNameConflict { get; set; }

    [DataMember]
    public bool InternetLoginPasswordConflict { get; set; }

    [DataMember]
    public bool LoginPasswordConflict { get; set; }

    [DataMember]
    public bool LoginUserNameConflict { get; set; }

    [DataMember]
    public bool ProxyPortConflict { get; set; }

    [DataMember]
    public bool ProxyServerConflict { get; set; }

    [DataMember]
    public bool ScheduleTypeConflict { get; set; }

    [DataMember]
    public bool UpdateTypeConflict { get; set; }

    [DataMember]
    public bool UseMmsLoginConflict { get; set; }

    [DataMember]
    public bool UseProxyServerConflict { get; set; }
  }
}
