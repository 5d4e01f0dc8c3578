/*
 * Holds when a report document config runs: five schedule fields for minute, hour, month, day of
 * week and day of month, plus an optional one-time execution date and a first execution date.
 * Every member is a string, an int or a DateTime?, so DeepClone relies on CloneValueTypes alone.
 * HasChanged compares only the schedule fields, not the server name or config id.
 */
using System;
using System.Runtime.Serialization;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    [DataContract]
    public class ReportScheduleItem : IDeepCloneable<ReportScheduleItem>
    {
        [DataMember]
        public string ServerName { get; set; }

        [DataMember]
        public int ReportDocumentConfigID { get; set; }

        #region [ Schedule properties ]

        [DataMember]
        public string ScheduleMinute { get; set; }

        [DataMember]
        public string ScheduleHour { get; set; }

        [DataMember]
        public string ScheduleMonth { get; set; }

        [DataMember]
        public string ScheduleDayOfWeek { get; set; }

        [DataMember]
        public string ScheduleDayOfMonth { get; set; }

        [DataMember]
        public DateTime? ExecutionOnceDate { get; set; }

        [DataMember]
        public DateTime? FirstExectionDate { get; set; }

        #endregion

        public ReportScheduleItem()
        {
            // Every schedule field starts as "*", so two freshly created items compare as
            // unchanged.
            ScheduleDayOfWeek = ScheduleDayOfMonth = ScheduleMonth = ScheduleHour = ScheduleMinute = "*";
        }

        public ReportScheduleItem DeepClone()
        {
            return this.CloneValueTypes();
        }

        /// <summary>
        /// other must not be null. String comparison is ordinal and case-sensitive, so "5" and "05"
        /// count as different.
        /// </summary>
        public bool HasChanged(ReportScheduleItem other)
        {
            return ScheduleDayOfMonth != other.ScheduleDayOfMonth
                || ScheduleDayOfWeek != other.ScheduleDayOfWeek
                || ScheduleHour != other.ScheduleHour
                || ScheduleMinute != other.ScheduleMinute
                || ScheduleMonth != other.ScheduleMonth
                || ExecutionOnceDate != other.ExecutionOnceDate
                || FirstExectionDate != other.FirstExectionDate;
        }
    }
}
