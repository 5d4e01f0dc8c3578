/*
 * Data contract for one whitelist entry that identifies an application by path and hash, with an
 * int ID. TenantId is nullable.
 */
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Protection
{
  [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
  public sealed class BeastWhitelistItem
  {
    [DataMember]
    public string ApplicationPath { get; set; }

    [DataMember]
    public string Hash { get; set; }

    [DataMember]
    public int ID { get; set; }

    [DataMember]
    public long? TenantId { get; set; }
  }
}
