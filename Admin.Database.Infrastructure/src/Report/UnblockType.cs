namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Report
{
    /// <summary>
    /// What an exception for a blocked device is keyed on: the device type, its hardware ID or its
    /// volume ID. Callers name some members by more than one name; those names share one value.
    /// </summary>
    public enum UnblockType
    {
        DEVICE = 0,
        None = DEVICE,
        HARDWARE = 1,
        File = HARDWARE,
        VOLUME = 2,
        Disk = VOLUME,
    }
}
