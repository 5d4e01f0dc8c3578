/*
 * Carries one row of a patch overview page between server and console: the client, group and
 * server a patch state belongs to, the patch's descriptive data, its criticality and client state,
 * and yes/no flags. Only the data members are serialized; the two key properties are rebuilt from
 * them after deserialization.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Settings;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Patching
{
    /// <summary>
    /// The state of one patch on one client.
    /// </summary>
    [DataContract]
    public class PatchingOverviewItem
    {
        [DataMember] public int NetgroupID { get; set; }

        [DataMember] public string MachineName { get; set; }

        /// <summary>
        /// Shared by both computed keys below, so a row's patch key and machine key always name the
        /// same server.
        /// </summary>
        [DataMember] public string ServerName { get; set; }

        [DataMember] public int PatchID { get; set; }

        [DataMember] public string PatchTitle { get; set; }

        [DataMember] public string PatchProduct { get; set; }

        [DataMember] public string PatchVendor { get; set; }

        [DataMember] public DateTime ReleaseDate { get; set; }

        [DataMember] public TabPpxpls.Criticality Criticality { get; set; }

        /// <summary>
        /// Nullable, unlike the other enum member, so a row can carry no state value at all;
        /// readers must check HasValue.
        /// </summary>
        [DataMember] public TabPpxclientpatchstate.State? State { get; set; }

        [DataMember] public bool IsPatch { get; set; }

        [DataMember] public bool IsBlacklisted { get; set; }

        [DataMember] public bool IsWithdrawn { get; set; }

        [DataMember] public bool CanUninstall { get; set; }

        [DataMember] public bool HasDetails { get; set; }

        /// <summary>
        /// Built from ServerName and PatchID on each read. Not serialized.
        /// </summary>
        [IgnoreDataMember, XmlIgnore]
        public IDParam PatchIDParam => new IDParam(ServerName, PatchID);

        /// <summary>
        /// Built from ServerName and MachineName on each read. Not serialized.
        /// </summary>
        [IgnoreDataMember, XmlIgnore]
        public NameParam MachineNameParam => new NameParam(ServerName, MachineName);
    }
}
