/*
 * Serializable detect-job definition. It combines scheduling values (interval mode, start time,
 * weekdays) with what the job looks at: its type, a match mask, a patches-only flag and the
 * signature IDs. AutoDeploy is sent along with them.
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
    /// The definition of a patch detect job.
    /// </summary>
    [DataContract]
    public class DetectJobParams
    {
        [DataMember] public string JobName { get; set; }

        [DataMember] public DetectJobType Type { get; set; }

        [DataMember] public IntervalMode Interval { get; set; }

        [DataMember] public DateTime DateTime { get; set; }

        [DataMember] public Days Days { get; set; }

        [DataMember] public bool AutoDeploy { get; set; }

        [DataMember] public bool PatchesOnly { get; set; }

        [DataMember] public DetectJobConfigItemMatchMask MatchMask { get; set; }

        /// <summary>
        /// May be null or empty; this class makes no check, and the value is sent as it is.
        /// </summary>
        [DataMember] public List<int> SignatureIDs { get; set; }
    }
}
