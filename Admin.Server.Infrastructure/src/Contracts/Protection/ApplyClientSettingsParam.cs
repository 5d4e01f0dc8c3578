using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Protection
{
  /// <summary>
  /// Carries one ClientSettings payload for every listed netgroup. ApplyForGroup reads as false
  /// when absent, and NetgroupIds may be null or empty.
  /// </summary>
  [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
  public sealed class ApplyClientSettingsParam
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
    public ClientSettings PayLoad { get; set; }
  }
}
