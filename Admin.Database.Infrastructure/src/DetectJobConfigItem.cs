using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Patching;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    /// <summary>
    /// The settings of a patch detect job as the job dialog edits them.
    /// </summary>
    [DataContract]
    public class DetectJobConfigItem
    {
        [DataMember] public string Name { get; set; }

        [DataMember] public DetectJobType Type { get; set; }

        [DataMember] public IntervalMode Interval { get; set; }

        [DataMember] public DateTime DateTime { get; set; }

        [DataMember] public Days Days { get; set; }

        [DataMember] public bool AutoDeploy { get; set; }

        [DataMember] public List<int> PatchSignatureIDs { get; set; }

        /// <summary>
        /// A patch detect job that runs now.
        /// </summary>
        public static DetectJobConfigItem GetDefault() =>
            new DetectJobConfigItem
            {
                DateTime = DateTime.Now,
                Interval = IntervalMode.Now,
                Type = DetectJobType.Patching
            };
    }
}
