/*
 * Lists the installation states of a client, numbered from 1, so the default value 0 matches no
 * named state.
 */
using System;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models
{
    [Serializable]
    public enum AdClientInstallationState
    {
        NotInstalled = 1,
        InstalledButNoClientAccess = 2,
        InstalledAndClientAccess = 3,
        InstallationFailed = 4,
        InstallationRequested = 5,
    }
}
