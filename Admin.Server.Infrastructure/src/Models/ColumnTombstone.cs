/*
 * Column integers for a tombstone row; no member has the value 2, so DeleteTimestamp is 3 and
 * DeleteUtcDateTime is 4.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models
{
    using System;
    
    [Serializable()]
    public enum ColumnTombstone
    {
        
        RowGuid = 0,
        
        TableId = 1,
        
        DeleteTimestamp = 3,
        
        DeleteUtcDateTime = 4,
    }
}
