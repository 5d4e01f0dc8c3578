/*
 * Column integers 0 to 28, with no gaps, for rows of a view; the list ends with a single
 * MetaUpdateTimestamp instead of the six Meta columns the table enums carry.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models
{
    using System;
    
    [Serializable()]
    public enum ColumnView_ppxpls
    {
        
        ID = 0,
        
        Name = 1,
        
        /// <summary>
        /// ppxlstID keeps its lower-case prefix as spelled, so a lookup by name string must match
        /// it exactly unless case is ignored.
        /// </summary>
        ppxlstID = 2,
        
        Title = 3,
        
        BinaryFiles = 4,
        
        LicenseURL = 5,
        
        LicenseText = 6,
        
        LastDeploy = 7,
        
        Description = 8,
        
        ReleaseDate = 9,
        
        ImpactID = 10,
        
        VendorID = 11,
        
        Hyperlink = 12,
        
        Platform = 13,
        
        Architecture = 14,
        
        Language = 15,
        
        Product = 16,
        
        Withdrawn = 17,
        
        Security = 18,
        
        UID = 19,
        
        PreRequisiteUIDs = 20,
        
        SupercedeUIDs = 21,
        
        MD5 = 22,
        
        Directory = 23,
        
        Notes = 24,
        
        Criticality = 25,
        
        Blacklisted = 26,
        
        CanUninstall = 27,
        
        MetaUpdateTimestamp = 28,
    }
}
