/*
 * Serializable netgroup entry holding machine, assigned server and server names. NetgroupIDParam
 * builds an identifier from ServerName and NetgroupID and keeps it out of serialization.
 */
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Netgroups
{
    [DataContract]
    public sealed class NetgroupMmsItem
    {
        private IDParam? _idParam;

        [DataMember]
        public string MachineName { get; set; }

        [DataMember]
        public string AssignedServer { get; set; }

        [DataMember]
        public int NetgroupID { get; set; }

        [DataMember]
        public string ServerName { get; set; }

        /// <summary>
        /// The identifier is built on first read and then cached, so later changes to ServerName or
        /// NetgroupID do not change the returned value.
        /// </summary>
        [XmlIgnore]
        [IgnoreDataMember]
        public IDParam NetgroupIDParam => (this._idParam ?? (this._idParam = new IDParam(this.ServerName, this.NetgroupID))).Value;
    }
}
