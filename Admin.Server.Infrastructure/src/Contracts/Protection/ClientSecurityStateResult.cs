/*
 * Data contract reporting one client's state: the machine name, its NetgroupId, a State string and
 * an Error string, with flags for authorization, offline, signatures and monitor status.
 */
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Protection
{
  [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
  public sealed class ClientSecurityStateResult
  {
    [DataMember]
    public bool Authorized { get; set; }

    [DataMember]
    public string Error { get; set; }

    [DataMember]
    public bool IsOffline { get; set; }

    [DataMember]
    public bool IsSigOutOfDate { get; set; }

    [DataMember]
    public string MachineName { get; set; }

    [DataMember]
    public bool MonitorDisabled { get; set; }

    [DataMember]
    public string State { get; set; }

    /// <summary>
    /// Plain int with no enum mapping in this type. It is serialized as 0 when unset, so 0 cannot
    /// tell "no reason" from "missing".
    /// </summary>
    [DataMember]
    public int UnauthorizedReason { get; set; }

    [DataMember]
    public int NetgroupId { get; set; }

    /// <summary>
    /// Nullable, unlike the other flags here, so a missing answer stays distinct from false.
    /// </summary>
    [DataMember]
    public bool? HasLightAgentConnectionToRemoteScanServer { get; set; }

    [DataMember]
    public bool HasSyncProblems { get; set; }
  }
}
