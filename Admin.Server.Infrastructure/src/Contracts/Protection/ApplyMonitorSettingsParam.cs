using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Protection
{
  /// <summary>
  /// Unlike the e-mail and web requests, this one has ApplyForGroup, which reads as false when the
  /// member is missing.
  /// </summary>
  [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
  public sealed class ApplyMonitorSettingsParam
  {
    /// <summary>
    /// True if the netgroup is a group, false otherwise.
    /// </summary>
    [DataMember]
    public bool ApplyForGroup { get; set; }

    /// <summary>
    /// The list of ids of netgroup entities to assign the settings to.
    /// </summary>
    [DataMember]
    public List<int> NetgroupIds { get; set; }

    /// <summary>
    /// The settings to be assigned to the netgroups.
    /// </summary>
    [DataMember]
    public MonitorSettings PayLoad { get; set; }
  }
}
