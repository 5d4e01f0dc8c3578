/*
 * Request contract that pairs a list of netgroup ids with one EMailSettings payload. Either member
 * may arrive null.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Protection
{
  [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
  public sealed class ApplyEMailSettingsParam
  {
    [DataMember]
    public List<int> NetgroupIds { get; set; }

    [DataMember]
    public EMailSettings PayLoad { get; set; }
  }
}
