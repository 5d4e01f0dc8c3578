/*
 * Numbers twelve names from 0 to 11, ID through NetgroupID, with no gaps and no Meta names.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models
{
    using System;

    [Serializable]
    public enum ColumnPpxdeployjobconfig
    {
        ID,
        MachineName,
        Name,
        Enabled,
        ppxplsIDs,
        Options,
        OptionMinutes,
        DateTime,
        Uninstall,
        Description,
        GroupJobID,
        NetgroupID
    }
}
