namespace Dalnolio.AntiVirus.Business.Admin.Module.Jobs.ViewModels
{
    /// <summary>
    /// The kind of a row in the jobs list. Callers name some members by more than one name; those
    /// names share one value.
    /// </summary>
    public enum JobItemType
    {
        Scan,
        Restore,
        BackupJobDefinition,

        // Other names for the members above
        ScanJob = Scan,
        RestoreJob = Restore,
        Backup = BackupJobDefinition,
        BackupJob = BackupJobDefinition,
    }
}
