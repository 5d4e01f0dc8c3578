/*
 * Numbers ID through DatetimeLastModified from 0 to 13. Retries is fixed at 8 after StatusCode at
 * 6, so 7 is unnamed.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models
{
    using System;

    [Serializable]
    public enum ColumnHttpdownloads
    {
        ID,
        Uri,
        UriUnifierSubkey,
        LocalFile,
        FileType,
        Context,
        StatusCode,
        Retries = 8,
        MaxRetries,
        NextDownload,
        LastChanged,
        MD5,
        DatetimeLastModified
    }
}
