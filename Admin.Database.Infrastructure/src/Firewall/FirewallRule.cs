/*
 * Models one firewall rule: its name, access, protocol, direction, port and IP range strings, time
 * window, days and applications, plus the Added, Modified and Deleted flags. A copy constructor,
 * Equals and GetHashCode all use the same nineteen fields. That field set leaves out ServerName
 * and the three change flags, so a copy always compares equal to its source. An IDParam keyed by
 * server name and ID is built lazily and cached, and no serializer sees it.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabPolicy;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Firewall
{
    [DataContract]
    public class FirewallRule
    {
        [DataMember]
        public int? ID { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string ServerName { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public UseCase UseCase { get; set; }

        [DataMember]
        public Access Access { get; set; }

        [DataMember]
        public string ApplicationNames { get; set; }

        [DataMember]
        public string StartPort { get; set; }

        [DataMember]
        public string EndPort { get; set; }

        [DataMember]
        public Protocol Protocol { get; set; }

        [DataMember]
        public Direction Direction { get; set; }

        [DataMember]
        public DateTime? StartTime { get; set; }

        [DataMember]
        public DateTime? EndTime { get; set; }

        [DataMember]
        public Days Days { get; set; }

        [DataMember]
        public String ReferenceApplications { get; set; }

        [DataMember]
        public string IPRangeStart { get; set; }

        [DataMember]
        public string IPRangeEnd { get; set; }

        /// <summary>
        /// Added, Modified and Deleted are serialized but left out of copying, Equals and the hash,
        /// so two rules that differ only in these flags count as equal.
        /// </summary>
        [DataMember]
        public bool Added { get; set; }

        [DataMember]
        public bool Modified { get; set; }

        [DataMember]
        public bool Deleted { get; set; }

        [DataMember]
        public int Priority { get; set; }

        [DataMember]
        public bool Active { get; set; }


        /// <summary>
        /// IDParam is a value type, so a nullable field is used to cache it. A null field means the
        /// param has not been built yet.
        /// </summary>
        private IDParam? _idParam;
        [XmlIgnore, IgnoreDataMember]
        public IDParam IdParam
        {
            // Built on first read, then cached. A null ID becomes 0, so a rule with server "A" and
            // no ID gives IDParam("A", 0). Later changes to ServerName or ID do not refresh the
            // cached value.
            get => _idParam ?? (_idParam = new IDParam(ServerName, ID ?? default(int))).Value;
        }

        [DataMember]
        public bool PreventEditing { get; set; }

        /// <summary>
        /// Copies the nineteen fields that Equals compares. ServerName, the change flags and the
        /// cached IDParam are not copied, so the copy builds its own IdParam from its still-unset
        /// ServerName. A null argument leaves an all-default rule.
        /// </summary>
        public FirewallRule(FirewallRule other)
        {
            if (other != null)
            {
                ID = other.ID;
                Active = other.Active;
                Direction = other.Direction;
                Name = other.Name;
                Priority = other.Priority;
                Access = other.Access;
                Description = other.Description;
                UseCase = other.UseCase;
                StartPort = other.StartPort;
                EndPort = other.EndPort;
                Protocol = other.Protocol;
                StartTime = other.StartTime;
                EndTime = other.EndTime;
                Days = other.Days;
                ApplicationNames = other.ApplicationNames;
                ReferenceApplications = other.ReferenceApplications;
                IPRangeStart = other.IPRangeStart;
                IPRangeEnd = other.IPRangeEnd;
                PreventEditing = other.PreventEditing;
            }
        }

        /// <summary>
        /// Declaring the copy constructor removes the implicit parameterless one. This keeps `new
        /// FirewallRule()` and object initializers working.
        /// </summary>
        public FirewallRule()
        {
        }

        /// <summary>
        /// A reference match short-circuits the field checks. Strings compare by value, so the port
        /// strings "80" and "080" differ. The nullable StartTime and EndTime compare as equal when
        /// both are null.
        /// </summary>
        public override bool Equals(object obj) => obj is FirewallRule firewallRule &&
            (ReferenceEquals(this, obj) ||
                ID == firewallRule.ID &&
                Active == firewallRule.Active &&
                Direction == firewallRule.Direction &&
                Name == firewallRule.Name &&
                Priority == firewallRule.Priority &&
                Access == firewallRule.Access &&
                Description == firewallRule.Description &&
                UseCase == firewallRule.UseCase &&
                StartPort == firewallRule.StartPort &&
                EndPort == firewallRule.EndPort &&
                Protocol == firewallRule.Protocol &&
                StartTime == firewallRule.StartTime &&
                EndTime == firewallRule.EndTime &&
                Days == firewallRule.Days &&
                ApplicationNames == firewallRule.ApplicationNames &&
                ReferenceApplications == firewallRule.ReferenceApplications &&
                IPRangeStart == firewallRule.IPRangeStart &&
                IPRangeEnd == firewallRule.IPRangeEnd &&
                PreventEditing == firewallRule.PreventEditing);

        /// <summary>
        /// Hashes exactly the fields Equals compares. That keeps equal rules in the same hash
        /// bucket, and any field added to Equals must also be added here.
        /// </summary>
        public override int GetHashCode() => this.CalcHash(ID, Active, Direction, Name, Priority, Access, Description, UseCase,
            StartPort, EndPort, Protocol, StartTime, EndTime, Days, ApplicationNames, ReferenceApplications, IPRangeStart, IPRangeEnd, PreventEditing);
    }
}
