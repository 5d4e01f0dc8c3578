/*
 * Column integers 0 to 10 for a user settings row: AllowChanges, then three LocalScan columns at 2
 * to 4, and the Meta columns at 5 to 10.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models
{
    using System;
    
    [Serializable()]
    public enum ColumnUsersettings
    {
        
        ID = 0,
        
        AllowChanges = 1,
        
        LocalScanParam = 2,
        
        LocalScanPriority = 3,
        
        LocalScanExcludes = 4,
        
        MetaRowversion = 5,
        
        MetaUpdateTimestamp = 6,
        
        MetaUpdateId = 7,
        
        MetaCreateTimestamp = 8,
        
        MetaCreateId = 9,
        
        MetaRowGuid = 10,
    }
}
