using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Patching
{
    /// <summary>
    /// Patch management options of client groups. Null means "not set" and, when applied, "leave
    /// unchanged".
    /// </summary>
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    public sealed class PatchSettingsDto
    {
        [DataMember]
        public bool? ActivatePatchManagement { get; set; }

        [DataMember]
        public bool? EnableAutoDetect { get; set; }

        [DataMember]
        public bool? EnableAutoDeploy { get; set; }

        [DataMember]
        public bool? AllowPatchRequests { get; set; }

        [DataMember]
        public bool? AllowPatchRejects { get; set; }

        [DataMember]
        public bool? LockClientWhilePatching { get; set; }

        [DataMember]
        public int? NumberOfPatchRetries { get; set; }

        [DataMember]
        public int? TimeBetweenPatchRetries { get; set; }

        /// <summary>
        /// The client's tray icon mode (0 ever, 1 only at first login, 2 never).
        /// </summary>
        [DataMember]
        public int? TrayIconMode { get; set; }
    }
}
