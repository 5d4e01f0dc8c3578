/*
 * Column integers 0 to 15 for a server log row, with no gaps; NetgroupID is at 8 and Data at 9,
 * before the Meta columns at 10 to 15.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models
{
    using System;
    
    [Serializable()]
    public enum ColumnServerlog
    {
        
        ID = 0,
        
        MachineName = 1,
        
        Date = 2,
        
        LogType = 3,
        
        Message = 4,
        
        Source = 5,
        
        IsRead = 6,
        
        State = 7,
        
        NetgroupID = 8,
        
        Data = 9,
        
        MetaRowversion = 10,
        
        MetaUpdateTimestamp = 11,
        
        MetaUpdateId = 12,
        
        MetaCreateTimestamp = 13,
        
        MetaCreateId = 14,
        
        MetaRowGuid = 15,
    }
}
