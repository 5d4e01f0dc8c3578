/*
 * Client platforms Windows at 0, Linux at 1 and Mac at 2, plus All at 3 and Unknown at -1; with
 * Windows at 0, these are plain values, not bit flags.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models
{
    using System;
    
    [Serializable()]
    public enum ReportModuleClientType
    {
        
        Windows = 0,
        
        Linux = 1,
        
        Mac = 2,
        
        All = 3,

        Unknown = -1,
    }
}
