/*
 * Column integers: ID at 0 and CategoryTag at 3, with no member at 1 or 2.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models
{
    using System;
    
    [Serializable()]
    public enum ColumnWebcontentcategories
    {
        
        ID = 0,
        
        CategoryTag = 3,
    }
}
