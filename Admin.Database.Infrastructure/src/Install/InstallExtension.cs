/*
 * Sorts installer client types by platform and agent kind, so callers can branch on a type without
 * listing enum values. Each method compares against a fixed set of InstallClientType values.
 * LinuxTechMonitor and WindowsLight count both under their platform and as light agents, and
 * WindowsClassic passes both IsWindows and IsWindowsClassic.
 */
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Install
{
    public static class InstallExtension
    {
        public static bool IsLinux(this InstallClientType installClientType)
        {
            return installClientType == InstallClientType.LinuxTechMonitor ||
                installClientType == InstallClientType.LinuxServer;
        }

        public static bool IsMac(this InstallClientType installClientType)
        {
            return installClientType == InstallClientType.MacClassicClient;
        }

        public static bool IsWindows(this InstallClientType installClientType)
        {
            return installClientType == InstallClientType.WindowsLight ||
                installClientType == InstallClientType.WindowsClassic;
        }

        public static bool IsWindowsClassic(this InstallClientType installClientType)
        {
            return installClientType == InstallClientType.WindowsClassic;
        }

        public static bool IsLightAgent(this InstallClientType installClientType)
        {
            return installClientType == InstallClientType.LinuxTechMonitor || installClientType == InstallClientType.WindowsLight;
        }
    }
}
