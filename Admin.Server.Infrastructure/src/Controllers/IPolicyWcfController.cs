/*
 * Declares the WCF contract an admin client uses to read and change policy settings for
 * application, device, content and internet control, along with rule lists, content categories and
 * unblock actions. Most operations take one parameter object, so new data for a call goes into
 * that object and the signature stays the same. The contract keeps no shared state and needs no
 * call order; each operation stands alone on the wire.
 */
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Policy;
using System.Collections.Generic;

using System.ServiceModel;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Controllers
{
    /// <summary>
    /// This Name and the namespace identify the contract to clients, so changing either one breaks
    /// clients built against the current values; every admin channel in this project uses the same
    /// namespace.
    /// </summary>
    [ServiceContract(Namespace = "http://services.dalnolio.de/mms/admin", Name = "PolicyChannel")]
    public interface IPolicyWcfController
    {
        /// <summary>
        /// Each OperationContract Name sets the operation's name in the contract and the message
        /// action built from it. A C# method can be renamed without affecting clients as long as
        /// this string stays the same.
        /// </summary>
        [OperationContract(Name = "AddContentCtrlWhiteBlacklist")]
        void AddContentCtrlWhiteBlacklist(AddContentCtrlWhiteBlacklistParam param);

        /// <summary>
        /// This is the only Apply operation here that returns data to the caller: a list of ints.
        /// </summary>
        [OperationContract(Name = "ApplyAppCtrlSettings")]
        List<int> ApplyAppCtrlSettings(ApplyAppCtrlSettingsParam param);

        [OperationContract(Name = "ApplyDeviceCtrlSettings")]
        void ApplyDeviceCtrlSettings(ApplyDeviceCtrlSettingsParam param);

        [OperationContract(Name = "ApplyContentCtrlSettings")]
        void ApplyContentCtrlSettings(ApplyContentCtrlSettingsParam param);

        [OperationContract(Name = "ApplyInetCtrlSettings")]
        void ApplyInetCtrlSettings(ApplyInetCtrlSettingsParam param);

        [OperationContract(Name = "DeleteUrlFromContentBlacklist")]
        void DeleteUrlFromContentBlacklist(DeleteUrlFromContentBlacklistParam param);

        [OperationContract(Name = "EnableApplication")]
        void EnableApplication(EnableApplicationParam param);

        /// <summary>
        /// This call takes bare ids rather than a parameter object. WCF names the request element
        /// after the parameter, so renaming ids changes the message that clients send.
        /// </summary>
        [OperationContract(Name = "EnableAuditHttp")]
        void EnableAuditHttp(List<int> ids);

        [OperationContract(Name = "ReadAppCtrlRules")]
        List<AppCtrlRule> ReadAppCtrlRules(ReadAppCtrlRulesParam param);

        [OperationContract(Name = "ReadAppCtrlSettings")]
        ReadAppCtrlSettingsResult ReadAppCtrlSettings(ReadPolicySettingsParam param);

        [OperationContract(Name = "ReadContentCtrlCategories")]
        List<ContentCtrlCategory> ReadContentCtrlCategories();

        [OperationContract(Name = "ReadContentCtrlSettings")]
        ReadContentCtrlSettingsResult ReadContentCtrlSettings(ReadPolicySettingsParam param);

        [OperationContract(Name = "ReadDeviceCtrlSettings")]
        ReadDeviceCtrlSettingsResult ReadDeviceCtrlSettings(ReadPolicySettingsParam param);

        [OperationContract(Name = "ReadInetCtrlSettings")]
        ReadInetCtrlSettingsResult ReadInetCtrlSettings(ReadPolicySettingsParam param);

        [OperationContract(Name = "UnblockContentCtrlCategories")]
        void UnblockContentCtrlCategories(UnblockContentCtrlCategoriesParam param);

        [OperationContract(Name = "UnblockDevice")]
        void UnblockDevice(UnblockDeviceParam param);

        [OperationContract(Name = "UnblockDeviceViaWhitelist")]
        void UnblockDeviceViaWhitelist(UnblockDeviceViaWhitelistParam param);
    }
}
