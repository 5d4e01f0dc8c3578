/*
 * Has the same members as BeastWhitelistItem but is a separate type. Its contract name therefore
 * differs, and the two types cannot be swapped on the wire.
 */
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Protection
{
  [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
  public sealed class BehaviorBlockerWhitelistItem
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
