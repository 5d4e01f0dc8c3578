/*
 * Serializable request that adds detect jobs from a map of patch IDs keyed by NameParam. It
 * carries a job name, start time, weekdays and interval mode, plus a flag that turns on automatic
 * deployment of what is detected.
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
    /// Adds detect jobs for the patches listed per client.
    /// </summary>
    [DataContract]
    public class AddDetectJobsByPatchIDParam
    {
        [DataMember] public Dictionary<NameParam, List<int>> IDs { get; set; }

        [DataMember] public string Name { get; set; }

        [DataMember] public DateTime DateTime { get; set; }

        [DataMember] public Days Days { get; set; }

        [DataMember] public IntervalMode Interval { get; set; }

        [DataMember] public bool AutoDeploy { get; set; }
    }
}
