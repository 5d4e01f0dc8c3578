/*
 * Column integers 0 to 4 for a setup package row: PackageID, CreatedAt, TrustedUntil, Clients and
 * Version.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models
{
    using System;
    
    [Serializable()]
    public enum ColumnSetuppackage
    {
        
        PackageID = 0,
        
        CreatedAt = 1,
        
        TrustedUntil = 2,
        
        Clients = 3,
        
        Version = 4,
    }
}
