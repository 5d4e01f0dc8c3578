/*
 * Serializable contract for a named mail group with an optional ID and a single Recipients string.
 * ToString concatenates all three, and null values print as empty text, e.g. "ID: , Name: x,
 * Recipients: ".
 */
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Report {
    [System.Serializable]
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    public sealed class MailGroupItem {
        [DataMember]
        public int? ID { get; set; }
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string Recipients { get; set; }

        public override string ToString() {
            return "ID: " + ID + ", Name: " + Name + ", Recipients: " + Recipients;
        }
    }
}
