/*
 * Declares the core admin WCF contract: login checking, server information and state, listing
 * update files, action and telemetry Guids, and reading and writing the admin configuration. Most
 * operations take one parameter object or a Guid and return a result type. GetMmsInfo,
 * GetAdminConfig and SetAdminConfig do not follow this pattern.
 */
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Admin;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.LegacyAdminService;
using System;
using System.ServiceModel;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Controllers
{
    [ServiceContract(Name = "MmsServiceAdmin", Namespace = "http://services.example/mms/admin")]
    public interface IMmsServiceAdminWcfController
    {
        [OperationContract(Name = "CheckLogin")]
        CheckLoginResult CheckLogin(CheckLoginParam param);

        [OperationContract(Name = "GetMmsInfo")]
        GetMmsInfoResult GetMmsInfo();

        [OperationContract(Name = "GetServerState")]
        GetServerStateResult GetServerState(GetServerStateParam p);

        [OperationContract(Name = "GetUpdateFileList")]
        GetUpdateFileListResult GetUpdateFileList(GetUpdateFileListParam param);

        /// <summary>
        /// Pairs with IsActionGuidSet, which takes the same bare Guid type and answers with a bool.
        /// </summary>
        [OperationContract(Name = "SetActionGuid")]
        void SetActionGuid(Guid actionGuid);

        [OperationContract(Name = "IsActionGuidSet")]
        bool IsActionGuidSet(Guid actionGuid);

        /// <summary>
        /// Takes only a Guid and returns nothing, so callers get no confirmation value back.
        /// </summary>
        [OperationContract(Name = "SetTelemetry")]
        void SetTelemetry(Guid telemetryIdent);

        /// <summary>
        /// GetAdminConfig and SetAdminConfig exchange the same AdminConfig type, so a client can
        /// read a configuration, change it and send it back whole.
        /// </summary>
        [OperationContract(Name = "GetAdminConfig")]
        AdminConfig GetAdminConfig();

        [OperationContract(Name = "SetAdminConfig")]
        void SetAdminConfig(AdminConfig config);
    }
}
