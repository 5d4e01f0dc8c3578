/*
 * Protocol versions where Min equals V1 (1) and Current equals V2 (2), so comparisons against Min
 * or Current behave exactly like comparisons against those versions.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models
{
    using System;
    
    [Serializable()]
    public enum MmsProtocolVersion
    {
        
        Unknown = 0,
        
        Min = 1,
        
        V1 = 1,
        
        V2 = 2,
        
        Current = 2,
    }
}
