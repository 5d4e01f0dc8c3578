namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models
{
    using System;

    /// <summary>
    /// Cast from the int schedule types of BackupJobItem; Daily is TabBackupjob.ScheduleOption's
    /// ScheduleTypeDaily, Hourly the next free code of its ScheduleTypeMask.
    /// </summary>
    [Serializable]
    public enum BackupJobScheduleType
    {
        None = 0,
        Daily = 3,
        Hourly = 6,
    }
}
