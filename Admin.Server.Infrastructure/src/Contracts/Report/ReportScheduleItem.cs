/*
 * Data contract for a report schedule. Minute, hour, month, day-of-week and day-of-month are held
 * as strings, alongside an int ScheduleType, an optional one-time date and an optional first
 * execution date.
 */
using System;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Report
{
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    public sealed class ReportScheduleItem
    {
        [DataMember]
        public DateTime? FirstExecutionDate { get; set; }
        [DataMember]
        public string ScheduleDayOfMonth { get; set; }
        [DataMember]
        public string ScheduleDayOfWeek { get; set; }
        [DataMember]
        public string ScheduleHour { get; set; }
        [DataMember]
        public string ScheduleMinute { get; set; }
        [DataMember]
        public string ScheduleMonth { get; set; }
        [DataMember]
        public DateTime? ScheduleOnce { get; set; }
        [DataMember]
        public int ScheduleType { get; set; }

        /// <summary>
        /// Fields appear in minute, hour, month, day-of-week, day-of-month order, followed by type,
        /// one-time date and first execution. Null values print as empty text, and dates use the
        /// current culture's format.
        /// </summary>
        public override string ToString()
        {
            return "ScheduleMinute: " + this.ScheduleMinute + ", ScheduleHour: " + this.ScheduleHour + ", ScheduleMonth: " + this.ScheduleMonth + ", ScheduleDayOfWeek: " + this.ScheduleDayOfWeek + ", ScheduleDayOfMonth: " + this.ScheduleDayOfMonth + ", ScheduleType: " + this.ScheduleType + ", ScheduleOnce: " + this.ScheduleOnce + ", FirstExecutionDate: " + this.FirstExecutionDate;
        }
    }
}
