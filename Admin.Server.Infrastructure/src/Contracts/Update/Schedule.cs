/*
 * Data contract for a weekly schedule: an optional mode code, one nullable flag per weekday and an
 * optional time. Every member is nullable, so unset values stay distinct from false or zero;
 * GetProgramFilesUpdateSettingsResult and SignatureUpdateSettings both embed it.
 */
using System;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Update
{
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    public sealed class Schedule
    {
        [DataMember]
        public int? ScheduleMode { get; set; }
        [DataMember]
        public bool? ScheduleOnMondays { get; set; }
        [DataMember]
        public bool? ScheduleOnTuesdays { get; set; }
        [DataMember]
        public bool? ScheduleOnWednesdays { get; set; }
        [DataMember]
        public bool? ScheduleOnThursdays { get; set; }
        [DataMember]
        public bool? ScheduleOnFridays { get; set; }
        [DataMember]
        public bool? ScheduleOnSaturdays { get; set; }
        [DataMember]
        public bool? ScheduleOnSundays { get; set; }
        [DataMember]
        public DateTime? ScheduleTime { get; set; }
    }
}
