/*
 * Describes one server for the admin side: its name, group id and type, versions, update state,
 * authorization and assigned-client count. A static Convert builds it from a ServerOverviewItem
 * plus a separately given server name. NetgroupIDParam pairs ServerName with NetgroupID, builds
 * the pair once on first read and then caches it.
 */
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Server;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabDeviceidentity;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabMms;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabNetgroup;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.ServerSettings
{
    [DataContract]
    public class ServerItem
    {
        [DataMember]
        public int NumberOfAssignedClients { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string ServerName { get; set; }

        [DataMember]
        public int NetgroupID { get; set; }

        /// <summary>
        /// Null until NetgroupIDParam is first read; after that it holds the cached pair.
        /// </summary>
        private IDParam? _netgroupIDParam;

        /// <summary>
        /// The pair is built from ServerName and NetgroupID on first read and then kept. If either
        /// property changes later, the cached value still reflects the old one. The attributes keep
        /// it out of both XML and data-contract serialization.
        /// </summary>
        [XmlIgnore, IgnoreDataMember]
        public IDParam NetgroupIDParam => _netgroupIDParam ?? (_netgroupIDParam = new IDParam(ServerName, NetgroupID)).Value;

        [DataMember]
        public NetgroupType ServerType { get; set; }

        [DataMember]
        public DateTime? LastAccessUtc { get; set; }

        [DataMember]
        public string ProgramVersion { get; set; }

        [DataMember]
        public List<string> Engine1Versions { get; set; }

        [DataMember]
        public List<string> Engine2Versions { get; set; }

        [DataMember]
        public string ClientUpdateVersion { get; set; }

        [DataMember]
        public DateTime? ProgramUpdateDate { get; set; }

        [DataMember]
        public ProgramUpdateState? ProgramUpdateState { get; set; }

        [DataMember]
        public bool Authorized { get; set; }

        [DataMember]
        public bool? AllowAutoUpdate { get; set; }

        [DataMember]
        public UnauthorizedReason UnauthorizedReason { get; set; }

        /// <summary>
        /// serverName is taken as its own argument and stored in ServerName, because the overview
        /// item's own fields fill the rest. The two enum casts convert by underlying numeric value,
        /// so the two enum types must use matching numbers for each member. item must be non-null.
        /// </summary>
        public static ServerItem Convert(ServerOverviewItem item, string serverName)
        {
            return new ServerItem()
            {
                Authorized = item.Authorized,
                Name = item.Name,
                LastAccessUtc = item.LastAccessUtc,
                ProgramVersion = item.ProgramVersion,
                NetgroupID = item.NetgroupId,
                AllowAutoUpdate = item.AllowAutoUpdate,
                ClientUpdateVersion = item.ClientUpdateVersion,
                Engine1Versions = item.Engine1Versions,
                Engine2Versions = item.Engine2Versions,
                NumberOfAssignedClients = item.NumberOfAssignedClients,
                ProgramUpdateDate = item.ProgramUpdateDate,
                ProgramUpdateState = (ProgramUpdateState?)item.ProgramUpdateState,
                ServerType = item.NetgroupType,
                UnauthorizedReason = (Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabDeviceidentity.UnauthorizedReason)item.UnauthorizedReason,
                ServerName = serverName
            };
        }
    }
}
