/*
 * Outcomes of a request, with Success at 0 and further states from 1 to 8. Because Unknown is -1,
 * a default-initialized value is Success, not Unknown.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models
{
    using System;
    
    [Serializable()]
    public enum ReturnState
    {
        
        Unknown = -1,
        
        Success = 0,
        
        NotProcessed = 1,
        
        Error = 2,
        
        UpToDate = 3,
        
        Processing = 4,
        
        Denied = 5,
        
        DiskFull = 6,
        
        ErrorSubnetServer = 7,
        
        RedirectToMain = 8,
    }
}
