/*
 * Column integers for a report document config row; the values jump from Language at 2 to
 * LocalizedStrings at 5.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models
{
    using System;
    
    [Serializable()]
    public enum ColumnReportdocumentconfig
    {
        
        ID = 0,
        
        Title = 1,
        
        Language = 2,
        
        LocalizedStrings = 5,
    }
}
