using System;
using System.Collections.Generic;
using System.ServiceModel;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Patching;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Controllers
{
    /// <summary>
    /// Patch management of one server: its patches, their states on the clients, the detect and
    /// deploy jobs and the patch settings. IDs are the server's own netgroup and patch IDs; client
    /// machines are named by machine name.
    /// </summary>
    [ServiceContract(Namespace = "http://services.dalnolio.de/mms/admin", Name = "PatchingChannel")]
    public interface IPatchingWcfController
    {
        /// <summary>
        /// Counts over the same filter that GetPagedPatchingOverview cuts its pages from.
        /// </summary>
        [OperationContract(Name = "GetPatchingOverviewCount")]
        int GetPatchingOverviewCount(List<int> netgroupIds, bool pendingAndCriticalOnly);

        [OperationContract(Name = "GetPagedPatchingOverview")]
        List<PatchingOverviewItemDto> GetPagedPatchingOverview(List<int> netgroupIds, bool pendingAndCriticalOnly, int offset, int limit);

        /// <summary>
        /// The states of the patches that the given patch supersedes on the given client.
        /// </summary>
        [OperationContract(Name = "GetSupersededOverview")]
        List<PatchingOverviewItemDto> GetSupersededOverview(int netgroupId, int patchId);

        /// <summary>
        /// True while the server still downloads patches.
        /// </summary>
        [OperationContract(Name = "HasPendingPatchDownloads")]
        bool HasPendingPatchDownloads();

        /// <summary>
        /// True when patch management is turned off for any of the given client groups.
        /// </summary>
        [OperationContract(Name = "HasDisabledPatchManagement")]
        bool HasDisabledPatchManagement(List<int> netgroupIds);

        /// <summary>
        /// Counts over the same filter that GetPagedPatchSignatures cuts its pages from.
        /// </summary>
        [OperationContract(Name = "GetPatchSignaturesCount")]
        int GetPatchSignaturesCount(PatchSignaturesParam param);

        [OperationContract(Name = "GetPagedPatchSignatures")]
        List<PatchSignatureDto> GetPagedPatchSignatures(PatchSignaturesParam param, int offset, int limit);

        [OperationContract(Name = "GetPatchSignaturesByIds")]
        List<PatchSignatureDto> GetPatchSignaturesByIds(List<int> patchIds);

        /// <summary>
        /// The patches that the given patch supersedes. Only the columns of param are filled.
        /// </summary>
        [OperationContract(Name = "GetSupersededPatches")]
        List<PatchSignatureDto> GetSupersededPatches(int patchId, PatchSignaturesParam param);

        [OperationContract(Name = "BlacklistPatches")]
        void BlacklistPatches(List<int> patchIds, bool blacklist);

        [OperationContract(Name = "SetPatchPriority")]
        void SetPatchPriority(List<int> patchIds, TabPpxpls.Criticality priority);

        /// <summary>
        /// selectedId names the client whose own settings are returned; null merges the groups.
        /// </summary>
        [OperationContract(Name = "GetPatchSettings")]
        GetPatchSettingsDto GetPatchSettings(List<int> netgroupIds, int? selectedId);

        [OperationContract(Name = "ApplyPatchSettings")]
        void ApplyPatchSettings(List<int> netgroupIds, PatchSettingsDto settings);

        /// <summary>
        /// One deploy job that installs the given patches on the clients of the given groups.
        /// </summary>
        [OperationContract(Name = "AddDeployJob")]
        void AddDeployJob(string jobName, List<int> netgroupIds, List<int> patchIds, DateTime dateTime, TabPpxdeployjobconfig.Option option, int optionMinutes, bool applyForGroup);

        /// <summary>
        /// Deploy jobs, or rollback jobs that uninstall, for the patches listed per machine name.
        /// </summary>
        [OperationContract(Name = "AddDeployJobsByPatchId")]
        void AddDeployJobsByPatchId(Dictionary<string, List<int>> patchIdsByMachine, string jobName, DateTime dateTime, TabPpxdeployjobconfig.Option option, int optionMinutes, bool isRollback);

        /// <summary>
        /// One detect job for the clients of the given groups; groupId names the group job it
        /// belongs to, if any.
        /// </summary>
        [OperationContract(Name = "AddDetectJob")]
        void AddDetectJob(List<int> netgroupIds, int? groupId, DetectJobDto job);

        /// <summary>
        /// Detect jobs for the patches listed per machine name.
        /// </summary>
        [OperationContract(Name = "AddDetectJobsByPatchId")]
        void AddDetectJobsByPatchId(Dictionary<string, List<int>> patchIdsByMachine, DetectJobDto job);
    }
}
