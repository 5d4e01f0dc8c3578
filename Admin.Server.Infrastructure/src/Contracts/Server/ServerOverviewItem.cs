/*
 * One row of a server overview: netgroup id and type, authorization state with a reason code,
 * program and client update versions, engine version lists, last access time and the number of
 * assigned clients.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabNetgroup;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Server
{
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    public sealed class ServerOverviewItem
    {
        [DataMember]
        public Boolean? AllowAutoUpdate { get; set; }
        [DataMember]
        public bool Authorized { get; set; }
        [DataMember]
        public string ClientUpdateVersion { get; set; }
        [DataMember]
        public List<string> Engine1Versions { get; set; }
        [DataMember]
        public List<string> Engine2Versions { get; set; }
        /// <summary>
        /// The name says UTC, but a DateTime carries its own Kind, and nothing here enforces it.
        /// </summary>
        [DataMember]
        public DateTime? LastAccessUtc { get; set; }
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public int NetgroupId { get; set; }
        /// <summary>
        /// NetgroupType is reached through the using static import of TabNetgroup, so its values
        /// are defined in the models layer.
        /// </summary>
        [DataMember]
        public NetgroupType NetgroupType { get; set; }
        [DataMember]
        public int NumberOfAssignedClients { get; set; }
        [DataMember]
        public DateTime? ProgramUpdateDate { get; set; }
        [DataMember]
        public int? ProgramUpdateState { get; set; }
        [DataMember]
        public string ProgramVersion { get; set; }
        [DataMember]
        public int UnauthorizedReason { get; set; }
    }
}
