/*
 * Column integers 0 to 13 for a software whitelist row.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models
{
    using System;
    
    [Serializable()]
    public enum ColumnSoftwarewhitelist
    {
        
        ID = 0,
        
        MatchMask = 1,
        
        Vendor = 2,
        
        Product = 3,
        
        Version = 4,
        
        Description = 5,
        
        /// <summary>
        /// The blacklist enum has no IsDefault, so from Md5RowHash on each value here is one higher
        /// than there; for example, MetaRowGuid is 13 here and 12 there.
        /// </summary>
        IsDefault = 6,
        
        Md5RowHash = 7,
        
        MetaRowversion = 8,
        
        MetaUpdateTimestamp = 9,
        
        MetaUpdateId = 10,
        
        MetaCreateTimestamp = 11,
        
        MetaCreateId = 12,
        
        MetaRowGuid = 13,
    }
}
