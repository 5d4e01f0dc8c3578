/*
 * Column integers for a statistic row; no member has the value 1 or 4, so date is 2 and ivalue is
 * 5.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models
{
    using System;
    
    [Serializable()]
    public enum ColumnStatistic
    {
        
        ID = 0,
        
        date = 2,
        
        type = 3,
        
        ivalue = 5,
        
        NetgroupID = 6,
    }
}
