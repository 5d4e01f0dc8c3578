/*
 * Data contract for stepwise updates: nullable enabled and auto-selection flags, step and day
 * counts, and the netgroup ids forming the first stage.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Update
{
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    public sealed class StepwiseUpdateSettings
    {
        [DataMember]
        public bool? Enabled { get; set; }
        [DataMember]
        public bool? SelectAuto { get; set; }
        [DataMember]
        public int? StepCount { get; set; }
        [DataMember]
        public int? DayCount { get; set; }
        [DataMember]
        public List<int> FirstStageClientNetgroupIds { get; set; }
    }
}
