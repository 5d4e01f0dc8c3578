using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;

namespace Dalnolio.AntiVirus.Business.Admin.Module.PolicyManager.Converters
{
    /// <summary>
    /// Whether a policy page's rules can be edited in the chosen state.
    /// </summary>
    public static class StateToEnabledConverter
    {
        /// <summary>
        /// A policy that is switched off (Off, None) or not chosen (null) leaves its rules read-only.
        /// </summary>
        public static bool ConvertStateToEnabled(UserType? state)
        {
            return state.HasValue && state.Value != UserType.Off;
        }
    }
}
