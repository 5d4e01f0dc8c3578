/*
 * Describes one firewall profile by server name, numeric ID, name, description and a nullable
 * stealth-mode flag.
 */
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Firewall
{
    [DataContract]
    public class FirewallProfileItem
    {
        [DataMember]
        public int? ID { get; set; }

        [DataMember]
        public string ServerName { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public bool? StealthModeActive { get; set; }

        /// <summary>
        /// Built anew on every read from ServerName and ID.Value, so reading it while ID is null
        /// throws InvalidOperationException. Both serializers skip it.
        /// </summary>
        [XmlIgnore, IgnoreDataMember]
        public IDParam IDParam { get => new IDParam(ServerName, ID.Value); }
    }
}
