namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models
{
    using System;
    
    /// <summary>
    /// Success is 0 and every failure is positive, so default(MmsRequestError) reads as Success;
    /// set the error explicitly on failure paths.
    /// </summary>
    [Serializable()]
    public enum MmsRequestError
    {
        
        Success = 0,
        
        ConnectionFailed = 1,
        
        AuthenticationFailed = 2,
        
        ConnectionAborted = 3,
        
        ErrorSubnetServer = 4,
        
        MmsServiceOutOfDate = 5,
        
        AdminNotCompatible = 6,
        
        DbConnectionError = 7,
        
        InternalServerError = 8,
        
        DbError = 9,
        
        MasterServerTenantLogonFailed = 10,
    }
}
