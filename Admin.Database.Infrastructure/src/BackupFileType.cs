namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    /// <summary>
    /// The kind of a file entry of a backup job. Sent to the server as its number.
    /// </summary>
    public enum BackupFileType
    {
        Directory = 0,
        Targetfile = 1,
    }
}
