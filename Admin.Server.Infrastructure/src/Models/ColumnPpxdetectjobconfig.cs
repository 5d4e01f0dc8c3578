/*
 * Numbers ID through NetgroupID from 0 to 16, then fixes LastExecutionTime at 18, leaving 17
 * unnamed; AutoDeploy follows at 19, with no Meta names.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models
{
    using System;

    [Serializable]
    public enum ColumnPpxdetectjobconfig
    {
        ID,
        MachineName,
        Name,
        Enabled,
        Type,
        Interval,
        DateTime,
        ppxplsIDs,
        MatchMask,
        Vendor,
        Product,
        Criticality,
        Language,
        PatchesOnly,
        Description,
        GroupJobID,
        NetgroupID,
        LastExecutionTime = 18,
        AutoDeploy
    }
}
