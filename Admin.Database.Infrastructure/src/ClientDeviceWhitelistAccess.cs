namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    /// <summary>
    /// The access a device rule grants. The numbers follow the access bits of the device whitelist
    /// flags. Callers name some members by more than one name; those names share one value.
    /// </summary>
    public enum ClientDeviceWhitelistAccess
    {
        READ_WRITE = 0,
        ReadWrite = READ_WRITE,
        Blocked = 1,
        None = Blocked,
        READ_ONLY = 2,
        WRITE_ONLY = 3,
    }
}
