/*
 * One content control category, keyed by a tag string, with nullable enabled and conflict flags so
 * either flag can be absent from a message.
 */
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Policy
{
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    public sealed class ContentCtrlCategory
    {
        [DataMember]
        public string CategoryTag { get; set; }
        [DataMember]
        public bool? IsConflict { get; set; }
        [DataMember]
        public bool? IsEnabled { get; set; }
    }
}
