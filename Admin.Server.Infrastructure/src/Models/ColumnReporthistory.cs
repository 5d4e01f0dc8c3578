/*
 * Column integers for a report history row: 0 to 4 in order, then Report at 6, with no member at
 * 5.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models
{
    using System;
    
    [Serializable()]
    public enum ColumnReporthistory
    {
        
        ID = 0,
        
        ReportDocumentConfigID = 1,
        
        ExecutionDate = 2,
        
        Destination = 3,
        
        ScheduleID = 4,
        
        Report = 6,
    }
}
