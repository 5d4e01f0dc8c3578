/*
 * Gives each column of a profile-policy row a fixed integer, 0 through 12, with the six Meta
 * columns last at 7 to 12.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models
{
    using System;
    
    [Serializable()]
    public enum ColumnProfilepolicy
    {
        
        /// <summary>
        /// Every value is written out, so reordering the members does not renumber them.
        /// </summary>
        ID = 0,
        
        ProfileID = 1,
        
        PolicyID = 2,
        
        RuleType = 3,
        
        Priority = 4,
        
        ChangeVersion = 5,
        
        Active = 6,
        
        MetaRowversion = 7,
        
        MetaUpdateTimestamp = 8,
        
        MetaUpdateId = 9,
        
        MetaCreateTimestamp = 10,
        
        MetaCreateId = 11,
        
        MetaRowGuid = 12,
    }
}
