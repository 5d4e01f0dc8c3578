/*
 * Column integers 0 to 13 for a scan job log row: the job, the start time, the return status,
 * three file counts and the content text, then the Meta columns at 8 to 13.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models
{
    using System;
    
    [Serializable()]
    public enum ColumnScanjoblog
    {
        
        ID = 0,
        
        JobID = 1,
        
        StartTime = 2,
        
        ReturnStatus = 3,
        
        ScannedFiles = 4,
        
        SuspectFiles = 5,
        
        InfectedFiles = 6,
        
        ContentText = 7,
        
        MetaRowversion = 8,
        
        MetaUpdateTimestamp = 9,
        
        MetaUpdateId = 10,
        
        MetaCreateTimestamp = 11,
        
        MetaCreateId = 12,
        
        MetaRowGuid = 13,
    }
}
