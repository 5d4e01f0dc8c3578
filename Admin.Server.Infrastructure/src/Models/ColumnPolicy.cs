/*
 * Numbers 33 names from ID (0) to MetaRowGuid (32) with no explicit values, so each value is the
 * member's position. PreventEditing is 25 and Md5RowHash is 26, ahead of the six Meta names at 27
 * to 32.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models
{
    using System;

    [Serializable]
    public enum ColumnPolicy
    {
        ID,
        PolicyName,
        Description,
        UseCase,
        Access,
        ApplicationName,
        StartPort,
        EndPort,
        Protocol,
        Direction,
        StartTime,
        EndTime,
        Days,
        ReferenceApplication,
        IPRangeStart,
        IPRangeEnd,
        ApplicationVendor,
        ApplicationMD5,
        ApplicationProductName,
        ApplicationCopyright,
        ApplicationVersionStart,
        ApplicationVersionEnd,
        ApplicationPath,
        ApplicationSubPath,
        ParentPolicy,
        PreventEditing,
        Md5RowHash,
        MetaRowversion,
        MetaUpdateTimestamp,
        MetaUpdateId,
        MetaCreateTimestamp,
        MetaCreateId,
        MetaRowGuid
    }
}
