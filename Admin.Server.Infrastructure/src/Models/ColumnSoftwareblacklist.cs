/*
 * Column integers 0 to 12 for a software blacklist row.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models
{
    using System;
    
    [Serializable()]
    public enum ColumnSoftwareblacklist
    {
        
        ID = 0,
        
        MatchMask = 1,
        
        Vendor = 2,
        
        Product = 3,
        
        Version = 4,
        
        Description = 5,
        
        /// <summary>
        /// Md5RowHash is 6 here, while the whitelist enum puts IsDefault at 6, which moves
        /// Md5RowHash and the Meta columns there up by one.
        /// </summary>
        Md5RowHash = 6,
        
        MetaRowversion = 7,
        
        MetaUpdateTimestamp = 8,
        
        MetaUpdateId = 9,
        
        MetaCreateTimestamp = 10,
        
        MetaCreateId = 11,
        
        MetaRowGuid = 12,
    }
}
