namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    /// <summary>
    /// Which files a scan job checks. The numbers are those of the job's file field on the server.
    /// Callers name some members by more than one name; those names share one value.
    /// </summary>
    public enum ScanParamFileType
    {
        ProgramFilesOnly = 1,
        ExecFiles = ProgramFilesOnly,
        OnlyExecs = ProgramFilesOnly,
        AllFiles = 2,
        All = AllFiles,
    }
}
