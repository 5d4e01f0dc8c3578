/*
 * Request contract that pairs a list of netgroup ids with one WebSettings payload. Either member
 * may arrive null.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Protection
{
  [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
  public sealed class ApplyWebSettingsParam
  {
    [DataMember]
    public List<int> NetgroupIds { get; set; }

    [DataMember]
    public WebSettings PayLoad { get; set; }
  }
}
