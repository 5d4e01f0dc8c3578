/*
 * Column integers 0 to 2 for a row with a sub netgroup ID, a client netgroup ID and a last sync
 * timestamp.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models
{
    using System;
    
    [Serializable()]
    public enum ColumnSubassignedclients
    {
        
        SubNetgroupID = 0,
        
        ClientNetgroupID = 1,
        
        LastSyncTimestamp = 2,
    }
}
