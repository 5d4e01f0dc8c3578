/*
 * Column integers 0 to 19 for a restore job row, with no gaps; MetaAgentNotify sits at 13, ahead
 * of the six Meta columns at 14 to 19.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models
{
    using System;
    
    [Serializable()]
    public enum ColumnRestorejob
    {
        
        ID = 0,
        
        MachineName = 1,
        
        JobID = 2,
        
        BackupJobID = 3,
        
        Options = 4,
        
        RestorePath = 5,
        
        RestoreFiles = 6,
        
        TimestampFinished = 7,
        
        Summary = 8,
        
        /// <summary>
        /// PARAM and RESULT keep their upper-case spelling, and Enum.Parse matches names
        /// case-sensitively unless it is asked to ignore case.
        /// </summary>
        PARAM = 9,
        
        RESULT = 10,
        
        JobName = 11,
        
        Comment = 12,
        
        MetaAgentNotify = 13,
        
        MetaRowversion = 14,
        
        MetaUpdateTimestamp = 15,
        
        MetaUpdateId = 16,
        
        MetaCreateTimestamp = 17,
        
        MetaCreateId = 18,
        
        MetaRowGuid = 19,
    }
}
