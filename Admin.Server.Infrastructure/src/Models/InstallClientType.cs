/*
 * Numbers the installable client kinds 0 to 9, with many other names that share the first five
 * values.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models
{
    public enum InstallClientType
    {
        
        WindowsClient = 0,
        
        WindowsLightAgent = 1,
        
        LinuxClient = 2,
        
        LinuxLightAgent = 3,
        
        MacClient = 4,

        // Other names for the members above
        WindowsClassic = WindowsClient,
        /// <summary>
        /// An alias shares its target's number, so a switch cannot list both as case labels, and
        /// ToString on such a value may return any of its names.
        /// </summary>
        Standard = WindowsClient,
        OfflineClient = WindowsClient,
        WindowsLight = WindowsLightAgent,
        LightClient = WindowsLightAgent,
        Agent = WindowsLightAgent,
        LinuxServer = LinuxClient,
        LiMaClient = LinuxClient,
        Linux = LinuxClient,
        LinuxTechMonitor = LinuxLightAgent,
        LiMaAgent = LinuxLightAgent,
        MacClassicClient = MacClient,
        MacOs = MacClient,
        Mac = MacClient,

        /// <summary>
        /// The numbering resumes at 5 after the aliases, so these later kinds get values of their
        /// own.
        /// </summary>
        SimpleClient = 5,
        MobileClient = 6,
        OfflineServer = 7,
        LightServer = 8,
        ServerAverproxy = 9,
    }
}
