namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models
{
    /// <summary>
    /// Not marked Serializable, unlike most enums here; WindowsClient is 0 and so the default.
    /// </summary>
    public enum InstallClientType
    {
        
        WindowsClient = 0,
        
        WindowsLightAgent = 1,
        
        LinuxClient = 2,
        
        LinuxLightAgent = 3,
        
        MacClient = 4,
    }
}
