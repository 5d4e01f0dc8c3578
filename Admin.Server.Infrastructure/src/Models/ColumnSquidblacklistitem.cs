/*
 * Column integers for a Squid blacklist item row: ID is 0, Definition is 1, Type is 2, and the
 * Meta columns are 3 to 8.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models
{
    using System;
    
    [Serializable()]
    public enum ColumnSquidblacklistitem
    {
        
        ID = 0,
        
        Definition = 1,
        
        Type = 2,
        
        MetaRowversion = 3,
        
        MetaUpdateTimestamp = 4,
        
        MetaUpdateId = 5,
        
        MetaCreateTimestamp = 6,
        
        MetaCreateId = 7,
        
        MetaRowGuid = 8,
    }
}
