/*
 * Carries a netgroup diff entry through both data contract and XML serialization. Convert builds
 * one from the server contract item plus a server name from the caller. IDParam is computed on
 * demand from ServerName and NetgroupID and then cached.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    using System.Runtime.Serialization;
    using System.Xml.Serialization;

    [DataContract]
    public class DiffNetgroupItem
    {
        /// <summary>
        /// Filled on the first read of IDParam and never reset, so later changes to ServerName or
        /// NetgroupID do not change the IDParam already returned.
        /// </summary>
        private IDParam? _idParam;

        [DataMember]
        public string Group { get; set; }

        [DataMember]
        public string GroupNetgroupTypes { get; set; }

        [XmlIgnore]
        [IgnoreDataMember]
        public IDParam IDParam => (_idParam ?? (_idParam = new IDParam(ServerName, NetgroupID))).Value;

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public int NetgroupID { get; set; }

        [DataMember]
        public Admin.Server.Infrastructure.Models.TabNetgroup.NetgroupType NetgroupType { get; set; }

        [DataMember]
        public string ServerName { get; set; }

        /// <summary>
        /// Sent over the data contract but left out of XML serialization.
        /// </summary>
        [XmlIgnore]
        [DataMember]
        public string Alias { get; set; }

        /// <summary>
        /// Excluded from both serializers, so a serialized copy comes back without TenantName.
        /// </summary>
        [XmlIgnore]
        [IgnoreDataMember]
        public string TenantName { get; set; }

        /// <summary>
        /// ServerName comes from the caller, not from the source item; TenantName is left null.
        /// </summary>
        public static DiffNetgroupItem Convert(Admin.Server.Infrastructure.Contracts.DiffNetgroupItem item, string serverName)
        {
            return new DiffNetgroupItem
            {
                Group = item.Group,
                GroupNetgroupTypes = item.GroupNetgroupTypes,
                Name = item.Name,
                Alias = item.Alias,
                NetgroupID = item.NetgroupId,
                NetgroupType = item.NetgroupType,
                ServerName = serverName,
            };
        }
    }
}
