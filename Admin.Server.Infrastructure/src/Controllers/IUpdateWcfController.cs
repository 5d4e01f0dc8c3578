/*
 * Declares the WCF contract for update management: manual and internet updates, signature,
 * program-file and stepwise update settings, released updates, rollback count and update server
 * settings. StepwiseUpdateSettings, SignatureUpdateSettings and UpdateServerSettings each use the
 * same class for reading and writing, so clients can send back what they read.
 */
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Update;
using System;
using System.Collections.Generic;
using System.ServiceModel;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Controllers
{
    [ServiceContract(Namespace = "http://services.dalnolio.de/mms/admin", Name = "UpdateChannel")]
    public interface IUpdateWcfController
    {
        [OperationContract(Name = "PerformManualUpdate")]
        void PerformManualUpdate(List<int> netgroupIds, bool programUpdate);

        [OperationContract(Name = "GetAvailableEngines")]
        GetAvailableEnginesResult GetAvailableEngines();

        [OperationContract(Name = "SetStepwiseUpdateSettings")]
        void SetStepwiseUpdateSettings(StepwiseUpdateSettings settings);

        [OperationContract(Name = "SetProgramFilesUpdateSchedule")]
        void SetProgramFilesUpdateSchedule(Schedule schedule);
        [OperationContract(Name = "GetProgramFilesUpdateSettings")]
        GetProgramFilesUpdateSettingsResult GetProgramFilesUpdateSettings();
        [OperationContract(Name = "GetLastSignatureUpdateTime")]
        DateTime GetLastSignatureUpdateTime();

        /// <summary>
        /// Both this and GetUpdateVersion take the update type as a plain int, not an enum.
        /// </summary>
        [OperationContract(Name = "GetReleasedUpdates")]
        GetReleasedUpdatesResult GetReleasedUpdates(int type);

        [OperationContract(Name = "GetUpdateRollback")]
        int GetUpdateRollback();

        [OperationContract(Name = "GetStepwiseUpdateSettings")]
        StepwiseUpdateSettings GetStepwiseUpdateSettings();
        [OperationContract(Name = "GetUpdateVersion")]
        string GetUpdateVersion(int updateType);
        [OperationContract(Name = "UpdateReleasedUpdates")]
        UpdateReleasedUpdatesResult UpdateReleasedUpdates(UpdateReleasedUpdatesParam param);

        [OperationContract(Name = "StartInternetUpdate")]
        void StartInternetUpdate(bool clientSoftwareUpdate);
        /// <summary>
        /// The wire name is SetUpdateRollbackCount, while the method is SetUpdateRollback, so
        /// clients must use the wire name.
        /// </summary>
        [OperationContract(Name = "SetUpdateRollbackCount")]
        void SetUpdateRollback(int count);

        [OperationContract(Name = "GetSignatureUpdateSettings")]
        SignatureUpdateSettings GetSignatureUpdateSettings();

        [OperationContract(Name = "SetSignatureUpdateSettings")]
        void SetSignatureUpdateSettings(SignatureUpdateSettings settings);
        [OperationContract(Name = "SetUpdateServerSettings")]
        void SetUpdateServerSettings(UpdateServerSettings settings);

        /// <summary>
        /// isSecondaryMms is nullable, so a request may leave it unset, and SetUpdateServerSettings
        /// takes no such flag.
        /// </summary>
        [OperationContract(Name = "GetUpdateServerSettings")]
        UpdateServerSettings GetUpdateServerSettings(bool? isSecondaryMms);
        [OperationContract(Name = "SetUpdateStatus")]
        void SetUpdateStatus(UpdateStatus status);

        /// <summary>
        /// This takes int[] where other operations here take List&lt;int&gt;, and both serialize to
        /// the same array form.
        /// </summary>
        [OperationContract(Name = "MigrateSources")]
        void MigrateSources(int[] netgroupIds);
    }
}
