/*
 * Turns a ClientSettings change set into audit records, one per settings area, plus separate added
 * and deleted records for scan-job excludes and idle-scan folders. The base class's hook calls
 * WriteImplementationAuditingDataToList, which fills each record through the helpers in a fixed
 * order and passes it to WriteAuditingData. Only values that are set go into a record: null or
 * unset options are skipped, so a record can be empty. ClientSettings must be assigned before the
 * hook runs, because every helper reads it without a null check.
 */
using System.Linq;
using System.Runtime.Serialization;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Log;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Settings
{
    [DataContract]
    public class ClientSettingsWithAuditing : SettingsWithAuditing
    {
        [DataMember] public ClientSettings ClientSettings { get; set; }

        /// <summary>
        /// Not a data member, so it is not serialized with the rest; the caller must set it, and
        /// only the proxy record reads it.
        /// </summary>
        public ProxyType? ProxyType { get; set; }

        /// <summary>
        /// The order of calls fixes the order of the records; each added record is written just
        /// before its matching deleted record.
        /// </summary>
        protected override void WriteImplementationAuditingDataToList()
        {
            WriteAuditingData(GetGeneralSettingsAuditingData());
            WriteAuditingData(GetUpdateAuditingData());
            WriteAuditingData(GetProxyServerAuditingData());
            WriteAuditingData(GetClientFunctionAuditingData());
            var (addedScanjobExcludes, deletedScanjobExcludes) = GetScanjobExcludesAuditingData();
            WriteAuditingData(addedScanjobExcludes);
            WriteAuditingData(deletedScanjobExcludes);
            WriteAuditingData(GetIdleScanAuditingData());
            var (addedIdleScanPaths, deletedIdleScanPaths) = GetIdleScanExcludesAuditingData();
            WriteAuditingData(addedIdleScanPaths);
            WriteAuditingData(deletedIdleScanPaths);
        }

        /// <summary>
        /// Adds only the options that are set. The tray mode is logged as "TrayMode" followed by
        /// the enum value's name, and the flag as the bool's text, "True" or "False".
        /// </summary>
        private AuditingData GetGeneralSettingsAuditingData()
        {
            var auditingData = CreateAuditingData(AuditingDataType.ClientGeneralSettings);
            if (ClientSettings.Comment != null)
            {
                auditingData.Data.Add("Comment", ClientSettings.Comment);
            }
            if (ClientSettings.TrayIconMode.HasValue)
            {
                auditingData.Data.Add("TrayIconMode", "TrayMode" + ClientSettings.TrayIconMode.Value);
            }
            if (ClientSettings.AssignedServer != null)
            {
                auditingData.Data.Add("AssignedServer", ClientSettings.AssignedServer);
            }
            if (ClientSettings.MiiEnabled.HasValue)
            {
                auditingData.Data.Add("MiiEnabled", ClientSettings.MiiEnabled.Value.ToString());
            }

            return auditingData;
        }

        /// <summary>
        /// Top-level update flags are recorded first; if ClientUpdateSettings is null the record
        /// stops there, holding only those flags.
        /// </summary>
        private AuditingData GetUpdateAuditingData()
        {
            var auditingData = CreateAuditingData(AuditingDataType.ClientUpdateSettings);
            if (ClientSettings.AutoUpdateVirusDB.HasValue)
            {
                auditingData.Data.Add("AutoUpdateVirusDB", ClientSettings.AutoUpdateVirusDB.Value.ToString());
            }
            if (ClientSettings.AutoUpdateProgram.HasValue)
            {
                auditingData.Data.Add("AutoUpdateProgram", ClientSettings.AutoUpdateProgram.Value.ToString());
            }
            if (ClientSettings.RebootMode.HasValue)
            {
                auditingData.Data.Add("RebootMode", ClientSettings.RebootMode.Value.ToString());
            }
            if (ClientSettings.ClientUpdateSettings == null)
            {
                return auditingData;
            }
            if (ClientSettings.ClientUpdateSettings.UpdateType.HasValue)
            {
                auditingData.Data.Add("UpdateType", ClientSettings.ClientUpdateSettings.UpdateType.Value.ToString());
            }
            if (ClientSettings.ClientUpdateSettings.ScheduleType.HasValue)
            {
                auditingData.Data.Add("ScheduleType", ClientSettings.ClientUpdateSettings.ScheduleType.Value.ToString());
            }
            if (ClientSettings.ClientUpdateSettings.ScheduleTime != null)
            {
                auditingData.Data.Add("ScheduleTime", ClientSettings.ClientUpdateSettings.ScheduleTime);
            }
            if (ClientSettings.ClientUpdateSettings.UseMmsLogin.HasValue)
            {
                auditingData.Data.Add("UseMmsLogin", ClientSettings.ClientUpdateSettings.UseMmsLogin.Value.ToString());
            }
            if (ClientSettings.ClientUpdateSettings.LoginUserName != null)
            {
                auditingData.Data.Add("LoginUserName", ClientSettings.ClientUpdateSettings.LoginUserName);
            }
            // The password is written only in masked form via ToMaskedString, never as plain text.
            if (ClientSettings.ClientUpdateSettings.LoginPassword != null)
            {
                auditingData.Data.Add("LoginPassword", ClientSettings.ClientUpdateSettings.LoginPassword.ToMaskedString());
            }
            if (ClientSettings.ClientUpdateSettings.CheckVersion.HasValue)
            {
                auditingData.Data.Add("CheckVersion", ClientSettings.ClientUpdateSettings.CheckVersion.Value.ToString());
            }

            return auditingData;
        }

        /// <summary>
        /// If ClientSettings.ProxySettings is null the record comes back empty, even when ProxyType
        /// is set, because that check comes first.
        /// </summary>
        private AuditingData GetProxyServerAuditingData()
        {
            var auditingData = CreateAuditingData(AuditingDataType.ClientProxyServerSettings);
            if (ClientSettings.ProxySettings == null)
            {
                return auditingData;
            }
            if (ProxyType.HasValue)
            {
                // Logged as "ProxyType" followed by the enum value's name, in the same style as
                // the tray mode.
                auditingData.Data.Add("ProxyType", "ProxyType" + ProxyType.Value);
            }
            if (ClientSettings.ProxySettings.Server != null)
            {
                auditingData.Data.Add("ProxyServer", ClientSettings.ProxySettings.Server);
            }
            if (ClientSettings.ProxySettings.Port != null)
            {
                auditingData.Data.Add("Port", ClientSettings.ProxySettings.Port);
            }
            if (ClientSettings.ProxySettings.Username != null)
            {
                // These key names repeat those in the update record, but they go into a separate
                // record, so they don't collide.
                auditingData.Data.Add("LoginUserName", ClientSettings.ProxySettings.Username);
            }
            if (ClientSettings.ProxySettings.Password != null)
            {
                // Masked in the same way as the other passwords before it is recorded.
                auditingData.Data.Add("LoginPassword", ClientSettings.ProxySettings.Password.ToMaskedString());
            }

            return auditingData;
        }

        /// <summary>
        /// Covers the user-permission flags and the options password; each one is added only when
        /// set, and the password is masked.
        /// </summary>
        private AuditingData GetClientFunctionAuditingData()
        {
            var auditingData = CreateAuditingData(AuditingDataType.ClientAllowedFunctions);
            if (ClientSettings.AllowScanjob.HasValue)
            {
                auditingData.Data.Add("AllowScanjob", ClientSettings.AllowScanjob.Value.ToString());
            }
            if (ClientSettings.AllowClientIUpdate.HasValue)
            {
                auditingData.Data.Add("AllowClientIUpdate", ClientSettings.AllowClientIUpdate.Value.ToString());
            }
            if (ClientSettings.UserMayChangeGuard.HasValue)
            {
                auditingData.Data.Add("UserMayChangeGuard", ClientSettings.UserMayChangeGuard.Value.ToString());
            }
            if (ClientSettings.UserMayChangeEMail.HasValue)
            {
                auditingData.Data.Add("UserMayChangeEMail", ClientSettings.UserMayChangeEMail.Value.ToString());
            }
            if (ClientSettings.UserMayChangeWeb.HasValue)
            {
                auditingData.Data.Add("UserMayChangeWeb", ClientSettings.UserMayChangeWeb.Value.ToString());
            }
            if (ClientSettings.AllowQuarantine.HasValue)
            {
                auditingData.Data.Add("AllowQuarantine", ClientSettings.AllowQuarantine.Value.ToString());
            }
            if (ClientSettings.EnablePasswordProtection.HasValue)
            {
                auditingData.Data.Add("EnablePasswordProtection", ClientSettings.EnablePasswordProtection.Value.ToString());
            }
            if (ClientSettings.ChangeOptionsPassword != null)
            {
                auditingData.Data.Add("ChangeOptionsPassword", ClientSettings.ChangeOptionsPassword.ToMaskedString());
            }

            return auditingData;
        }

        /// <summary>
        /// Collects the excludes flagged Added and those flagged Deleted into two records keyed
        /// "1", "2" and so on, numbered separately for each. For example, [A added, B deleted, C
        /// added] gives added {"1": A, "2": C} and deleted {"1": B}. An item flagged both ways
        /// appears in both records. A null list gives two empty records.
        /// </summary>
        private (AuditingData Added, AuditingData Deleted) GetScanjobExcludesAuditingData()
        {
            var added = CreateAuditingData(AuditingDataType.ClientScanjobExcludes);
            var deleted = CreateAuditingData(AuditingDataType.ClientScanjobExcludesDeleted);
            if (ClientSettings.ScanJobExcludes == null)
            {
                return (Added: added, Deleted: deleted);
            }
            var addedItems = ClientSettings.ScanJobExcludes.Where((ExcludeItem e) => e.Added).ToArray();
            var deletedItems = ClientSettings.ScanJobExcludes.Where((ExcludeItem e) => e.Deleted).ToArray();
            for (var i = 0; i < addedItems.Length; i++)
            {
                added.Data.Add((i + 1).ToString(), addedItems[i].Definition);
            }
            for (var j = 0; j < deletedItems.Length; j++)
            {
                deleted.Data.Add((j + 1).ToString(), deletedItems[j].Definition);
            }

            return (Added: added, Deleted: deleted);
        }

        /// <summary>
        /// Records only whether idle scanning is switched on, and only when that flag is set.
        /// </summary>
        private AuditingData GetIdleScanAuditingData()
        {
            var auditingData = CreateAuditingData(AuditingDataType.ClientIdleScanEnabled);
            if (ClientSettings.BackgroundScanEnabled.HasValue)
            {
                auditingData.Data.Add("Enabled", ClientSettings.BackgroundScanEnabled.Value.ToString());
            }

            return auditingData;
        }

        /// <summary>
        /// Works like the scan-job excludes, but over BackgroundScanFolders, and it records each
        /// item's Folder value.
        /// </summary>
        private (AuditingData Added, AuditingData Deleted) GetIdleScanExcludesAuditingData()
        {
            var added = CreateAuditingData(AuditingDataType.ClientIdleScanPathInclude);
            var deleted = CreateAuditingData(AuditingDataType.ClientIdleScanPathIncludeDeleted);
            if (ClientSettings.BackgroundScanFolders == null)
            {
                return (Added: added, Deleted: deleted);
            }
            var addedItems = ClientSettings.BackgroundScanFolders.Where((FolderItem e) => e.Added).ToArray();
            var deletedItems = ClientSettings.BackgroundScanFolders.Where((FolderItem e) => e.Deleted).ToArray();
            for (var i = 0; i < addedItems.Length; i++)
            {
                added.Data.Add((i + 1).ToString(), addedItems[i].Folder);
            }
            for (var j = 0; j < deletedItems.Length; j++)
            {
                deleted.Data.Add((j + 1).ToString(), deletedItems[j].Folder);
            }

            return (Added: added, Deleted: deleted);
        }
    }
}
