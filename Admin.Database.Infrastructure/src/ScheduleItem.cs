/*
 * Serializable schedule made of a mode, one nullable flag per weekday and a time, where null
 * leaves a value undefined. It can be cloned, compared by value, filled with defaults, and
 * converted to and from the Update contract Schedule, which stores the mode as an int.
 */
using System;
using System.Runtime.Serialization;
using Contracts = Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.Schedule;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    [DataContract]
    public class ScheduleItem : IDeepCloneable<ScheduleItem> 
    {
        [DataMember]
        public Mode? ScheduleMode { get; set; }
        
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

         /// <summary>
         /// Stored as a full DateTime; GetDefaults fills it from DateTime.Now, so it carries a date
         /// as well as a time.
         /// </summary>
         [DataMember]
        public DateTime? ScheduleTime { get; set; }

         /// <summary>
         /// All nine properties are nullable value types, so copying them yields a fully
         /// independent instance.
         /// </summary>
         public ScheduleItem DeepClone()
         {
             return new ScheduleItem
                        {
                            ScheduleMode = ScheduleMode,
                            ScheduleTime = ScheduleTime,
                            ScheduleOnFridays = ScheduleOnFridays,
                            ScheduleOnMondays = ScheduleOnMondays,
                            ScheduleOnSaturdays = ScheduleOnSaturdays,
                            ScheduleOnSundays = ScheduleOnSundays,
                            ScheduleOnThursdays = ScheduleOnThursdays,
                            ScheduleOnTuesdays = ScheduleOnTuesdays,
                            ScheduleOnWednesdays = ScheduleOnWednesdays
                        };
         }

        /// <summary>
        /// Equal when all nine properties match. Two nulls compare equal, while null and false do
        /// not, so an undefined day differs from a day switched off.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as ScheduleItem;
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // DateTime equality compares ticks only, so two times at the same instant but with a
            // different Kind still count as equal.
            return ScheduleMode == other.ScheduleMode &&
                   ScheduleOnFridays == other.ScheduleOnFridays &&
                   ScheduleOnMondays == other.ScheduleOnMondays &&
                   ScheduleOnSaturdays == other.ScheduleOnSaturdays &&
                   ScheduleOnSundays == other.ScheduleOnSundays &&
                   ScheduleOnThursdays == other.ScheduleOnThursdays &&
                   ScheduleOnTuesdays == other.ScheduleOnTuesdays &&
                   ScheduleOnWednesdays == other.ScheduleOnWednesdays &&
                   ScheduleTime == other.ScheduleTime;
        }

        /// <summary>
        /// Uses the same nine properties as Equals, in a different order; keep both lists in step
        /// when a property is added.
        /// </summary>
        public override int GetHashCode()
        {
            return this.CalcHash(ScheduleTime, ScheduleMode, ScheduleOnWednesdays, ScheduleOnTuesdays,
                                 ScheduleOnThursdays, ScheduleOnSundays, ScheduleOnSaturdays,
                                 ScheduleOnMondays, ScheduleOnFridays);
        }

        /// <summary>
        /// Mode is Off and ScheduleTime is set to the current local time; every weekday flag stays
        /// null.
        /// </summary>
        public static ScheduleItem GetDefaults()
        {
            return new ScheduleItem
            {
                ScheduleMode = Mode.Off,
                ScheduleTime = DateTime.Now,
            };
        }
        
        /// <summary>
        /// The enum cast keeps a null mode null and otherwise passes its underlying number; the
        /// other eight values are copied as they are.
        /// </summary>
        public Contracts.Update.Schedule Convert()
        {
            return new Contracts.Update.Schedule
                   {
                       ScheduleMode = (int?)ScheduleMode,
                       ScheduleOnFridays = ScheduleOnFridays,
                       ScheduleOnMondays = ScheduleOnMondays,
                       ScheduleOnSaturdays = ScheduleOnSaturdays,
                       ScheduleOnSundays = ScheduleOnSundays,
                       ScheduleOnThursdays = ScheduleOnThursdays,
                       ScheduleOnTuesdays = ScheduleOnTuesdays,
                       ScheduleOnWednesdays = ScheduleOnWednesdays,
                       ScheduleTime = ScheduleTime
                   };
        }

        /// <summary>
        /// Casting int? to Mode? accepts any number, even one with no Mode member, without error;
        /// schedule must not be null.
        /// </summary>
        public static ScheduleItem Convert(Contracts.Update.Schedule schedule)
        {
            return new ScheduleItem
            {
                ScheduleMode = (Mode?)schedule.ScheduleMode,
                ScheduleOnFridays = schedule.ScheduleOnFridays,
                ScheduleOnTuesdays = schedule.ScheduleOnTuesdays,
                ScheduleOnSundays = schedule.ScheduleOnSundays,
                ScheduleOnSaturdays = schedule.ScheduleOnSaturdays,
                ScheduleOnWednesdays = schedule.ScheduleOnWednesdays,
                ScheduleTime = schedule.ScheduleTime,
                ScheduleOnMondays = schedule.ScheduleOnMondays,
                ScheduleOnThursdays = schedule.ScheduleOnThursdays
            };
        }
    }
}
