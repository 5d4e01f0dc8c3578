/*
 * Request outcomes, with Success at 0 and failure codes 1 to 15.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models
{
    using System;
    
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

        // Other names for the members above
        None = Success,
        /// <summary>
        /// None, NoError and Ok are all 0 like Success, so each compares equal to it; the failure
        /// aliases below likewise share a code with their targets.
        /// </summary>
        NoError = Success,
        Ok = Success,
        ServerConnectionError = ConnectionFailed,
        Login = AuthenticationFailed,
        AccessDenied = AuthenticationFailed,
        CommunicationException = ConnectionAborted,
        OutdatedProductVersion = MmsServiceOutOfDate,

        /// <summary>
        /// Codes 11 to 15 continue on from MasterServerTenantLogonFailed at 10.
        /// </summary>
        NoLicense = 11,
        LicenseNoLongerValid = 12,
        RequestFailed = 13,
        NotConnected = 14,
        CertificateExpired = 15,
    }
}
