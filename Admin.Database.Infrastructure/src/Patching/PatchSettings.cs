using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Settings;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Patching
{
    /// <summary>
    /// Patch management options of a client group. Nullable members mean "not set".
    /// </summary>
    [DataContract]
    public class PatchSettings : IDeepCloneable<PatchSettings>
    {
        [DataMember] public bool? ActivatePatchManagement { get; set; }

        [DataMember] public bool? EnableAutoDetect { get; set; }

        [DataMember] public bool? EnableAutoDeploy { get; set; }

        [DataMember] public bool? AllowPatchRequests { get; set; }

        [DataMember] public bool? AllowPatchRejects { get; set; }

        [DataMember] public bool? LockClientWhilePatching { get; set; }

        [DataMember] public int? NumberOfPatchRetries { get; set; }

        [DataMember] public int? TimeBetweenPatchRetries { get; set; }

        [DataMember] public TrayIconModeType? TrayIconMode { get; set; }

        /// <summary>
        /// All members are value types, so a member-wise copy shares nothing.
        /// </summary>
        public PatchSettings DeepClone() => (PatchSettings)MemberwiseClone();

        /// <summary>
        /// Patch management and every option off; the retry values and the tray mode stay unset.
        /// </summary>
        public static PatchSettings GetDefault() =>
            new PatchSettings
            {
                ActivatePatchManagement = false,
                EnableAutoDetect = false,
                EnableAutoDeploy = false,
                AllowPatchRequests = false,
                AllowPatchRejects = false,
                LockClientWhilePatching = false
            };
    }
}
