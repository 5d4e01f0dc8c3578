/*
 * Connects a batch of server logins for the clients tree, then refreshes the tree, menus and
 * follow-up dialogs. AddConnectionsTask is an iterator of tasks. It sends the logins in one call
 * and stores each returned setting in _serviceSettings.Server. It may hand off to an admin update
 * and drops connected servers whose update version is older than the product. It loads the
 * remaining servers' nodes into _cachedItems through CachedItems and ends with the startup wizard.
 * Code after each yield reads fields set by the previous call's callback, so the enumerator's
 * consumer must let each task finish before advancing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Controls.Resources;
using Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Netgroups;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Events;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services.UIVisualizerService;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Module.Default.Controllers;
using Dalnolio.AntiVirus.Business.Admin.Module.Default.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Admin;


namespace Dalnolio.AntiVirus.Business.Admin.Module.Default.ViewModels
{
    public sealed partial class ClientsTreeViewModel : ViewModel, IClientsTreeViewModel
    {
        private IEnumerable<Task> AddConnectionsTask( IEnumerable<LoginData> logins, bool checkLicenses)
        {
            // Materialized once because the logins are indexed, iterated several times and
            // converted for the license event.
            var loginData = logins.ToList();
            List<CommonServerSettings> result = null;
            List<ClientTreeItem> nodes = null;
            yield return _adminService.InvokeAsync<AddLoginsParam, List<CommonServerSettings>>(
                (IAdminServiceAsync p) => p.BeginAddLogins, (IAdminServiceAsync p) => p.EndAddLogins,
                new AddLoginsParam { Logins = loginData, Language = _settings.UiLanguage, UseTestLinks = _settings.Param.UseTestLinks, IsMasterAdmin = _settings.IsMasterAdmin }, p => result = p);

            // A null or empty reply ends the sequence with no settings stored and no telemetry
            // sent.
            if (result == null || result.Count < 1)
            {
                yield break;
            }

            // The flag lives on the instance, so this telemetry goes out once per view model. The
            // two calls below run on every batch, always for the first login's server.
            if (!_telemetrySent)
            {
                SendTelemetry(loginData[0].Server);
                _telemetrySent = true;
            }
            SendAdminRunOnMmsHostTelemetry(loginData[0].Server);
            SendAdminAssociatedWithRdp(loginData[0].Server);

            foreach (var data in loginData)
            {
                var serverData = data;
                // Logins with no matching setting are skipped, so their alias is not applied and
                // no entry is stored.
                var setting = result.Find(p => p.ServerName.EqualsI(serverData.Server));
                if (setting == null)
                {
                    continue;
                }
                setting.Alias = data.Alias;
                _serviceSettings.Server[data.Server] = setting;
            }

            // Picks the highest parsable AdminUpdateVersion across all known servers, not just
            // this batch. Unparsable values become null and sort last. For example, A "2.1" and B
            // "3.0" give B with 3.0. An empty dictionary yields a default pair whose null Key
            // fails the check below.
            var version = _serviceSettings.Server.Select(p => new KeyValuePair<string, Version>(p.Key, Version.TryParse(p.Value.AdminUpdateVersion, out var parsedVersion) ? parsedVersion : null)).OrderByDescending(p => p.Value).FirstOrDefault();

            #region Обновление программы загрузки

            // With product 2.5 and the example's 3.0, the update step runs.
            if (!string.IsNullOrEmpty(version.Key) && version.Value != null && _settings.ProductVersion != null && _settings.ProductVersion < version.Value)
            {
                yield return _adminService.InvokeAsync(HandleUpdateAdmin(version.Key, "https://downloads.example/dl-b2b-launcher"));

                // When _exitApp is set after the update step, nothing further is done for this
                // batch.
                if (_exitApp)
                {
                    yield break;
                }
            }

            #endregion

            List<string> serverNames = new List<string>();

            // Servers that are not connected keep their settings entry but get no nodes.
            foreach (var setting in result.Where(p=>p.IsConnected))
            {
                var serverSetting = setting;
                var serverName = serverSetting.ServerName;
                CheckAndResetMmsUpdateInfo(serverSetting);
                // Clearing _isShowUpdateDialog limits this dialog to the first connected server
                // that reports an available update.
                if (_isShowUpdateDialog && !_settings.DonNotShowMmsUpdateInfo && serverSetting.IsMmsUpdateAvailable)
                {
                    _isShowUpdateDialog = false;
                    yield return _uiVisualizer.ShowDialogModel<IYesNoSaveDialogViewModel>(this, new DialogOptions
                    {
                        Title = ResHelper<Res>.Get("Common.Information"),
                        Buttons = new DialogButton[1],
                        IsModal = true,
                        Init = p => { },
                        Click = (m, q) =>
                        {
                            return true;
                        }
                    });
                }

                // A product newer than the server's update version drops that server. For example,
                // product 3.0 against server 2.9 removes the stored login and its settings entry.
                // The server is then left out of serverNames.
                if (Version.TryParse(serverSetting.AdminUpdateVersion, out var ver))
                {
                    if (_settings.ProductVersion != null && _settings.ProductVersion > ver)
                    {
                        var removedLogin = _settings.ServerData.Find(p => p.Server.EqualsI(serverName));
                        yield return _adminService.InvokeAsync(RemoveConnectionTask(removedLogin));
                        // The dictionary removal is marshalled through _uiSync.
                        yield return _uiSync.Execute(() => _serviceSettings.Server.Remove(serverName));
                        continue;
                    }
                }

                serverNames.Add(serverName);
            }

            // When every connected server was dropped or none connected, no nodes are requested.
            if (serverNames.Count < 1)
            {
                yield break;
            }

            // A null reply leaves nodes null, and the null-conditional chain passes null to
            // CachedItems, which keeps the cache as it was.
            yield return _adminService.InvokeAsync<GetNodesParam, List<ClientTreeItem>>(
                (IAdminServiceAsync p) => p.BeginGetNodes, (IAdminServiceAsync p) => p.EndGetNodes,
                new GetNodesParam
                {
                    ServerNames = serverNames,
                    IncludeActiveDirectory = true
                },
                // The nodes of servers outside this batch stay in the cache.
                r => CachedItems((nodes = r)?.Concat(_cachedItems.Where(c => !serverNames.Any(n => n.EqualsI(c.ServerName)))).ToList()));

            if (checkLicenses)
            {
                // The license check covers every login in the batch, including servers that were
                // not connected or were dropped.
                _messenger.Publish(new CheckLicenseEvent(loginData.ConvertAll(d => d.Server)));
            }

            // The nodes decide the super-user entries, so the tree's menus are built and shown again.
            yield return _uiSync.Execute(() =>
            {
                _defaultMenu = null;
                _messenger.Publish(new CustomMenuChangeEvent(CustomMenuType.Menu, AdminMenu));
                // The file menu is republished only while tree 0 is current.
                if (CurrentTree == 0)
                {
                    _messenger.Publish(new CustomMenuChangeEvent(CustomMenuType.FileMenu, DefaultMenu));
                }
            });

            yield return AddVirtualAllMmsNodes();

            // The initial selection is applied only when nothing is selected yet. It loads and
            // selects bound nodes, so it runs on the UI thread.
            if (IsMasterAdmin && GetSelectedPath() == null)
            {
                yield return _uiSync.Execute(SelectInitialTreeItem);
            }

            yield return _uiSync.Execute(()=>
            {
            #region Удаленные узлы

            // A single-login batch selects that server in the tree.
            if (loginData.Count == 1)
            {
                SelectTreeItem(loginData[0].Server);
            }

            // Returns for a single login or when any nodes came back. A multi-login batch with an
            // empty node list instead adds all its logins to _settings.ServerData and shows a
            // warning listing their servers.
            if (loginData.Count <= 1 || nodes.Count > 0)
            {
                return;
            }

            string serverNamesText = string.Join(" ", loginData.Select(p => p.Server));
            foreach (var login in loginData)
            {
                _settings.ServerData.Add(login);
            }
            MessageBox.Show(ResHelper<Res>.Get("Common.Warning"), string.Format(ResHelper<Res>.Get("MessageBox.ConnectingToListOfServers"), serverNamesText));

            #endregion
            });

            #region Всплывающие окна с назначением прав
            AdminConfigDto adminConfig = null;
            // The configuration of the first remaining server is used for the whole batch. This
            // call is waited on here rather than yielded.
            _adminService.InvokeAsync<string, AdminConfigDto>((IAdminServiceAsync p) => p.BeginGetAdminConfig,
                (IAdminServiceAsync p) => p.EndGetAdminConfig, serverNames[0], p => adminConfig = p).Wait();
            // Target IDs come from the whole cache, so Windows, Linux and Mac nodes of servers
            // outside this batch are included.
            var param = new DialogFunctionParam
            {
                ServerNames = serverNames,
                AdminService = _adminService,
                Messenger = _messenger,
                IsSuperUserMode = IsSuperUserMode,
                AdminConfig = adminConfig,
                TargetNetgroupIds = new IDsParam(_cachedItems.Where(p => p.Type.IsWindowsLinuxMacNode()).Select(p => p.IDParam).ToList()),
                Language = _settings.UiLanguage
            };

            // The wizard's tasks are passed through one by one to this method's consumer.
            foreach (var startupWizardTask in EnableStartupWizardController.ShowEnableProtectionsStartupWizardDialog(param))
            {
                yield return startupWizardTask;
            }
            #endregion
        }

        /// <summary>
        /// Replaces the cache with the server's nodes (as CachedItems in CloseDeleteAndSettings,
        /// which is left out of the build with the rest of that piece).
        /// </summary>
        private void CachedItems(List<ClientTreeItem> result)
        {
            // An empty or null result leaves the existing cache untouched.
            if (result == null || result.Count == 0)
            {
                return;
            }

            // Remove lost and found if group is empty
            ClientTreeItem lostAndFound = result.Find(x => x.Type == Server.Infrastructure.Models.TabNetgroup.NetgroupType.WindowsLimaLostAndFoundGroup);
            // The lost-and-found group is dropped only when no item names it as parent. For
            // example, a result holding just that group and a server node loses the group.
            if (lostAndFound != null && result.All(x => x.ParentIdParam != lostAndFound.IDParam))
            {
                result.Remove(lostAndFound);
            }

            // The same list instance is cleared and refilled, so other holders of _cachedItems see
            // the new contents.
            _cachedItems.Clear();
            _cachedItems.AddRange(result);
        }
    }
}
