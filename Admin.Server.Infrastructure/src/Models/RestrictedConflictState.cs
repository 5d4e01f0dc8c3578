/*
 * Four states, 0 to 3, that pair allowed or disallowed with whether a conflict exists; Disallowed
 * at 0 is the default value.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models
{
    using System;
    
    [Serializable()]
    public enum RestrictedConflictState
    {
        
        Disallowed = 0,
        
        Allowed = 1,
        
        AllowedConflict = 2,
        
        DisallowedConflict = 3,
    }
}
