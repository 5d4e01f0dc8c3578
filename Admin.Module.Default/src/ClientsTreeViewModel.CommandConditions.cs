/*
 * Holds the clients tree's session actions, its update-notice check and the predicates that enable
 * its commands. Super-user mode is on only when every distinct server among the cached items has a
 * super user logged in. Logout sends an asynchronous logout, saves settings, empties the client,
 * server and cache collections and publishes a logout event. Exit shuts down the WPF application
 * when one is running, and otherwise logs out. The Can* predicates enable commands from the
 * selected item's type, write mode and server connection state.
 */
using System;
using System.ComponentModel.Composition;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Security.Principal;
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows;
using Telerik.Windows.Media.Imaging;

using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Netgroups;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Events;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure;
using Telerik.Windows.Controls;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;
using UIVisualizerService = Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services.UIVisualizerService;
using MessageBox = Telerik.Windows.Controls.RadWindow;
using static Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Netgroups.Extensions;
using NetgroupType = Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabNetgroup.NetgroupType;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Default.ViewModels
{
    public sealed partial class ClientsTreeViewModel : ViewModel, IClientsTreeViewModel
    {
        private void UpdateIsSuperUserMode()
        {
            var serverNames = _cachedItems.Select(item => item.ServerName).Distinct();
            // All returns true for an empty sequence, so with no cached items super-user mode is
            // switched on.
            IsSuperUserMode = serverNames.All(IsSuperUserLoggedIn);
        }

        private void Logout(object obj)
        {
            // No completion callback is passed, so the local state below is cleared without
            // waiting for the server's reply.
            _adminService.InvokeAsync(service => service.BeginLogout, service => service.EndLogout, null);
            _settings.Save();
            Clients.Clear();
            Servers.Clear();
            _cachedItems.Clear();

            _messenger.Publish(new LogOutEvent(true));
        }

        private void Exit(object obj)
        {
            if (System.Windows.Application.Current != null)
            {
                // The method returns here, so a running application shuts down without the logout
                // call or the logout event.
                System.Windows.Application.Current.Shutdown();
                return;
            }
            else
            {
                _adminService.InvokeAsync(service => service.BeginLogout, service => service.EndLogout, null);
            }

            _messenger.Publish(new LogOutEvent(true));
        }

        private void CheckAndResetMmsUpdateInfo(CommonServerSettings serverSettings)
        {
            // если настройка не сохранена на текущей машине - считаем что уже прочитано сообщение о доступности обновления.
            if (string.IsNullOrEmpty(_settings.NewMmsUpdateVersion))
            {
                // Keeps the text before the last space, so a stored value of "5.2.1 x" becomes
                // "5.2.1".
                _settings.NewMmsUpdateVersion = serverSettings.MmsVersion.Substring(0, serverSettings.MmsVersion.LastIndexOf(' '));
            }

            // проверяем + обновляем признак - показывать оповещение об обновлениях или нет.
            // не показываем, если нет обновления или новая версия обновления такая же, как предыдущая.
            // показываем если есть новое обновление последней версии.
            if (Version.TryParse(_settings.NewMmsUpdateVersion, out Version readyVersion)
                && serverSettings.UpdateMmsVersion != null
                && serverSettings.UpdateMmsVersion > readyVersion)
            {
                // The notice is shown only for a strictly newer update: stored 5.2.1 and update
                // 5.3.0 clear the flag.
                _settings.DonNotShowMmsUpdateInfo = false;
            }
            else if (serverSettings.UpdateMmsVersion == null || serverSettings.UpdateMmsVersion <= readyVersion)
            {
                // If the stored text did not parse and an update exists, neither branch runs and
                // the flag keeps its previous value.
                _settings.DonNotShowMmsUpdateInfo = true;
            }
        }

        private bool IsParentStandardWindowsLimaRoot(ClientTreeItemViewModel selectedItem)
        {
            if (selectedItem.Parent is ClientTreeItemViewModel parent)
            {
                // True only for a direct parent that is a Windows Lima netgroup belonging to the
                // standard tenant; any other parent kind returns false.
                return parent.Item.Type == NetgroupType.NetgroupWindowsLima
                    && parent.Item.TenantId == _IdForStandardTenant;
            }

            return false;
        }

        #region Command Delegates

        private bool CanCreateGroup(object _)
        {
            // A null selection yields null, and the == true comparison turns that into false.
            return _selectedItem?.Type.CanHaveChildren() == true;
        }

        private bool CanDeleteGroup(object _)
        {
            // Deleting needs write access to the item, and the item must be either an editable
            // group or an RSS group.
            return IsWriteMode(_selectedItem) && (_selectedItem?.Type.IsEditableGroup() == true || _selectedItem?.Type.IsRssGroup() == true);
        }

        private bool CanInstallAgent(object _)
        {
            // The computer must also be authorized; this reads the SelectedItem property rather
            // than the field.
            return SelectedItem?.Item.Type == NetgroupType.Computer && SelectedItem.Item.Authorized;
        }

        private bool CanRemoveAgent(object _)
        {
            // Removal is allowed only while the computer's server is absent from ConnectedServers.
            return _selectedItem?.Type == NetgroupType.Computer && !ConnectedServers.ContainsI(_selectedItem.Item.ServerName);
        }

        private bool CanConfigure(object _)
        {
            return _selectedItem?.Type == NetgroupType.Computer;
        }

        private bool CanMove(object _)
        {
            return _selectedItem?.Type == NetgroupType.Computer;
        }

        #endregion

        #region Command Implementations

        private void FinishUpdate()
        {
            // The busy flag is cleared before the selection is republished.
            IsBusy = false;

            PublishSelectEvent();
        }

        private bool UiVisualizer_ClosingCallback(object o, UIVisualizerService.DialogButton dialogButton)
        {
            var dlgVM = o as SearchComputerDialogViewModel;
            if (dlgVM != null)
            {
                // Only a search dialog is cancelled; it can then ask for a tree refresh.
                dlgVM.Cancel();
            }

            if (dlgVM?.ClientTreeNeedsRefresh == true)
                OnRefresh(null);

            return true;
        }


        /// <summary>
        /// The details dialog is updated with the IDParam of the currently selected item.
        /// </summary>
        private void ShowDetails(object o)
        {
            (o as ClientDetailsDialogViewModel)?.Update(_selectedItem.Item.IDParam);
        }

        #endregion
    }
}
