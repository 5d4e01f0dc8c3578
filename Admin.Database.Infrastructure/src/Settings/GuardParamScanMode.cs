namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Settings
{
    /// <summary>
    /// When the monitor scans a file. The numbers follow the scan mode bits of the monitor options.
    /// </summary>
    public enum GuardParamScanMode
    {
        Programms = 1,
        ReadWrite = 2,
    }
}
