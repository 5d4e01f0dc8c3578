namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    /// <summary>
    /// What a scan job scans. The numbers match those of the job's target field.
    /// </summary>
    public enum ScanJobTarget
    {
        Directory = 0,
    }
}
