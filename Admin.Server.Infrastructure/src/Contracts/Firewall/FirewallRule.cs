/*
 * Data contract describing a single firewall rule as flat members. Access, direction, priority,
 * protocol and use case are raw ints. Ports, IP range ends and application lists are strings,
 * start and end times are nullable, and the rest are bool flags. Nothing here validates values, so
 * a port or IP string passes as any text. Members carry no explicit Order, so the serializer
 * writes them alphabetically by name, which here matches their declaration order.
 */
using System.Runtime.Serialization;
using System;


namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Firewall
{
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    public sealed class FirewallRule
    {
        [DataMember]
        public int Access { get; set; }

        [DataMember]
        public bool Active { get; set; }

        [DataMember]
        public bool Added { get; set; }

        [DataMember]
        public string ApplicationNames { get; set; }

        [DataMember]
        public int Days { get; set; }

        [DataMember]
        public bool Deleted { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public int Direction { get; set; }

        [DataMember]
        public string EndPort { get; set; }

        [DataMember]
        public DateTime? EndTime { get; set; }

        /// <summary>
        /// Nullable, so a rule can be sent with no id at all; a plain int would arrive as 0
        /// instead.
        /// </summary>
        [DataMember]
        public int? Id { get; set; }

        [DataMember]
        public string IpRangeEnd { get; set; }

        [DataMember]
        public string IpRangeStart { get; set; }

        [DataMember]
        public bool Modified { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public bool PreventEditing { get; set; }

        [DataMember]
        public int Priority { get; set; }

        [DataMember]
        public int Protocol { get; set; }

        [DataMember]
        public string ReferenceApplications { get; set; }

        [DataMember]
        public string StartPort { get; set; }

        [DataMember]
        public DateTime? StartTime { get; set; }

        [DataMember]
        public int UseCase { get; set; }
    }
}
