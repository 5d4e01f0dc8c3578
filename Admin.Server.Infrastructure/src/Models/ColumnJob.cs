/*
 * Numbers 32 names from ID (0) to MetaRowGuid (32). ReportID is fixed at 6 after ScanParam at 4,
 * so 5 is unnamed and every later value is one above its position.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models
{
    using System;

    [Serializable]
    public enum ColumnJob
    {
        ID,
        MachineName,
        JobType,
        Target,
        ScanParam,
        ReportID = 6,
        JobParam,
        Priority,
        Directory,
        State,
        Date,
        Error,
        Interval,
        Periodic,
        Name,
        ParentID,
        GroupID,
        Infected,
        JobFolders,
        Scanned,
        FilesToScan,
        VirusName,
        StartDate,
        Username,
        Password,
        MetaAgentNotify,
        MetaRowversion,
        MetaUpdateTimestamp,
        MetaUpdateId,
        MetaCreateTimestamp,
        MetaCreateId,
        MetaRowGuid
    }
}
