/*
 * Request contract that pairs a list of netgroup ids with one AntiSpamSettings payload. The list
 * and the payload are separate references, and either may be null.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Protection
{
  [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
  public sealed class AntiSpamSettingsParam
  {
    [DataMember]
    public List<int> NetgroupIds { get; set; }

    [DataMember]
    public AntiSpamSettings PayLoad { get; set; }
  }
}
