/*
 * Declares the WCF contract for server administration: logins, mail groups and mail server
 * settings, backup archive handling, clean-up and sync settings, license queries, and a server
 * overview per netgroup. BackupSettings, CleanUpSettings and MailServerSettings each use the same
 * class for their Get and Set operations, so a client can read an object, change it and send it
 * back. Sync settings differ: they are read with a netgroup id but written through a separate
 * SyncSettingsParam.
 */
using System.Collections.Generic;

using System.ServiceModel;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Server;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Controllers
{
    /// <summary>
    /// ServerChannel is the contract's name on the wire, and changing it or the shared namespace
    /// breaks existing clients.
    /// </summary>
    [ServiceContract(Namespace = "http://services.dalnolio.de/mms/admin", Name = "ServerChannel")]
    public interface IServerWcfController
    {
        [OperationContract(Name = "AddMailGroups")]
        void AddMailGroups(List<MailGroup> mailgroups);

        [OperationContract(Name = "BrowseBackupArchiveFiles")]
        BrowseBackupArchiveFilesResult BrowseBackupArchiveFiles(BrowseBackupArchiveFilesParam param);

        [OperationContract(Name = "CheckPathForArchive")]
        bool CheckPathForArchive(string path);

        /// <summary>
        /// Login ids are long here and in DeleteLogin, while mail group ids are int, so the two
        /// kinds of id use different types.
        /// </summary>
        [OperationContract(Name = "CreateLogin")]
        long CreateLogin(LoginParam login);

        [OperationContract(Name = "DeleteFile")]
        DeleteFileResult DeleteFile(DeleteFileParam param);

        [OperationContract(Name = "DeleteLogin")]
        void DeleteLogin(List<long> loginIds);

        /// <summary>
        /// This delete returns a list of ints, unlike DeleteLogin, which returns nothing.
        /// </summary>
        [OperationContract(Name = "DeleteMailGroups")]
        List<int> DeleteMailGroups(List<int> mailgroupIds);

        [OperationContract(Name = "GetAllowLicUpload")]
        bool GetAllowLicUpload();

        [OperationContract(Name = "GetBackupPassword")]
        GetBackupPasswordResult GetBackupPassword();

        [OperationContract(Name = "GetBackupSettings")]
        BackupSettings GetBackupSettings();

        [OperationContract(Name = "GetCleanUpSettings")]
        CleanUpSettings GetCleanUpSettings();

        /// <summary>
        /// This takes one netgroup id, not a list, so a client needs one call per group.
        /// </summary>
        [OperationContract(Name = "GetDefaultBackupArchivePath")]
        string GetDefaultBackupArchivePath(int netgroupId);

        [OperationContract(Name = "GetIsLicenseValid")]
        bool GetIsLicenseValid();

        [OperationContract(Name = "GetLicenseInfo")]
        GetLicenseInfoResult GetLicenseInfo();

        [OperationContract(Name = "GetLicenseInfoForTenant")]
        GetLicenseInfoForTenantResult GetLicenseInfoForTenant();

        [OperationContract(Name = "GetLocalIP")]
        string GetLocalIP();

        [OperationContract(Name = "GetLogins")]
        List<Login> GetLogins();

        [OperationContract(Name = "GetMailGroups")]
        List<MailGroup> GetMailGroups();

        [OperationContract(Name = "GetMailServerSettings")]
        MailServerSettings GetMailServerSettings();

        [OperationContract(Name = "GetServerOverviewItems")]
        List<ServerOverviewItem> GetServerOverviewItems(List<int> netgroupIds);

        [OperationContract(Name = "GetSyncSettings")]
        SyncSettings GetSyncSettings(int netgroupId);

        [OperationContract(Name = "GetUsedLicenses")]
        int GetUsedLicenses();

        [OperationContract(Name = "ImportBackupFile")]
        int ImportBackupFile(ImportBackupFileParam param);

        [OperationContract(Name = "SetBackupSettings")]
        void SetBackupSettings(BackupSettings settings);

        [OperationContract(Name = "SetCleanUpSettings")]
        void SetCleanUpSettings(CleanUpSettings settings);

        [OperationContract(Name = "SetMailServerSettings")]
        void SetMailServerSettings(MailServerSettings settings);

        [OperationContract(Name = "SetSyncSettings")]
        void SetSyncSettings(SyncSettingsParam syncSettingsParam);

        [OperationContract(Name = "UpdateLogin")]
        void UpdateLogin(LoginParam login);

        [OperationContract(Name = "UpdateMailGroups")]
        void UpdateMailGroups(List<MailGroup> mailgroups);
    }
}
