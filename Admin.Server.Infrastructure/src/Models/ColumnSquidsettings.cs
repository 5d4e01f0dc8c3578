/*
 * Column integers for a Squid settings row: NetgroupID is at 0, three Enable columns are at 1 to
 * 3, and the Meta columns are at 4 to 9.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models
{
    using System;
    
    [Serializable()]
    public enum ColumnSquidsettings
    {
        
        NetgroupID = 0,
        
        EnableVirusScan = 1,
        
        EnableSecSrv = 2,
        
        EnableReports = 3,
        
        MetaRowversion = 4,
        
        MetaUpdateTimestamp = 5,
        
        MetaUpdateId = 6,
        
        MetaCreateTimestamp = 7,
        
        MetaCreateId = 8,
        
        MetaRowGuid = 9,
    }
}
