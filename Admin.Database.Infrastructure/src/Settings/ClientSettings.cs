/*
 * Holds the data-contract set of per-client options, in which most flags are nullable so that null
 * can mean not set. A copy constructor rebuilds the exclude and folder lists item by item and
 * deep-clones the proxy settings, and a factory gives empty lists and default update settings.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Server;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Settings
{
    [DataContract]
    public class ClientSettings
    {
        [DataMember] public string AssignedServer { get; set; }

        [DataMember] public int? AssignedRemoteScanServer { get; set; }

        [DataMember] public string Comment { get; set; }

        [DataMember] public TrayIconModeType? TrayIconMode { get; set; }

        [DataMember] public bool? EnablePasswordProtection { get; set; }

        [DataMember] public string ChangeOptionsPassword { get; set; }

        [DataMember] public bool? AllowQuarantine { get; set; }

        [DataMember] public bool? AllowScanjob { get; set; }

        [DataMember] public bool? AutoUpdateVirusDB { get; set; }

        [DataMember] public bool? AutoUpdateProgram { get; set; }

        [DataMember] public bool? MiiEnabled { get; set; }

        [DataMember] public RebootModeType? RebootMode { get; set; }

        [DataMember] public bool? AllowClientIUpdate { get; set; }

        [DataMember]
        [CompareProperties]
        public ClientSigUpdateSettings ClientUpdateSettings { get; set; }

        [DataMember] public bool? BackgroundScanEnabled { get; set; }

        [DataMember]
        [CompareProperties(true, "IsUndef")]
        public List<FolderItem> BackgroundScanFolders { get; set; }

        [DataMember] public bool? UserMayChangeGuard { get; set; }

        [DataMember] public bool? UserMayChangeEMail { get; set; }

        [DataMember] public bool? UserMayChangeWeb { get; set; }

        [DataMember]
        public List<ExcludeItem> ScanJobExcludes { get; set; }

        /// <summary>
        /// The initializer runs for constructed instances only; data-contract deserialization skips
        /// initializers, so a payload without this member leaves it null.
        /// </summary>
        [DataMember(IsRequired = false)] public ProxySettings ProxySettings { get; set; } = ProxySettings.GetDefaults();

        /// <summary>
        /// A null source returns early, leaving every member null except ProxySettings, which keeps
        /// its initializer default.
        /// </summary>
        public ClientSettings(ClientSettings other)
        {
            if (other == null)
            {
                return;
            }
            AssignedServer = other.AssignedServer;
            AssignedRemoteScanServer = other.AssignedRemoteScanServer;
            AllowClientIUpdate = other.AllowClientIUpdate;
            AllowQuarantine = other.AllowQuarantine;
            AllowScanjob = other.AllowScanjob;
            AutoUpdateProgram = other.AutoUpdateProgram;
            AutoUpdateVirusDB = other.AutoUpdateVirusDB;
            BackgroundScanEnabled = other.BackgroundScanEnabled;
            // Copies the reference first; when the source list is non-null, the per-item copy
            // below replaces it, and when it is null this stays null.
            BackgroundScanFolders = other.BackgroundScanFolders;
            // Assigned directly rather than rebuilt from a copy, unlike the lists and
            // ProxySettings.
            ClientUpdateSettings = other.ClientUpdateSettings;
            Comment = other.Comment;
            EnablePasswordProtection = other.EnablePasswordProtection;
            ChangeOptionsPassword = other.ChangeOptionsPassword;
            RebootMode = other.RebootMode;
            MiiEnabled = other.MiiEnabled;
            if (other.ScanJobExcludes != null)
            {
                // Each exclude is rebuilt through the ExcludeItem copy constructor; a null source
                // list leaves this null.
                ScanJobExcludes = other.ScanJobExcludes.Select(item => new ExcludeItem(item)).ToList();
            }
            if (other.BackgroundScanFolders != null)
            {
                BackgroundScanFolders = other.BackgroundScanFolders.Select(item => new FolderItem(item)).ToList();
            }
            TrayIconMode = other.TrayIconMode;
            UserMayChangeEMail = other.UserMayChangeEMail;
            UserMayChangeGuard = other.UserMayChangeGuard;
            UserMayChangeWeb = other.UserMayChangeWeb;
            // A null source proxy gives null here, overwriting the initializer default.
            ProxySettings = other.ProxySettings?.DeepClone();
        }

        public ClientSettings()
        {
        }

        /// <summary>
        /// Only the lists and update settings get values; every nullable flag stays null, and
        /// ProxySettings comes from its initializer.
        /// </summary>
        public static ClientSettings GetDefault() =>
            new ClientSettings()
            {
                ScanJobExcludes = new List<ExcludeItem>(),
                BackgroundScanFolders = new List<FolderItem>(),
                ClientUpdateSettings = ClientSigUpdateSettings.GetDefault()
            };
    }
}
