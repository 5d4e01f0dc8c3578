/*
 * Column integers: NetgroupID at 0 and LastAnchor at 1.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models
{
    using System;
    
    [Serializable()]
    public enum ColumnSyncstate
    {
        
        NetgroupID = 0,
        
        LastAnchor = 1,
    }
}
