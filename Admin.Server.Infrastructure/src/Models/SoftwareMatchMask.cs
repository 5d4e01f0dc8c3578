/*
 * Bit flags for which of vendor, product and version must match; they combine, so MatchVendor |
 * MatchProduct is 3, and no member is 0.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models
{
    using System;
    
    [Serializable()]
    [Flags()]
    public enum SoftwareMatchMask
    {
        
        MatchVendor = 1,
        
        MatchProduct = 2,
        
        MatchVersion = 4,

        // Other names for the members above
        Vendor = MatchVendor,
        Product = MatchProduct,
        Version = MatchVersion,
    }
}
