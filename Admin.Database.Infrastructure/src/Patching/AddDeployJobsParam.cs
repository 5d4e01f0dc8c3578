/*
 * Serializable request that adds one deploy job covering a set of client groups and a list of
 * patch IDs. It also carries the job name, a start time, a schedule option with its minute count,
 * and a flag for applying the job to the group.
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
    /// Adds a job that deploys the given patches to the given client groups.
    /// </summary>
    [DataContract]
    public class AddDeployJobsParam
    {
        [DataMember] public string JobName { get; set; }

        [DataMember] public IDsParam NetgroupIds { get; set; }

        /// <summary>
        /// Patch IDs as plain ints; unlike NetgroupIds, they carry no server name.
        /// </summary>
        [DataMember] public List<int> PlsIDs { get; set; }

        [DataMember] public DateTime DateTime { get; set; }

        [DataMember] public TabPpxdeployjobconfig.Option Option { get; set; }

        [DataMember] public int OptionMinutes { get; set; }

        [DataMember] public bool ApplyForGroup { get; set; }
    }
}
