/*
 * Column integers for a tenant row: the lower-case id, login_id, customer_identifier and json at 0
 * to 3, then the Meta columns at 4 to 9.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models
{
    using System;
    
    [Serializable()]
    public enum ColumnTenant
    {
        
        id = 0,
        
        login_id = 1,
        
        customer_identifier = 2,
        
        json = 3,
        
        MetaRowversion = 4,
        
        MetaUpdateTimestamp = 5,
        
        MetaUpdateId = 6,
        
        MetaCreateTimestamp = 7,
        
        MetaCreateId = 8,
        
        MetaRowGuid = 9,
    }
}
