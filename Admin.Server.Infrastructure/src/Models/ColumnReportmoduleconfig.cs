/*
 * Column integers 0 to 8, without gaps, for a report module config row, from ID and BaseQueryID
 * through the axis titles, the name mapping and the value configuration.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models
{
    using System;
    
    [Serializable()]
    public enum ColumnReportmoduleconfig
    {
        
        ID = 0,
        
        BaseQueryID = 1,
        
        Format = 2,
        
        Title = 3,
        
        Description = 4,
        
        TitleXAxis = 5,
        
        TitleYAxis = 6,
        
        ColumnNamesMapping = 7,
        
        ValueConfiguration = 8,
    }
}
