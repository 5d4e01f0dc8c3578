/*
 * One flat row of the patching overview, sent through DataContract serialization. It joins the
 * client's NetgroupID and MachineName with the patch's identity, descriptive columns and
 * per-client flags.
 */
using System;
using System.Runtime.Serialization;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Patching
{
    /// <summary>
    /// The state of one patch on one client of the answering server.
    /// </summary>
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    public sealed class PatchingOverviewItemDto
    {
        [DataMember]
        public int NetgroupID { get; set; }

        [DataMember]
        public string MachineName { get; set; }

        [DataMember]
        public int PatchID { get; set; }

        [DataMember]
        public string PatchTitle { get; set; }

        [DataMember]
        public string PatchProduct { get; set; }

        [DataMember]
        public string PatchVendor { get; set; }

        [DataMember]
        public DateTime ReleaseDate { get; set; }

        [DataMember]
        public TabPpxpls.Criticality Criticality { get; set; }

        /// <summary>
        /// State is the only nullable member, so it can travel as null, while every other value
        /// member always carries a value, such as false or DateTime.MinValue when unset.
        /// </summary>
        [DataMember]
        public TabPpxclientpatchstate.State? State { get; set; }

        [DataMember]
        public bool IsPatch { get; set; }

        [DataMember]
        public bool IsBlacklisted { get; set; }

        [DataMember]
        public bool IsWithdrawn { get; set; }

        [DataMember]
        public bool CanUninstall { get; set; }

        [DataMember]
        public bool HasDetails { get; set; }
    }
}
