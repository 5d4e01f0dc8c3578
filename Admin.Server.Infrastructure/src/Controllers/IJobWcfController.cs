/*
 * Declares the WCF service contract for backup, restore and scan jobs, and for actions on report
 * entries such as quarantine moves, curing, deletion and keyboard blocking. The interface has no
 * logic or state of its own; its behaviour comes from whatever class implements it and is hosted
 * on the endpoint. Each operation carries an explicit wire name. Renaming a C# method therefore
 * leaves clients untouched, but changing a Name string or a parameter shape breaks existing
 * callers.
 */
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Jobs;
using System.Collections.Generic;
using System.ServiceModel;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Controllers
{
    /// <summary>
    /// The contract name and namespace together identify this channel on the wire. Generated
    /// clients must match both exactly, so editing either one is a breaking change.
    /// </summary>
    [ServiceContract(Name = "JobChannel", Namespace = "http://services.example/mms/admin")]
    public interface IJobWcfController
    {
        [OperationContract(Name = "AbortBackupJob")]
        void AbortBackupJob(List<int> ids);

        [OperationContract(Name = "AbortRestoreJobs")]
        void AbortRestoreJobs(List<int> ids);

        /// <summary>
        /// Id lists appear as both int[] and List&lt;int&gt; across this contract. The default WCF
        /// data contract serializer encodes both as the same sequence of integers, so the choice
        /// does not change the message format.
        /// </summary>
        [OperationContract(Name = "AbortScanJobs")]
        void AbortScanJobs(int[] ids);

        [OperationContract(Name = "AddBackupJob")]
        void AddBackupJob(AddBackupJobParam param);

        [OperationContract(Name = "AddRestoreJob")]
        List<RestoreJob> AddRestoreJob(int[] netgroupIds, RestoreJob restoreJob);

        [OperationContract(Name = "AddScanJobs")]
        void AddScanJobs(AddScanJobsParam param);

        /// <summary>
        /// BlockKeyboards, CureAndMoveBackFromQuarantine, CureVirus, DeleteFileFromQuarantine,
        /// DeleteFiles, MoveBackFromQuarantine and MoveToQuarantine take report ids, not job ids.
        /// These are the same kind of id the log channel's report operations use.
        /// </summary>
        [OperationContract(Name = "BlockKeyboards")]
        void BlockKeyboards(int[] reportIds);

        [OperationContract(Name = "ContainsCloseGapAvClients")]
        bool ContainsCloseGapAvClients(int[] ids);

        [OperationContract(Name = "CureAndMoveBackFromQuarantine")]
        void CureAndMoveBackFromQuarantine(int[] reportIds);

        [OperationContract(Name = "CureVirus")]
        void CureVirus(int[] reportIds);

        [OperationContract(Name = "DeleteBackupJobDefinitions")]
        List<string> DeleteBackupJobDefinitions(List<int> ids);

        [OperationContract(Name = "DeleteFileFromQuarantine")]
        void DeleteFileFromQuarantine(int[] reportIds);

        [OperationContract(Name = "DeleteFiles")]
        void DeleteFiles(int[] reportIds);

        [OperationContract(Name = "DeleteHiddenItem")]
        void DeleteHiddenItem(int[] ids);

        [OperationContract(Name = "DeleteRestoreJobItems")]
        void DeleteRestoreJobItems(int[] jobIds);

        [OperationContract(Name = "DeleteScanJobLogs")]
        void DeleteScanJobLogs(int[] ids);

        [OperationContract(Name = "DeleteScanJobs")]
        void DeleteScanJobs(int[] ids);

        [OperationContract(Name = "EnableBackupJob")]
        void EnableBackupJob(EnableJobParam param);

        [OperationContract(Name = "EnableRestoreJob")]
        void EnableRestoreJob(int jobId, bool enable);

        /// <summary>
        /// The wire name is EnableScanJobs, even though the method is singular and takes one id
        /// with one flag. Clients see only the wire name.
        /// </summary>
        [OperationContract(Name = "EnableScanJobs")]
        void EnableScanJob(int id, bool enable);

        [OperationContract(Name = "GetArchivePaths")]
        List<string> GetArchivePaths(List<int> ids);

        [OperationContract(Name = "GetBackupJobs")]
        List<BackupJobItem> GetBackupJobs(GetJobsParam param);

        [OperationContract(Name = "GetBackups")]
        List<BackupItem> GetBackups(GetBackupsParam param);

        [OperationContract(Name = "GetRestoreJobs")]
        List<RestoreJob> GetRestoreJobs(List<int> netgroupIds);

        [OperationContract(Name = "GetRestoreJobSummary")]
        string GetRestoreJobSummary(int id);

        [OperationContract(Name = "GetScanJobLogs")]
        List<ScanJobLogItem> GetScanJobLogs(int id);

        [OperationContract(Name = "GetScanJobs")]
        List<ScanJobItem> GetScanJobs(int[] netgroupIds, bool verbose);

        [OperationContract(Name = "MoveBackFromQuarantine")]
        void MoveBackFromQuarantine(int[] reportIds);

        [OperationContract(Name = "MoveToQuarantine")]
        void MoveToQuarantine(int[] reportIds);

        [OperationContract(Name = "RestartBackupJob")]
        void RestartBackupJob(RestartBackupJobParam param);

        [OperationContract(Name = "RestartRestoreJob")]
        void RestartRestoreJob(List<int> jobIds);

        [OperationContract(Name = "RestartScanJobs")]
        void RestartScanJobs(int[] ids);

        [OperationContract(Name = "UpdateBackupJob")]
        void UpdateBackupJob(UpdateBackupJobParam param);

        /// <summary>
        /// The wire name UpdateRestoreJobById differs from the C# method name
        /// UpdateRestoreJobsById, and only the Name value is visible to callers. The method takes
        /// an array of jobs.
        /// </summary>
        [OperationContract(Name = "UpdateRestoreJobById")]
        void UpdateRestoreJobsById(RestoreJob[] restoreJobs);

        [OperationContract(Name = "UpdateScanJob")]
        void UpdateScanJob(ScanJobItem param);
    }
}
