/*
 * Data contract holding one client's configuration as sent to and from
 * ApplyClientSettingsParam.PayLoad. Almost every option is nullable, so null can stand for "not
 * given", apart from the three reference-typed strings. Nested objects cover signature updates and
 * proxy settings, and two lists hold background-scan folders and scan-job excludes.
 * ClientConflictSettings carries conflict flags named after many of these members.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Protection
{
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    public sealed class ClientSettings
    {
        [DataMember]
        public string AssignedServer { get; set; }

        [DataMember]
        public int? AssignedRemoteScanServer { get; set; }

        [DataMember]
        public string Comment { get; set; }

        [DataMember]
        public int? TrayIconMode { get; set; }

        [DataMember]
        public bool? EnablePasswordProtection { get; set; }

        [DataMember]
        public string ChangeOptionsPassword { get; set; }

        [DataMember]
        public bool? AllowQuarantine { get; set; }

        [DataMember]
        public bool? AllowScanjob { get; set; }

        [DataMember]
        public bool? AutoUpdateVirusDB { get; set; }

        [DataMember]
        public bool? AutoUpdateProgram { get; set; }

        [DataMember]
        public bool? MiiEnabled { get; set; }

        [DataMember]
        public int? RebootMode { get; set; }

        [DataMember]
        public bool? AllowClientIUpdate { get; set; }

        /// <summary>
        /// Nested object that can be null. Its members are all nullable as well, so a reader has to
        /// check at two levels.
        /// </summary>
        [DataMember]
        public ClientSigUpdateSettings ClientSigUpdateSettings { get; set; }

        [DataMember]
        public bool? BackgroundScanEnabled { get; set; }

        /// <summary>
        /// List of FolderItem. The list itself may be null as well as empty.
        /// </summary>
        [DataMember]
        public List<FolderItem> BackgroundScanFolders { get; set; }

        [DataMember]
        public bool? UserMayChangeGuard { get; set; }

        [DataMember]
        public bool? UserMayChangeEMail { get; set; }

        [DataMember]
        public bool? UserMayChangeWeb { get; set; }

        /// <summary>
        /// List of ExcludeItem. A null list and an empty list are separate states on the wire.
        /// </summary>
        [DataMember]
        public List<ExcludeItem> ScanJobExcludes { get; set; }

        /// <summary>
        /// The one non-nullable flag in this type, so it deserializes to false whenever it is
        /// absent.
        /// </summary>
        [DataMember]
        public bool SettingsApplied { get; set; }

        [DataMember]
        public ProxySettings ProxySettings { get; set; }
    }
}
