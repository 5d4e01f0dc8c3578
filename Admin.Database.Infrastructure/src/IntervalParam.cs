/*
 * Holds a job's schedule as a serializable data contract: an execution mode, the days of the week
 * and a start-time flag. GetDefault picks the schedule by job type. The Convert pair moves the
 * values to and from the Jobs contract, turning the two enums into plain ints and back.
 */
using System;
using System.Runtime.Serialization;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    [DataContract]
    public class IntervalParam
    {
        [DataMember]
        public IntervalParamExecuteMode Interval { get; set; }

        [DataMember]
        public IntervalDays DaysOfWeek { get; set; }

        [DataMember]
        public bool? UseStartTime { get; set; }

        public IntervalParam() { }
        /// <summary>
        /// A null source leaves Interval and DaysOfWeek at their enums' zero values and
        /// UseStartTime null.
        /// </summary>
        public IntervalParam(IntervalParam p)
        {
            if (p != null)
            {
                Interval = p.Interval;
                UseStartTime = p.UseStartTime;
                DaysOfWeek = p.DaysOfWeek;
            }
        }

        /// <summary>
        /// Sweep and DatabaseUpdate jobs get Immediately with IntervalDays.None, and every other
        /// job type gets Daily with IntervalDays.All. For example, any type other than those two
        /// yields a daily run on all days. UseStartTime is false in both cases.
        /// </summary>
        public static IntervalParam GetDefault(TabJob.Type type)
        {
            
            IntervalParam value = new IntervalParam();
            
            value.Interval = type == TabJob.Type.Sweep || type == TabJob.Type.DatabaseUpdate ? IntervalParamExecuteMode.Immediately : IntervalParamExecuteMode.Daily;         
            value.UseStartTime = false;
            value.DaysOfWeek = type == TabJob.Type.Sweep || type == TabJob.Type.DatabaseUpdate ? IntervalDays.None : IntervalDays.All;
            return value;
        }

        /// <summary>
        /// Both enums are passed as ints, and UseStartTime passes through unchanged, null included.
        /// </summary>
        public global::Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Jobs.IntervalParam Convert()
        {
            return new global::Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Jobs.IntervalParam
            {
                DaysOfWeek = (int)this.DaysOfWeek,
                Interval = (int)this.Interval,
                UseStartTime = this.UseStartTime
            };
        }

        /// <summary>
        /// Reverse of the instance Convert: the ints are cast back to the enum types. source must
        /// not be null.
        /// </summary>
        public static IntervalParam Convert(global::Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Jobs.IntervalParam source)
        {
            return new IntervalParam
            {
                DaysOfWeek = (IntervalDays)source.DaysOfWeek,
                Interval = (IntervalParamExecuteMode)source.Interval,
                UseStartTime = source.UseStartTime
            };
        }
    }
}
