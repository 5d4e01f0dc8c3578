/*
 * Numbers 33 names from ID (0) to MetaRowGuid (34). Title = 3 and MD5 = 22 leave 2 and 21 unnamed.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models
{
    using System;

    [Serializable]
    public enum ColumnPpxpls
    {
        ID,
        Name,
        Title = 3,
        BinaryFiles,
        LicenseURL,
        LicenseText,
        LastDeploy,
        Description,
        ReleaseDate,
        ImpactID,
        VendorID,
        Hyperlink,
        Platform,
        Architecture,
        Language,
        Product,
        Withdrawn,
        Security,
        UID,
        PreRequisiteUIDs,
        MD5 = 22,
        Directory,
        Notes,
        Criticality,
        Blacklisted,
        CanUninstall,
        MetaRowversion,
        /// <summary>
        /// IsPatch is 29, between MetaRowversion at 28 and MetaUpdateTimestamp at 30, so the Meta
        /// names here do not form one run.
        /// </summary>
        IsPatch,
        MetaUpdateTimestamp,
        MetaUpdateId,
        MetaCreateTimestamp,
        MetaCreateId,
        MetaRowGuid
    }
}
