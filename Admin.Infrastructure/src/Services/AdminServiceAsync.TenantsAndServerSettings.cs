/*
 * Exposes admin service operations as Begin/End pairs in the asynchronous programming model style.
 * The operations cover report statistics, tenants, web content categories, local IP lookup, import
 * and export, license counts, logins, and update, stepwise update, backup and sync settings. Each
 * Begin method runs the matching synchronous call on _adminService through Task.Run, attaches the
 * caller's callback as a continuation and returns the task itself as the IAsyncResult. Each End
 * method casts that IAsyncResult back to the Task<T> its Begin created and passes it to
 * HandleException. Callers must hand the exact object returned by a Begin method to the matching
 * End method.
 */
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Server;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Statistic;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Tenant;
using Dalnolio.AntiVirus.Business.Admin.Database.PolicyManager.Infrastructure;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services
{
    internal sealed partial class AdminServiceAsync : IAdminServiceAsync
    {
        #region IAdminServiceAsync Members

        //AsyncWcfService methods
        public IAsyncResult BeginGetReportStatistic(GetReportStatisticParam param, AsyncCallback c, object s)
        {
            // The state argument is used as the cancellation token, so it must be a boxed
            // CancellationToken. The cast unboxes it, so null or any other type throws here before
            // a task exists. The token only decides whether the task starts: a token that is
            // already cancelled leaves the task Canceled without calling the service, and a call
            // that is already running does not observe it.
            var task = Task.Run(() => _adminService.GetReportStatistic(param), (CancellationToken)s);
            if (c != null)
            {
                // The continuation runs once the task finishes in any state, faulted and canceled
                // included, and hands the callback the task itself. The callback can therefore
                // pass its argument straight to EndGetReportStatistic. With no callback, the
                // caller has to wait on or poll the returned task.
                task.ContinueWith(t => { c(t); });
            }
            // The original task is returned, not the continuation, because only it carries the
            // List<ReportStatisticItem> result that the End method reads.
            return task;
        }

        public List<ReportStatisticItem> EndGetReportStatistic(IAsyncResult r)
        {
            // The as cast yields null when r is not a Task<List<ReportStatisticItem>>, so r has to
            // come from BeginGetReportStatistic and not from another Begin method.
            return HandleException(r as Task<List<ReportStatisticItem>>);
        }

        public IAsyncResult BeginCreateTenant(CreateTenantParam param, AsyncCallback c, object s)
        {
            // Same pattern as BeginGetReportStatistic. The lambda captures param and reads it when
            // the pool thread runs CreateTenant, not at the moment of this call.
            var task = Task.Run(() => _adminService.CreateTenant(param), (CancellationToken)s);
            if (c != null)
            {
                task.ContinueWith(t => { c(t); });
            }
            return task;
        }

        public TenantItem EndCreateTenant(IAsyncResult r)
        {
            // The cast type TenantItem matches what CreateTenant returns inside BeginCreateTenant;
            // if the two types differed, the cast would produce null.
            return HandleException(r as Task<TenantItem>);
        }

        public IAsyncResult BeginReadTenants(List<string> serverNames, AsyncCallback c, object s)
        {
            // The lambda captures the serverNames reference, so the service sees any change the
            // caller makes to the list before ReadTenants runs.
            var task = Task.Run(() => _adminService.ReadTenants(serverNames), (CancellationToken)s);
            if (c != null)
            {
                task.ContinueWith(t => { c(t); });
            }
            return task;
        }

        public List<TenantItem> EndReadTenants(IAsyncResult r)
        {
            return HandleException(r as Task<List<TenantItem>>);
        }

        public IAsyncResult BeginUpdateTenant(TenantItem tenant, AsyncCallback c, object s)
        {
            var task = Task.Run(() => _adminService.UpdateTenant(tenant), (CancellationToken)s);
            if (c != null)
            {
                task.ContinueWith(t => { c(t); });
            }
            return task;
        }

        public TenantItem EndUpdateTenant(IAsyncResult r)
        {
            // EndUpdateTenant and EndCreateTenant both cast to Task<TenantItem>. Either one
            // accepts the other's task without the cast failing, so pairing each Begin with its
            // own End is up to the caller.
            return HandleException(r as Task<TenantItem>);
        }

        public IAsyncResult BeginDeleteTenants(List<TenantItem> tenants, AsyncCallback c, object s)
        {
            // DeleteTenants returns nothing, so the lambda returns true to make Task.Run produce a
            // Task<bool>. EndDeleteTenants casts to that result type; a non-generic Task would
            // turn the cast into null.
            var task = Task.Run(() =>
              {
                  _adminService.DeleteTenants(tenants);
                  // The true value carries no outcome of the deletion; success or failure shows
                  // only in the task's state.
                  return true;
              }, (CancellationToken)s);
            if (c != null)
            {
                task.ContinueWith(t => { c(t); });
            }
            return task;
        }

        /// <summary>
        /// This passes the task to HandleException, so an exception from DeleteTenants is handled
        /// here as in the End methods that return a value. The other End methods that return
        /// nothing below behave the same way, except EndLogout.
        /// </summary>
        public void EndDeleteTenants(IAsyncResult r)
        {
            HandleException(r as Task<bool>);
        }

        public IAsyncResult BeginGenerateTenantIdentifier(GenerateTenantIdentifierParam param, AsyncCallback c, object s)
        {
            var task = Task.Run(() => _adminService.GenerateTenantIdentifier(param), (CancellationToken)s);
            if (c != null)
            {
                task.ContinueWith(t => { c(t); });
            }
            return task;
        }

        public string EndGenerateTenantIdentifier(IAsyncResult r)
        {
            return HandleException(r as Task<string>);
        }

        public IAsyncResult BeginIsTenantIdentifierAvailable(IsIdentifierAvailableParam param, AsyncCallback c, object s)
        {
            var task = Task.Run(() => _adminService.IsTenantIdentifierAvailable(param), (CancellationToken)s);
            if (c != null)
            {
                task.ContinueWith(t => { c(t); });
            }
            return task;
        }

        public bool EndIsTenantIdentifierAvailable(IAsyncResult r)
        {
            // This bool is the service's answer. Several void operations also produce Task<bool>,
            // so a task from one of them passed here would be cast without failure and read as
            // true.
            return HandleException(r as Task<bool>);
        }

        public IAsyncResult BeginReadTenantsByIdentifier(ReadTenantsByIdentifierParam param, AsyncCallback c, object s)
        {
            var task = Task.Run(() => _adminService.ReadTenantsByIdentifier(param), (CancellationToken)s);
            if (c != null)
            {
                task.ContinueWith(t => { c(t); });
            }
            return task;
        }

        public List<TenantItem> EndReadTenantsByIdentifier(IAsyncResult r)
        {
            return HandleException(r as Task<List<TenantItem>>);
        }

        public IAsyncResult BeginReadTenantsByLoginName(ReadTenantsByLoginParam param, AsyncCallback c, object s)
        {
            var task = Task.Run(() => _adminService.ReadTenantsByLoginName(param), (CancellationToken)s);
            if (c != null)
            {
                task.ContinueWith(t => { c(t); });
            }
            return task;
        }

        public List<TenantItem> EndReadTenantsByLoginName(IAsyncResult r)
        {
            return HandleException(r as Task<List<TenantItem>>);
        }

        public IAsyncResult BeginUnblockWebContentCategory(UnblockWebContentParam param, AsyncCallback c, object s)
        {
            // UnblockWebContentCategory is void, so it is wrapped to return true for the same
            // Task<bool> pairing as BeginDeleteTenants.
            var task = Task.Run(() =>
              {
                  _adminService.UnblockWebContentCategory(param);
                  return true;
              }, (CancellationToken)s);
            if (c != null)
            {
                task.ContinueWith(t => { c(t); });
            }
            return task;
        }

        public void EndUnblockWebContentCategory(IAsyncResult r)
        {
            HandleException(r as Task<bool>);
        }

        public IAsyncResult BeginGetWebContentCategories(List<string> servers, AsyncCallback c, object s)
        {
            var task = Task.Run(() => _adminService.GetWebContentCategories(servers), (CancellationToken)s);
            if (c != null)
            {
                task.ContinueWith(t => { c(t); });
            }
            return task;
        }

        public List<WebContentCategoryItem> EndGetWebContentCategories(IAsyncResult r)
        {
            return HandleException(r as Task<List<WebContentCategoryItem>>);
        }

        public IAsyncResult BeginGetLocalIP(string serverName, AsyncCallback c, object s)
        {
            var task = Task.Run(() => _adminService.GetLocalIP(serverName), (CancellationToken)s);
            if (c != null)
            {
                task.ContinueWith(t => { c(t); });
            }
            return task;
        }

        public string EndGetLocalIP(IAsyncResult r)
        {
            return HandleException(r as Task<string>);
        }

        public IAsyncResult BeginImport(ImportParam param, AsyncCallback c, object s)
        {
            var task = Task.Run(() => _adminService.Import(param), (CancellationToken)s);
            if (c != null)
            {
                task.ContinueWith(t => { c(t); });
            }
            return task;
        }

        public bool EndImport(IAsyncResult r)
        {
            // Import supplies its own bool result, and that value is returned as is.
            return HandleException(r as Task<bool>);
        }

        public IAsyncResult BeginExport(ExportParam param, AsyncCallback c, object s)
        {
            var task = Task.Run(() => _adminService.Export(param), (CancellationToken)s);
            if (c != null)
            {
                task.ContinueWith(t => { c(t); });
            }
            return task;
        }

        public byte[] EndExport(IAsyncResult r)
        {
            // The exported data comes back in one piece, as the byte array that Export returned.
            return HandleException(r as Task<byte[]>);
        }

        public IAsyncResult BeginGetLicenseCount(ItemPair<List<string>, int> p, AsyncCallback c, object s)
        {
            // The pair goes to GetLicenseCount whole; this method reads neither of its members.
            var task = Task.Run(() => _adminService.GetLicenseCount(p), (CancellationToken)s);
            if (c != null)
            {
                task.ContinueWith(t => { c(t); });
            }
            return task;
        }

        public List<LicenseInfo> EndGetLicenseCount(IAsyncResult r)
        {
            return HandleException(r as Task<List<LicenseInfo>>);
        }

        public IAsyncResult BeginAddLogins(AddLoginsParam data, AsyncCallback c, object s)
        {
            var task = Task.Run(() => _adminService.AddLogins(data), (CancellationToken)s);
            if (c != null)
            {
                task.ContinueWith(t => { c(t); });
            }
            return task;
        }

        /// <summary>
        /// AddLogins yields a List&lt;CommonServerSettings&gt;, so adding logins answers with
        /// settings and not with a status flag.
        /// </summary>
        public List<CommonServerSettings> EndAddLogins(IAsyncResult r)
        {
            return HandleException(r as Task<List<CommonServerSettings>>);
        }

        public IAsyncResult BeginLogout(AsyncCallback c, object s)
        {
            // Logout is void and takes no argument. The lambda returns true so the task has the
            // same Task<bool> shape as the other void wrappers.
            var task = Task.Run(() =>
              {
                  _adminService.Logout();
                  return true;
              }, (CancellationToken)s);
            if (c != null)
            {
                task.ContinueWith(t => { c(t); });
            }
            return task;
        }

        /// <summary>
        /// Unlike the other End methods, this one casts nothing and calls no HandleException. Any
        /// exception Logout raised stays on the task and is not rethrown to the caller here.
        /// </summary>
        public void EndLogout(IAsyncResult r)
        {
            // nothing to do
        }

        public IAsyncResult BeginRemoveLogin(string server, AsyncCallback c, object s)
        {
            var task = Task.Run(() =>
              {
                  // RemoveLogin acts on one server name; the true return again only fixes the task
                  // type.
                  _adminService.RemoveLogin(server);
                  return true;
              }, (CancellationToken)s);
            if (c != null)
            {
                task.ContinueWith(t => { c(t); });
            }
            return task;
        }

        public void EndRemoveLogin(IAsyncResult r)
        {
            HandleException(r as Task<bool>);
        }

        public IAsyncResult BeginApplyUpdateServerSettings(ServerSettingsContainer<UpdateServerSettings> param, AsyncCallback c, object s)
        {
            // The settings container is passed to the service unchanged. The Apply methods report
            // only completion or failure, through the task's state.
            var task = Task.Run(() =>
              {
                  _adminService.ApplyUpdateServerSettings(param);
                  return true;
              }, (CancellationToken)s);
            if (c != null)
            {
                task.ContinueWith(t => { c(t); });
            }
            return task;
        }

        public void EndApplyUpdateServerSettings(IAsyncResult r)
        {
            HandleException(r as Task<bool>);
        }

        public IAsyncResult BeginApplyStepwiseUpdateSettings(ServerSettingsContainer<StepwiseUpdateSettingsItem> param, AsyncCallback c, object s)
        {
            var task = Task.Run(() =>
              {
                  _adminService.ApplyStepwiseUpdateSettings(param);
                  return true;
              }, (CancellationToken)s);
            if (c != null)
            {
                task.ContinueWith(t => { c(t); });
            }
            return task;
        }

        public void EndApplyStepwiseUpdateSettings(IAsyncResult r)
        {
            HandleException(r as Task<bool>);
        }

        public IAsyncResult BeginGetStepwiseUpdateSettings(List<string> serverNames, AsyncCallback c, object s)
        {
            // The Get methods for stepwise and backup settings take a list of server names but
            // return a single settings item.
            var task = Task.Run(() => _adminService.GetStepwiseUpdateSettings(serverNames), (CancellationToken)s);
            if (c != null)
            {
                task.ContinueWith(t => { c(t); });
            }
            return task;
        }

        public StepwiseUpdateSettingsItem EndGetStepwiseUpdateSettings(IAsyncResult r)
        {
            return HandleException(r as Task<StepwiseUpdateSettingsItem>);
        }

        public IAsyncResult BeginApplyBackupServerSettings(ServerSettingsContainer<ServerBackupSettingsItem> param, AsyncCallback c, object s)
        {
            var task = Task.Run(() =>
                {
                    _adminService.ApplyBackupServerSettings(param);
                    return true;
                }, (CancellationToken)s);
            if (c != null)
            {
                task.ContinueWith(t => { c(t); });
            }
            return task;
        }

        public void EndApplyBackupServerSettings(IAsyncResult r)
        {
            HandleException(r as Task<bool>);
        }

        public IAsyncResult BeginGetBackupServerSettings(List<string> serverNames, AsyncCallback c, object s)
        {
            var task = Task.Run(() => _adminService.GetBackupServerSettings(serverNames), (CancellationToken)s);
            if (c != null)
            {
                task.ContinueWith(t => { c(t); });
            }
            return task;
        }

        public ServerBackupSettingsItem EndGetBackupServerSettings(IAsyncResult r)
        {
            return HandleException(r as Task<ServerBackupSettingsItem>);
        }

        public IAsyncResult BeginApplySyncSettings(NetgroupIDSettingsContainer<SyncSettings> param, AsyncCallback c, object s)
        {
            // Sync settings arrive in a NetgroupIDSettingsContainer, not the
            // ServerSettingsContainer used by the other Apply methods here; the wrapping with true
            // is the same.
            var task = Task.Run(() =>
            {
                _adminService.ApplySyncSettings(param);
                return true;
            }, (CancellationToken)s);
            if (c != null)
            {
                task.ContinueWith(t => { c(t); });
            }
            return task;
        }

        public void EndApplySyncSettings(IAsyncResult r)
        {
            HandleException(r as Task<bool>);
        }

        public IAsyncResult BeginGetSyncSettings(IDParam idParam, AsyncCallback c, object s)
        {
            // Reading sync settings takes an IDParam instead of a list of server names. The sync
            // read is therefore addressed differently from the stepwise and backup settings reads.
            var task = Task.Run(() => _adminService.GetSyncSettings(idParam), (CancellationToken)s);
            if (c != null)
            {
                task.ContinueWith(t => { c(t); });
            }
            return task;
        }

        public SyncSettings EndGetSyncSettings(IAsyncResult r)
        {
            // The result type SyncSettings is the same type that ApplySyncSettings wraps inside
            // its container, but only a task from BeginGetSyncSettings carries it as its result.
            return HandleException(r as Task<SyncSettings>);
        }

        #endregion
    }
}
