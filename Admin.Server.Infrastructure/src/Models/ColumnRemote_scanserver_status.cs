/*
 * Fixed integer for each column of a remote scan server status row: netgroup_id is 0, json is 1,
 * and the six Meta columns are 2 to 7.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models
{
    using System;
    
    [Serializable()]
    public enum ColumnRemote_scanserver_status
    {
        
        netgroup_id = 0,
        
        json = 1,
        
        MetaRowversion = 2,
        
        MetaUpdateTimestamp = 3,
        
        MetaUpdateId = 4,
        
        MetaCreateTimestamp = 5,
        
        MetaCreateId = 6,
        
        MetaRowGuid = 7,
    }
}
