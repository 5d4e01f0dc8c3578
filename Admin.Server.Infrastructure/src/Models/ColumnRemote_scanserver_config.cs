/*
 * Fixed integer for each column of a remote scan server config row: netgroup_id is 0, json is 1,
 * md5_hash is 2, and the six Meta columns are 3 to 8.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models
{
    using System;
    
    [Serializable()]
    public enum ColumnRemote_scanserver_config
    {
        
        netgroup_id = 0,
        
        json = 1,
        
        md5_hash = 2,
        
        MetaRowversion = 3,
        
        MetaUpdateTimestamp = 4,
        
        MetaUpdateId = 5,
        
        MetaCreateTimestamp = 6,
        
        MetaCreateId = 7,
        
        MetaRowGuid = 8,
    }
}
