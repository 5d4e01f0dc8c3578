namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    /// <summary>
    /// The properties of a blocked application that a new rule matches on.
    /// </summary>
    [System.Flags]
    public enum UsedFields
    {
        None = 0,
        FileName = 1 << 0,
        Vendor = 1 << 1,
        ProductName = 1 << 2,
        Copyright = 1 << 3,
        Checksum = 1 << 4,
    }
}
