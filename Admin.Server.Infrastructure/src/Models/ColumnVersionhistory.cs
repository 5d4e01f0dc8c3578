/*
 * Column integers 0 to 3 for a version history row: ID, DbVersion, Date and Hash.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models
{
    using System;
    
    [Serializable()]
    public enum ColumnVersionhistory
    {
        
        ID = 0,
        
        DbVersion = 1,
        
        Date = 2,
        
        Hash = 3,
    }
}
