/*
 * Exposes the protection-settings operations of the admin service through the Begin/End
 * asynchronous pattern. Each Begin method runs the matching synchronous call on _adminService
 * inside Task.Run and returns the Task itself as the IAsyncResult. The paired End method casts
 * that handle back to the expected Task type and passes it to HandleException to get the outcome.
 * In every Begin method the state object is unboxed as a CancellationToken, and the optional
 * AsyncCallback is chained with ContinueWith. Operations with no result return true so they share
 * the Task<bool> shape, and a caller must pass each Begin handle to the End method of the same
 * operation.
 */
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Firewall;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Report;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Settings;
using Dalnolio.AntiVirus.Business.Admin.Database.PolicyManager.Infrastructure;
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Threading.Tasks;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.PolicyManager;

namespace Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services
{
    internal sealed partial class AdminServiceAsync : IAdminServiceAsync
    {
        #region ClientSettings

        /// <summary>
        /// Runs ApplyClientSettings on a thread-pool thread; the lambda returns true only so that
        /// Task.Run yields a Task&lt;bool&gt;, the type EndApplyClientSettings casts to. The state
        /// s must be a boxed CancellationToken: a null or differently typed s throws at the cast
        /// before any task is created. The token only keeps the task from starting if it is already
        /// cancelled; it is not passed to the service call, so a running apply is not interrupted.
        /// </summary>
        public IAsyncResult BeginApplyClientSettings(ApplySettingsByIDParam<Database.Infrastructure.Settings.ClientSettingsWithAuditing> param, AsyncCallback c, Object s)
        {
            var t = Task.Run(() =>
            {
                _adminService.ApplyClientSettings(param);
                return true;
            }, (System.Threading.CancellationToken)s);

            // ContinueWith with default options runs the callback after the task ends in any way,
            // faulted or cancelled included, and hands it the task itself, so the callback can
            // pass that straight to the End method.
            if (c != null)
                t.ContinueWith((_t) => c(_t));

            // Task implements IAsyncResult, so the running task is the handle the caller later
            // gives back to EndApplyClientSettings.
            return t;
        }

        public void EndApplyClientSettings(IAsyncResult r)
        {
            // The cast with as yields null when r is not a Task<bool>, for example a handle from a
            // Begin method with another result type; whatever HandleException returns is discarded
            // here.
            HandleException((r as Task<bool>));

        }

        #endregion

        #region ClientFeatureSettings
        /// <summary>
        /// The read returns the service value straight from the lambda, so the task's result type
        /// follows GetClientFeatureSettings, and EndGetClientFeatureSettings must cast to that same
        /// type.
        /// </summary>
        public IAsyncResult BeginGetClientFeatureSettings(IDParam netgroupId, AsyncCallback c, Object s)
        {
            var t = Task.Run(() =>
            {
                return _adminService.GetClientFeatureSettings(netgroupId);
            }, (System.Threading.CancellationToken)s);

            if (c != null)
                t.ContinueWith((_t) => c(_t));

            return t;
        }

        public ClientFeatureSettingsItem EndGetClientFeatureSettings(IAsyncResult r)
        {
            // An exception thrown by GetClientFeatureSettings is captured in the task instead of
            // escaping from the Begin call, so it only comes to light when the task is examined,
            // here through HandleException.
            return HandleException((r as Task<ClientFeatureSettingsItem>));
        }

        /// <summary>
        /// The true placeholder carries no success flag: a failed SetClientFeatureSettings faults
        /// the task rather than producing false.
        /// </summary>
        public IAsyncResult BeginSetClientFeatureSettings(ClientFeatureSettingsParam param, AsyncCallback c, Object s)
        {
            var t = Task.Run(() =>
            {
                _adminService.SetClientFeatureSettings(param);
                return true;
            }, (System.Threading.CancellationToken)s);

            if (c != null)
                t.ContinueWith((_t) => c(_t));

            return t;
        }

        public void EndSetClientFeatureSettings(IAsyncResult r)
        {
            HandleException((r as Task<bool>));

        }

        #endregion

        #region EnableDeviceType

        /// <summary>
        /// The lambda captures the param reference, and the service call may run later on another
        /// thread, so the caller should leave the container unchanged until the task has finished.
        /// </summary>
        public IAsyncResult BeginEnableDeviceType(NetgroupIDSettingsContainer<EnableDeviceTypeParam> param, AsyncCallback c, Object s)
        {
            var t = Task.Run(() =>
            {
                _adminService.EnableDeviceType(param);
                return true;
            }, (System.Threading.CancellationToken)s);

            if (c != null)
                t.ContinueWith((_t) => c(_t));

            return t;
        }

        public void EndEnableDeviceType(IAsyncResult r)
        {
            HandleException((r as Task<bool>));

        }

        #endregion

        #region EnableDeviceViaWhitelistEntry

        /// <summary>
        /// Same wrapping as BeginEnableDeviceType; only the service call and the container's
        /// payload type differ.
        /// </summary>
        public IAsyncResult BeginEnableDeviceViaWhitelistEntry(NetgroupIDSettingsContainer<EnableDeviceViaWhitelistEntryParam> param, AsyncCallback c, Object s)
        {
            var t = Task.Run(() =>
            {
                _adminService.EnableDeviceViaWhitelistEntry(param);
                return true;
            }, (System.Threading.CancellationToken)s);

            if (c != null)
                t.ContinueWith((_t) => c(_t));

            return t;
        }

        public void EndEnableDeviceViaWhitelistEntry(IAsyncResult r)
        {
            HandleException((r as Task<bool>));

        }

        #endregion

        #region GetRulesByParentHash

        /// <summary>
        /// The ItemPair of an IDsParam and a string is forwarded whole to GetByParentHash; the
        /// matching End method expects the task to hold a List of ApplicationControlRuleItem.
        /// </summary>
        public IAsyncResult BeginGetByParentHash(ItemPair<IDsParam, string> param, AsyncCallback c, Object s)
        {
            var t = Task.Run(() =>
            {
                return _adminService.GetByParentHash(param);
            }, (System.Threading.CancellationToken)s);

            if (c != null)
                t.ContinueWith((_t) => c(_t));

            return t;
        }

        /// <summary>
        /// The fully qualified name selects the ApplicationControlRuleItem from
        /// Database.Infrastructure.PolicyManager among the several imported namespaces, and the
        /// cast must name the exact same generic type or it yields null.
        /// </summary>
        public List<Database.Infrastructure.PolicyManager.ApplicationControlRuleItem> EndGetByParentHash(IAsyncResult r)
        {
            return HandleException((r as Task<List<Database.Infrastructure.PolicyManager.ApplicationControlRuleItem>>));
        }

        #endregion

        #region ApplyApplicationControlSettings

        /// <summary>
        /// Unlike the other apply operations, ApplyApplicationControlSettings returns an IDsParam,
        /// so the lambda forwards that value instead of a true placeholder and
        /// EndApplyApplicationControlSettings hands it back to the caller.
        /// </summary>
        public IAsyncResult BeginApplyApplicationControlSettings(ApplySettingsByIDParam<Database.PolicyManager.Infrastructure.ApplicationControlSettings> param, AsyncCallback c, Object s)
        {
            var t = Task.Run(() =>
            {
                return _adminService.ApplyApplicationControlSettings(param);
            }, (System.Threading.CancellationToken)s);

            if (c != null)
                t.ContinueWith((_t) => c(_t));

            return t;
        }

        public IDsParam EndApplyApplicationControlSettings(IAsyncResult r)
        {
            return HandleException((r as Task<IDsParam>));
        }

        #endregion


        /// <summary>
        /// DeviceControlSettings arrives in an ApplySettingsByIDParam, the shape also used here for
        /// client, application, content, internet and firewall settings, whereas anti-spam, web and
        /// device-enable calls use NetgroupIDSettingsContainer.
        /// </summary>
        public IAsyncResult BeginApplyDeviceControlSettings(ApplySettingsByIDParam<DeviceControlSettings> param, AsyncCallback c, Object s)
        {
            var t = Task.Run(() =>
            {
                _adminService.ApplyDeviceControlSettings(param);
                return true;
            }, (System.Threading.CancellationToken)s);

            if (c != null)
                t.ContinueWith((_t) => c(_t));

            return t;
        }

        /// <summary>
        /// Must receive the handle from BeginApplyDeviceControlSettings; any other task type makes
        /// the cast produce null.
        /// </summary>
        public void EndApplyDeviceControlSettings(IAsyncResult r)
        {
            HandleException((r as Task<bool>));

        }


        /// <summary>
        /// The parameter carries WebContentSettings and is handed unchanged to
        /// ApplyContentControlSettings, with true as the placeholder result.
        /// </summary>
        public IAsyncResult BeginApplyContentControlSettings(ApplySettingsByIDParam<WebContentSettings> param, AsyncCallback c, Object s)
        {
            var t = Task.Run(() =>
            {
                _adminService.ApplyContentControlSettings(param);
                return true;
            }, (System.Threading.CancellationToken)s);

            if (c != null)
                t.ContinueWith((_t) => c(_t));

            return t;
        }

        public void EndApplyContentControlSettings(IAsyncResult r)
        {
            HandleException((r as Task<bool>));

        }

        /// <summary>
        /// Same shape as the content-control apply, with InternetControlSettings as the payload.
        /// </summary>
        public IAsyncResult BeginApplyInternetControlSettings(ApplySettingsByIDParam<InternetControlSettings> param, AsyncCallback c, Object s)
        {
            var t = Task.Run(() =>
            {
                _adminService.ApplyInternetControlSettings(param);
                return true;
            }, (System.Threading.CancellationToken)s);

            if (c != null)
                t.ContinueWith((_t) => c(_t));

            return t;
        }

        public void EndApplyInternetControlSettings(IAsyncResult r)
        {
            HandleException((r as Task<bool>));

        }

        #region AntiSpamSettings

        /// <summary>
        /// The anti-spam payload comes in a NetgroupIDSettingsContainer rather than an
        /// ApplySettingsByIDParam and is forwarded unchanged.
        /// </summary>
        public IAsyncResult BeginApplyAntiSpamSettings(NetgroupIDSettingsContainer<AntiSpamSettings> param, AsyncCallback c, Object s)
        {
            var t = Task.Run(() =>
            {
                _adminService.ApplyAntiSpamSettings(param);
                return true;
            }, (System.Threading.CancellationToken)s);

            if (c != null)
                t.ContinueWith((_t) => c(_t));

            return t;
        }

        public void EndApplyAntiSpamSettings(IAsyncResult r)
        {
            HandleException((r as Task<bool>));

        }

        #endregion

        #region WebSettings

        /// <summary>
        /// WebSettingsWithAuditing is passed through untouched, so whatever auditing data it holds
        /// reaches ApplyWebSettings as the caller built it.
        /// </summary>
        public IAsyncResult BeginApplyWebSettings(NetgroupIDSettingsContainer<WebSettingsWithAuditing> param, AsyncCallback c, Object s)
        {
            var t = Task.Run(() =>
            {
                _adminService.ApplyWebSettings(param);
                return true;
            }, (System.Threading.CancellationToken)s);

            if (c != null)
                t.ContinueWith((_t) => c(_t));

            return t;
        }

        public void EndApplyWebSettings(IAsyncResult r)
        {
            HandleException((r as Task<bool>));

        }

        #endregion

        #region GetAntiSpamSettings

        /// <summary>
        /// GetSettingsParam is the request type shared by the anti-spam, application, device,
        /// internet, content and web reads in this class.
        /// </summary>
        public IAsyncResult BeginGetAntiSpamSettings(GetSettingsParam param, AsyncCallback c, Object s)
        {
            var t = Task.Run(() =>
            {
                return _adminService.GetAntiSpamSettings(param);
            }, (System.Threading.CancellationToken)s);

            if (c != null)
                t.ContinueWith((_t) => c(_t));

            return t;
        }

        public GetAntiSpamSettingsResult EndGetAntiSpamSettings(IAsyncResult r)
        {
            return HandleException((r as Task<GetAntiSpamSettingsResult>));
        }

        #endregion

        #region EnableAuditHttp

        /// <summary>
        /// The IDsParam named machineNames goes unchanged to EnableAuditHttp; the task completes
        /// with true once that call returns.
        /// </summary>
        public IAsyncResult BeginEnableAuditHttp(IDsParam machineNames, AsyncCallback c, Object s)
        {
            var t = Task.Run(() =>
            {
                _adminService.EnableAuditHttp(machineNames);
                return true;
            }, (System.Threading.CancellationToken)s);

            if (c != null)
                t.ContinueWith((_t) => c(_t));

            return t;
        }

        public void EndEnableAuditHttp(IAsyncResult r)
        {
            HandleException((r as Task<bool>));

        }

        #endregion

        /// <summary>
        /// The result type GetApplicationControlSettingsResult has to match the cast in
        /// EndGetApplicationControlSettings.
        /// </summary>
        public IAsyncResult BeginGetApplicationControlSettings(GetSettingsParam param, AsyncCallback c, Object s)
        {
            var t = Task.Run(() =>
            {
                return _adminService.GetApplicationControlSettings(param);
            }, (System.Threading.CancellationToken)s);

            if (c != null)
                t.ContinueWith((_t) => c(_t));

            return t;
        }

        public GetApplicationControlSettingsResult EndGetApplicationControlSettings(IAsyncResult r)
        {
            return HandleException((r as Task<GetApplicationControlSettingsResult>));
        }


        /// <summary>
        /// Reads device-control settings for the given GetSettingsParam on a pool thread; the
        /// result is collected by EndGetDeviceControlSettings.
        /// </summary>
        public IAsyncResult BeginGetDeviceControlSettings(GetSettingsParam param, AsyncCallback c, Object s)
        {
            var t = Task.Run(() =>
            {
                return _adminService.GetDeviceControlSettings(param);
            }, (System.Threading.CancellationToken)s);

            if (c != null)
                t.ContinueWith((_t) => c(_t));

            return t;
        }

        public GetDeviceControlSettingsResult EndGetDeviceControlSettings(IAsyncResult r)
        {
            return HandleException((r as Task<GetDeviceControlSettingsResult>));
        }

        /// <summary>
        /// Same read pattern, producing a GetInternetControlSettingsResult.
        /// </summary>
        public IAsyncResult BeginGetInternetControlSettings(GetSettingsParam param, AsyncCallback c, Object s)
        {
            var t = Task.Run(() =>
            {
                return _adminService.GetInternetControlSettings(param);
            }, (System.Threading.CancellationToken)s);

            if (c != null)
                t.ContinueWith((_t) => c(_t));

            return t;
        }

        public GetInternetControlSettingsResult EndGetInternetControlSettings(IAsyncResult r)
        {
            return HandleException((r as Task<GetInternetControlSettingsResult>));
        }

        /// <summary>
        /// Though named machineNames, the parameter is the same GetSettingsParam that the other
        /// settings reads take.
        /// </summary>
        public IAsyncResult BeginGetContentControlSettings(GetSettingsParam machineNames, AsyncCallback c, Object s)
        {
            var t = Task.Run(() =>
            {
                return _adminService.GetContentControlSettings(machineNames);
            }, (System.Threading.CancellationToken)s);

            if (c != null)
                t.ContinueWith((_t) => c(_t));

            return t;
        }

        public GetContentControlSettingsResult EndGetContentControlSettings(IAsyncResult r)
        {
            return HandleException((r as Task<GetContentControlSettingsResult>));
        }

        /// <summary>
        /// FirewallSettings in an ApplySettingsByIDParam are applied on a pool thread; callers
        /// learn of failure only through the faulted task seen at EndApplyFirewallSettings.
        /// </summary>
        public IAsyncResult BeginApplyFirewallSettings(ApplySettingsByIDParam<FirewallSettings> items, AsyncCallback c, Object s)
        {
            var t = Task.Run(() =>
            {
                _adminService.ApplyFirewallSettings(items);
                return true;
            }, (System.Threading.CancellationToken)s);

            if (c != null)
                t.ContinueWith((_t) => c(_t));

            return t;
        }

        public void EndApplyFirewallSettings(IAsyncResult r)
        {
            HandleException((r as Task<bool>));

        }

        /// <summary>
        /// ActivateFirewall receives the IDsParam as given; no per-ID result comes back, only
        /// completion or a fault.
        /// </summary>
        public IAsyncResult BeginActivateFirewall(IDsParam netgroupIDs, AsyncCallback c, Object s)
        {
            var t = Task.Run(() =>
            {
                _adminService.ActivateFirewall(netgroupIDs);
                return true;
            }, (System.Threading.CancellationToken)s);

            if (c != null)
                t.ContinueWith((_t) => c(_t));

            return t;
        }

        public void EndActivateFirewall(IAsyncResult r)
        {
            HandleException((r as Task<bool>));

        }

        /// <summary>
        /// The result is a plain string path, so EndGetDefaultBackupArchivePath casts to
        /// Task&lt;string&gt;.
        /// </summary>
        public IAsyncResult BeginGetDefaultBackupArchivePath(IDParam netgroupId, AsyncCallback c, Object s)
        {
            var t = Task.Run(() =>
            {
                return _adminService.GetDefaultBackupArchivePath(netgroupId);
            }, (System.Threading.CancellationToken)s);

            if (c != null)
                t.ContinueWith((_t) => c(_t));

            return t;
        }

        public string EndGetDefaultBackupArchivePath(IAsyncResult r)
        {
            return HandleException((r as Task<string>));
        }

        #region GetWebSettings

        /// <summary>
        /// The state parameter is declared as lower-case object here, the same type as Object in
        /// the other methods, so the CancellationToken cast behaves identically.
        /// </summary>
        public IAsyncResult BeginGetWebSettings(GetSettingsParam param, AsyncCallback c, object s)
        {
            var t = Task.Run(() =>
            {
                return _adminService.GetWebSettings(param);
            }, (System.Threading.CancellationToken)s);

            if (c != null)
                t.ContinueWith((_t) => c(_t));

            return t;
        }

        public GetWebSettingsResult EndGetWebSettings(IAsyncResult r)
        {
            return HandleException((r as Task<GetWebSettingsResult>));
        }

        #endregion

        #region ApplyWebWhitelistItemsWithAuditing

        /// <summary>
        /// The auditing variant of the whitelist parameter is forwarded whole to
        /// ApplyWebWhitelistItems, with true returned as the placeholder.
        /// </summary>
        public IAsyncResult BeginApplyWebWhitelistItems(Database.Infrastructure.Settings.ApplyWebWhitelistItemsParamWithAuditing applyWebWhitelistItems, AsyncCallback c, object s)
        {
            var t = Task.Run(() =>
            {
                _adminService.ApplyWebWhitelistItems(applyWebWhitelistItems);
                return true;
            }, (System.Threading.CancellationToken)s);

            if (c != null)
                t.ContinueWith((_t) => c(_t));

            return t;
        }

        public void EndApplyWebWhitelistItems(IAsyncResult r)
        {
            HandleException((r as Task<bool>));

        }


        #endregion


        /// <summary>
        /// The FileFolderQueryItem is handed to GetClientFolders on a pool thread, and the
        /// FileFolderResult is read back through EndGetClientFolders.
        /// </summary>
        public IAsyncResult BeginGetClientFolders(FileFolderQueryItem query, AsyncCallback c, Object s)
        {
            var t = Task.Run(() =>
            {
                return _adminService.GetClientFolders(query);
            }, (System.Threading.CancellationToken)s);

            if (c != null)
                t.ContinueWith((_t) => c(_t));

            return t;
        }

        public FileFolderResult EndGetClientFolders(IAsyncResult r)
        {
            return HandleException((r as Task<FileFolderResult>));
        }

        /// <summary>
        /// GetFileInfo runs with the FileInfoQuery as given; the task type
        /// Task&lt;FileInfoResult&gt; follows its return value.
        /// </summary>
        public IAsyncResult BeginGetFileInfo(FileInfoQuery query, AsyncCallback c, Object s)
        {
            var t = Task.Run(() =>
            {
                return _adminService.GetFileInfo(query);
            }, (System.Threading.CancellationToken)s);

            if (c != null)
                t.ContinueWith((_t) => c(_t));

            return t;
        }

        /// <summary>
        /// Expects the handle from BeginGetFileInfo and returns whatever HandleException produces
        /// for it.
        /// </summary>
        public FileInfoResult EndGetFileInfo(IAsyncResult r)
        {
            return HandleException((r as Task<FileInfoResult>));
        }
    }
}
