namespace Dalnolio.AntiVirus.Business.Admin.Database
{
    /// <summary>
    /// State of a backup archive listing, as the server reports it in the result's State.
    /// </summary>
    internal enum BackupArchiveEntriesListingState
    {
        OK = 0
    }
}
