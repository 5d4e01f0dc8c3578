/*
 * Column integers for a row pairing NetgroupID at 0 with SquidBlacklistItemID at 1, followed by
 * the Meta columns at 2 to 7.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models
{
    using System;
    
    [Serializable()]
    public enum ColumnSquidblacklistmap
    {
        
        NetgroupID = 0,
        
        SquidBlacklistItemID = 1,
        
        MetaRowversion = 2,
        
        MetaUpdateTimestamp = 3,
        
        MetaUpdateId = 4,
        
        MetaCreateTimestamp = 5,
        
        MetaCreateId = 6,
        
        MetaRowGuid = 7,
    }
}
