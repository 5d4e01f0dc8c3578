using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Service;

namespace Dalnolio.AntiVirus.Business.Admin.Infrastructure.Resource
{
    /// <summary>
    /// Strings of this assembly's resource "Res"; a missing one reads as an empty string.
    /// </summary>
    internal static class Res
    {
        internal static string DefaultTenant => ResourceManagerService.GetResourceString(typeof(Res), nameof(Res), nameof(DefaultTenant));
    }
}
