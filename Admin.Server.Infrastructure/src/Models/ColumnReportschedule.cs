/*
 * Column integers 0 to 11 for a report schedule row; the five Schedule fields for minute, hour,
 * day of month, month and day of week sit at 4 through 8.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models
{
    using System;
    
    [Serializable()]
    public enum ColumnReportschedule
    {
        
        ID = 0,
        
        ReportDocumentConfigID = 1,
        
        LastExecutionDate = 2,
        
        NextExecutionDate = 3,
        
        ScheduleMinute = 4,
        
        ScheduleHour = 5,
        
        ScheduleDayOfMonth = 6,
        
        ScheduleMonth = 7,
        
        ScheduleDayOfWeek = 8,
        
        ExecutionOnce = 9,
        
        ScheduleType = 10,
        
        /// <summary>
        /// FirstExecutionDate comes last at 11, after ScheduleType, not beside the other date
        /// columns.
        /// </summary>
        FirstExecutionDate = 11,
    }
}
