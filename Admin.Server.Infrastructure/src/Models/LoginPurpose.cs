/*
 * Purposes a login can request, numbered 1 to 7; no member is 0, so a default-initialized value
 * has no name.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models
{
    using System;
    
    [Serializable()]
    public enum LoginPurpose
    {
        
        ReadOnly = 1,
        
        Sync = 2,
        
        Update = 3,
        
        SendReport = 4,
        
        SendLargeFile = 5,
        
        ReceiveLargeFile = 6,
        
        PgmUpdate = 7,
    }
}
