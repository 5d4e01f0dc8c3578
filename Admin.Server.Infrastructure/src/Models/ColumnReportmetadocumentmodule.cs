/*
 * Column integers for a row holding ID, ReportModuleID and ReportDocumentID, numbered 0 to 2.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models
{
    using System;
    
    [Serializable()]
    public enum ColumnReportmetadocumentmodule
    {
        
        ID = 0,
        
        ReportModuleID = 1,
        
        ReportDocumentID = 2,
    }
}
