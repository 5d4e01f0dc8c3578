/*
 * Holds one flag per client-update setting that is in conflict, and exposes a combined flag that
 * is true if any of them is set.
 */
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Settings
{
    [DataContract]
    public class ClientUpdateConflicts
    {
        [DataMember] public bool UpdateTypeConflict { get; set; }

        [DataMember] public bool ScheduleTypeConflict { get; set; }

        [DataMember] public bool UseMmsLoginConflict { get; set; }

        [DataMember] public bool LoginUserNameConflict { get; set; }

        [DataMember] public bool LoginPasswordConflict { get; set; }

        [DataMember] public bool CheckVersionConflict { get; set; }

        /// <summary>
        /// True when at least one of the six flags is set; the value is computed on each read and
        /// not serialized, so it can't fall out of step with those flags.
        /// </summary>
        [IgnoreDataMember][XmlIgnore]
        public bool HasClientUpdateConflict =>
            this.UpdateTypeConflict ||
            this.ScheduleTypeConflict ||
            this.UseMmsLoginConflict ||
            this.LoginUserNameConflict ||
            this.LoginPasswordConflict ||
            this.CheckVersionConflict;
    }
}
