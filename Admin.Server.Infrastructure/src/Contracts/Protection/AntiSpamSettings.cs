/*
 * Data contract holding anti-spam options: prefixes, a language and undef flags for the two
 * message kinds. AntiSpamSettingsParam wraps it as its PayLoad.
 */
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Protection
{
  [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
  public sealed class AntiSpamSettings
  {
    /// <summary>
    /// Nullable, so null is a third state here next to true and false; the other flags default to
    /// false.
    /// </summary>
    [DataMember]
    public bool? Enabled { get; set; }

    [DataMember]
    public string Language { get; set; }

    [DataMember]
    public bool PossibleSpamMessageUndef { get; set; }

    [DataMember]
    public string PossibleSpamPrefix { get; set; }

    [DataMember]
    public bool SpamMessageUndef { get; set; }

    [DataMember]
    public string SpamPrefix { get; set; }
  }
}
