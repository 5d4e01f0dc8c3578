/*
 * Names the database kinds; Unknown is 0, the value that a default or zero-initialized field
 * takes.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models
{
    using System;
    
    [Serializable()]
    public enum DatabaseType
    {
        
        Unknown = 0,
        
        Dbm = 1,
        
        SqLite = 2,
        
        SqlServer = 3,
    }
}
