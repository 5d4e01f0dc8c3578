/*
 * Describes one profile stored for a server as a data contract: its numeric ID, optional type, a
 * flag parameter, name and description. IDParam pairs ServerName with ID and is built on first
 * read. It is then cached in a field that neither serializer writes.
 */
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    [DataContract]
    public class ProfileItem
    {
        [DataMember]
        public int ID { get; set; }

        [DataMember]
        public String? ServerName { get; set; }

        [XmlIgnore]
        [IgnoreDataMember]
        private IDParam? _idParam;

        /// <summary>
        /// ServerName is passed with the null-forgiving operator, so it is expected to be set
        /// before the first read; the result is cached afterwards.
        /// </summary>
        [XmlIgnore]
        [IgnoreDataMember]
        public IDParam IDParam => (IDParam)(_idParam ?? (_idParam = new IDParam(this.ServerName!, this.ID))); // PRQA S 3985

        [DataMember]
        public TabProfile.Type? Type { get; set; }

        [DataMember]
        public FlagParam Flag { get; set; }

        [DataMember]
        public String? Description { get; set; }

        [DataMember]
        public String? Name { get; set; }
    }
}
