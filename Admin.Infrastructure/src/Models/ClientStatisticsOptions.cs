/*
 * Holds one on/off flag per state column of the client statistics view, all set to true when
 * constructed, and copies itself through IDeepCloneable for callers that need an independent
 * instance.
 */
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;

namespace Dalnolio.AntiVirus.Business.Admin.Infrastructure.Models
{
    /// <summary>
    /// Which state columns the client statistics show. Every column is shown by default.
    /// </summary>
    public sealed class ClientStatisticsOptions : IDeepCloneable<ClientStatisticsOptions>
    {
        public bool ShowGuardState { get; set; } = true;
        public bool ShowOutbreakShieldState { get; set; } = true;
        public bool ShowOutlookState { get; set; } = true;
        public bool ShowEmailState { get; set; } = true;
        public bool ShowBankGuardState { get; set; } = true;
        public bool ShowDeepRayState { get; set; } = true;
        public bool ShowAmsiState { get; set; } = true;
        public bool ShowExploitProtectionState { get; set; } = true;
        public bool ShowAntiRansomwareState { get; set; } = true;
        public bool ShowKeyboardGuardState { get; set; } = true;
        public bool ShowBehaviorBlockerState { get; set; } = true;
        public bool ShowBeastState { get; set; } = true;
        public bool ShowPatchManagementState { get; set; } = true;
        public bool ShowFirewallState { get; set; } = true;
        public bool ShowWebProtectionState { get; set; } = true;
        public bool ShowSignatureUpdateState { get; set; } = true;
        public bool ShowProgramUpdateState { get; set; } = true;
        public bool ShowEngineState { get; set; } = true;
        public bool ShowSettingsApplied { get; set; } = true;
        public bool ShowLastAccessOK { get; set; } = true;

        public ClientStatisticsOptions DeepClone()
        {
            // MemberwiseClone already gives a full deep copy here, because every property is a
            // bool held by value; changing the clone never changes the original. A reference-type
            // property added later would be shared between the two.
            return (ClientStatisticsOptions)MemberwiseClone();
        }
    }
}
