/*
 * Holds one machine's installation record as a data contract: status, install type, last and next
 * dates, error component and code, log and authorization flags, and the name of the server the
 * record came from. Convert builds an item from a database InstallInfo row plus a server name
 * supplied by the caller. NetgroupIDParam combines ServerName and NetgroupID into one IDParam on
 * demand.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Install;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabInstallinfo;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Server
{
    [DataContract]
    public class InstallInfoItem
    {
        /// <summary>
        /// Cache behind NetgroupIDParam. It is not a data member, so it starts empty again after
        /// deserialization.
        /// </summary>
        private IDParam? _idParam;

        [DataMember]
        public string ServerName { get; set; }

        [XmlIgnore]
        [IgnoreDataMember]
        public IDParam NetgroupIDParam => _idParam ?? (_idParam = new IDParam(ServerName, NetgroupID)).Value;

        [DataMember]
        public string MachineName { get; set; }

        [DataMember]
        public bool HasLog { get; set; }

        [DataMember]
        public int NetgroupID { get; set; }

        [DataMember]
        public InstallStatus Status { get; set; }

        [DataMember]
        public DateTime? LastChange { get; set; }

        [DataMember]
        public DateTime? NextInstallationDate { get; set; }

        [DataMember]
        public InstallType InstallType { get; set; }

        [DataMember]
        public ErrorFacility? Component { get; set; }

        [DataMember]
        public int? ErrorCode { get; set; }

        [DataMember]
        public bool Authorized { get; set; }

        public static InstallInfoItem Convert(InstallInfo value, string serverName)
        {
            // The numeric codes are cast straight to the enums, and C# casts do not check that a
            // number is a defined member. A null Component stays null instead of becoming a
            // default enum value.
            return new InstallInfoItem
            {
                ServerName = serverName,
                InstallType = (InstallType)value.InstallType,
                NetgroupID = value.NetgroupId,
                MachineName = value.MachineName,
                Authorized = value.Authorized,
                Component = value.Component == null ? (ErrorFacility?)null : (ErrorFacility)value.Component,
                ErrorCode = value.ErrorCode,
                HasLog = value.HasLog,
                LastChange = value.LastChange,
                NextInstallationDate = value.NextInstallationDate,
                Status = (InstallStatus)value.Status
            };
        }
    }
}
