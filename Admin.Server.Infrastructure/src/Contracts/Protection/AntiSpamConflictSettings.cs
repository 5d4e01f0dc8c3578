/*
 * Four boolean flags exchanged as a data contract. They are non-nullable, so any member missing
 * from an incoming message deserializes to false.
 */
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Protection
{
  [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
  public sealed class AntiSpamConflictSettings
  {
    [DataMember]
    public bool EnabledGroupConflict { get; set; }

    [DataMember]
    public bool PossibleSpamPrefixGroupConflict { get; set; }

    [DataMember]
    public bool SettingsApplied { get; set; }

    [DataMember]
    public bool SpamPrefixGroupConflict { get; set; }
  }
}
