namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    /// <summary>
    /// The kind of an install package. Sent to the server as its number.
    /// </summary>
    public enum InstallPackageType
    {
        AVK_FULL = 0,
        ALX_FULL = 1,
        LIN_05_FULL = 2,
        LIN_05_ONACCESS = 3,
        MAC_FULL = 4,
    }
}
