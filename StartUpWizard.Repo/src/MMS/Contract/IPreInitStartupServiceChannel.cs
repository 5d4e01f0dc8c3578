/*
 * Declares the WCF client contract for the admin service, named after the service so calls reach
 * its endpoint. Most operations come as a synchronous method and a Task-based twin. Where the twin
 * sets an Action, it matches the synchronous method's default (namespace, contract name,
 * operation), so both reach one server operation.
 */
namespace Dalnolio.AntiVirus.Business.StartUpWizard.Repo.MMS.Contract
{
    using System;
    using System.ServiceModel;
    using System.Threading.Tasks;

    [ServiceContract(Namespace = Constant.AdminServiceNamespace, Name = "MmsServiceAdmin")]
    public interface IPreInitStartupServiceChannel
    {
        #region Public Methods and Operators

        [OperationContract]
        CheckLoginResult CheckLogin(CheckLoginParam param);

        /// <summary>
        /// ReplyAction adds Response to the action, the same default the synchronous method gets;
        /// if the two differed, the reply would not be matched to the request.
        /// </summary>
        [OperationContract(
            Action =
                Constant.AdminServiceNamespace + "/" + Constant.AdminServiceName + "/"
                + "CheckLogin",
            ReplyAction =
                Constant.AdminServiceNamespace + "/" + Constant.AdminServiceName + "/"
                + "CheckLogin" + "Response")]
        Task<CheckLoginResult> CheckLoginAsync(
            CheckLoginParam param);

        [OperationContract]
        GetServerStateResult GetServerState(GetServerStateParam p);

        [OperationContract(
            Action =
                Constant.AdminServiceNamespace + "/" + Constant.AdminServiceName + "/"
                + "GetServerState",
            ReplyAction =
                Constant.AdminServiceNamespace + "/" + Constant.AdminServiceName + "/"
                + "GetServerState" + "Response")]
        Task<GetServerStateResult> GetServerStateAsync(
            GetServerStateParam p);

        [OperationContract]
        
        void SetActionGuid(Guid actionGuid);

        /// <summary>
        /// Only Action is set here, so the reply action falls back to the WCF default, and the call
        /// still waits for the server because it is not marked one-way.
        /// </summary>
        [OperationContract(
            Action =
                Constant.AdminServiceNamespace + "/" + Constant.AdminServiceName + "/"
                + "SetActionGuid")]
        Task SetActionGuidAsync(
            Guid actionGuid);

        [OperationContract]
        void SetTelemetry(Guid telemetryIdent);

        [OperationContract(
            Action =
                Constant.AdminServiceNamespace + "/" + Constant.AdminServiceName + "/"
                + "SetTelemetry")]
        Task SetTelemetryAsync(
            Guid telemetryIdent);

        [OperationContract(
            Action =
                Constant.AdminServiceNamespace + "/" + Constant.AdminServiceName + "/" + 
                "GetTechnologyCache",
            ReplyAction =
                Constant.AdminServiceNamespace + "/" + Constant.AdminServiceName + "/" + 
                "GetTechnologyCache" + "Response")]
        Task<TechnologyCache> GetTechnologyCacheAsync();

        /// <summary>
        /// IsOneWay = false is the default anyway, so the caller blocks until the TechnologyCache
        /// reply arrives or the channel faults.
        /// </summary>
        [OperationContract(IsOneWay = false)]
        TechnologyCache GetTechnologyCache();

        #endregion
    }
}
