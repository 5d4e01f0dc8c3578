/*
 * Bit flags for the kinds of notification, one bit each from 1 to 4096.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models
{
    using System;
    
    [Serializable()]
    [Flags()]
    public enum NotificationType
    {
        
        None = 0,
        
        InfoError = 1,
        
        Infection = 2,
        
        Request = 4,
        
        Exchange = 8,
        
        Log = 16,
        
        PendingPatches = 32,
        
        Signatures = 64,
        
        ProgramFiles = 128,
        
        Postfix = 256,
        
        Squid = 512,
        
        UnAuthClients = 1024,
        
        UnAuthServers = 2048,
        
        UnAuthExchange = 4096,
        
        /// <summary>
        /// 8191 is 2 to the 13th power minus 1, the sum of all thirteen bits, so All &amp; x equals
        /// x for any combination of named flags.
        /// </summary>
        All = 8191,

        // Other names for the members above
        Requests = Request,
        /// <summary>
        /// These aliases reuse existing bits, so Logs | LogsUpdated is still just 16.
        /// </summary>
        Logs = Log,
        LogsUpdated = Log,
        AntiVirusSignature = Signatures,
    }
}
