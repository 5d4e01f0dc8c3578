/*
 * Data contract for one anti-spam list entry: an Entry text plus Added, Deleted and IsUndef flags.
 * ID is nullable, so an entry can be sent before it has an id.
 */
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Protection
{
  [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
  public sealed class AntiSpamListItem
  {
    [DataMember]
    public bool Added { get; set; }

    [DataMember]
    public bool Deleted { get; set; }

    [DataMember]
    public string Entry { get; set; }

    [DataMember]
    public int? ID { get; set; }

    [DataMember]
    public bool IsUndef { get; set; }
  }
}
