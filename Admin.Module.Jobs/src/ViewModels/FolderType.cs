namespace Dalnolio.AntiVirus.Business.Admin.Module.Jobs.ViewModels
{
    /// <summary>
    /// Which mailboxes an Exchange scan job covers; stored as its number in the job's folder row.
    /// </summary>
    public enum FolderType
    {
        All = 0,
        Includes = 1,
        Excludes = 2,
    }
}
