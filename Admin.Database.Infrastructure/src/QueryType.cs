namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    /// <summary>
    /// What a browse of a client's file system lists; None lists folders and files. Callers name
    /// some members by more than one name; those names share one value.
    /// </summary>
    public enum QueryType
    {
        None = 0,
        File = 1,
        Folder = 2,
        FOLDER = Folder,
        Equals = Folder,
        PROCESS = 3,
        ScanJobFolder = 4,
    }
}
