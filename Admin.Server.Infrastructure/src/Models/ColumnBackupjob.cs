/*
 * Numbers 66 names from ID (0) to MetaRowGuid (65) with no explicit values, so each value equals
 * the member's position. Inserting or reordering a member shifts every later value. The Meta group
 * here starts with MetaAgentNotify at 59, unlike ColumnAny, where MetaUpdateTimestamp is 0.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models
{
    using System;

    [Serializable]
    public enum ColumnBackupjob
    {
        ID,
        MachineName,
        DBID,
        TimeStampBackupReady,
        JobID,
        State,
        StandardJob,
        BackupType,
        IDBackupReference,
        IDBackupDiffReference,
        ArchivePath,
        UNCMapping,
        ArchiveName,
        BackupJobDescription,
        CompressionMethod,
        CompressionLevel,
        CompressionBlockSize,
        MediaSize,
        Options,
        TargetDeviceType,
        KeepPrevArchive,
        ChangeDetectionOptions,
        ExcludeOptions,
        BurnOptions,
        BurnUserLabel,
        BurnArchivePath,
        BurnDevice,
        FTPHost,
        FTPLogin,
        FTPPassword,
        FTPServerPath,
        TotalCare2007Archive,
        OwnerCSID,
        ExecuteAsUser,
        ExecuteAsPassword,
        ExecuteAsDomain,
        MaxVolume,
        CountFiles,
        CountMegaBytes,
        ScheduleID,
        ScheduledTime,
        ScheduleOption,
        ScheduleWeekDays,
        /// <summary>
        /// The four Differential schedule names (43 to 46) mirror ScheduleID through
        /// ScheduleWeekDays (39 to 42), four places later.
        /// </summary>
        ScheduleIDDifferential,
        ScheduledTimeDifferential,
        ScheduleOptionDifferential,
        ScheduleWeekDaysDifferential,
        Summary,
        CryptPassword,
        ShowProtocol,
        SERVER_ARCHIVE_PATHS,
        FILES,
        PARAM,
        RESULT,
        JobName,
        Comment,
        TimeLastConfigChange,
        GroupJobID,
        TimeJobCreatedUtc,
        /// <summary>
        /// MetaAgentNotify is 59 here but 6 in ColumnAny, so any mapping between the two must go by
        /// name.
        /// </summary>
        MetaAgentNotify,
        MetaRowversion,
        MetaUpdateTimestamp,
        MetaUpdateId,
        MetaCreateTimestamp,
        MetaCreateId,
        MetaRowGuid
    }
}
