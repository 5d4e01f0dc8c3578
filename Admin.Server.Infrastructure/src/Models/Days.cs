/*
 * Bit flags for the weekdays, Monday at 1 through Sunday at 64, which combine with the | operator.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models
{
    using System;
    
    [Serializable()]
    [Flags()]
    public enum Days
    {
        
        None = 0,
        
        Monday = 1,
        
        Tuesday = 2,
        
        Wednesday = 4,
        
        Thursday = 8,
        
        Friday = 16,
        
        Saturday = 32,
        
        Sunday = 64,
        
        /// <summary>
        /// All is 127, the sum of the seven day bits; Undef at 128 lies outside it, so All &amp;
        /// Undef is 0.
        /// </summary>
        All = 127,
        
        Undef = 128,
    }
}
