/*
 * Builds the Reports module's default menu tree and publishes it through the messenger, relays a
 * pending notification-bar refresh when a timer fires, and answers notification-bar requests by
 * switching the view into filtered mode. The menu is rebuilt from current state: whether a mail
 * node with an anti-spam report is selected, and the selected tree item's type. The timer handler
 * and the request handler share the messenger and settings fields with the rest of the partial
 * class. The notification type is set elsewhere and consumed here.
 */
using System;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Netgroups;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Events;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Module.Reports.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Module.Reports.Views;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;
using Res = Dalnolio.AntiVirus.Business.Admin.Module.Reports.Resources.Res;
using ControlsRes = Dalnolio.AntiVirus.Business.Admin.Controls.Resources.Res;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Reports.PresentationModels
{
    public partial class ReportsViewModel : PagingGridViewModel<ReportItemViewModel>, IReportsViewModel, IAttachable
    {
        /// <summary>
        /// Rebuilds the menu from scratch on every call, so items that depend on the current
        /// selection reflect the state at call time.
        /// </summary>
        private void CreateDefaultMenu()
        {
            // Each entry carries an id, a localized caption and either a command or child items,
            // and argument-less entries split the groups. Conditional entries are null when their
            // condition fails. With a mail node and an anti-spam report selected, the two URL
            // whitelist/blacklist items become null and two submenus take their place, each
            // offering domain and address variants. The dependent-reports delete item and the
            // entry before it appear only when a tree item is selected and its type passes
            // IsWindowsLinuxMacAndroidNode.
            DefaultMenu = new MenuItemModel("Id-ReportsView.Title", ResHelper<Res>.Get("ReportsView.Title"),
                new MenuItemModel("Id-ReportsView.mnuView", ResHelper<Res>.Get("ReportsView.mnuView"),
                    new MenuItemModel("Id-ReportsView.toolTipHideDependent", ResHelper<Res>.Get("ReportsView.toolTipHideDependent"), RefreshViewCommand) { IsCheckable = true, Tag = "HideDependentReports", CommandParameterIsInstance = true },
                    new MenuItemModel("Id-Common.toolTipHideRead", ResHelper<ControlsRes>.Get("Common.toolTipHideRead"), RefreshViewCommand) { IsCheckable = true, Tag = "HideReadReports", CommandParameterIsInstance = true }),
                new MenuItemModel(),

                new MenuItemModel("Id-ReportsView.mnuRemoveVirusExchange", ResHelper<Res>.Get("ReportsView.mnuRemoveVirus"), RemoveVirusCommand),
                new MenuItemModel("Id-ReportsView.mnuMoveToQuarantineExchange", ResHelper<Res>.Get("ReportsView.mnuMoveToQuarantine"), MoveFileToQuarantineCommand),
                new MenuItemModel("Id-ReportsView.mnuDeleteFileExchange", ResHelper<Res>.Get("ReportsView.mnuDeleteFile"), DeleteFileCommand),

                new MenuItemModel("Id-ReportsView.mnuBlockKeyboard", ResHelper<Res>.Get("ReportsView.mnuBlockKeyboard"), BlockKeyboardCommand),

                new MenuItemModel(),

                new MenuItemModel("Id-ReportsView.mnuEditComment", ResHelper<Res>.Get("ReportsView.mnuEditComment"), EditCommentCommand),

                new MenuItemModel(),

                new MenuItemModel("Id-ReportsView.mnuQuarantineCleanAndMoveBack", ResHelper<Res>.Get("ReportsView.mnuQuarantineCleanAndMoveBack"), CleanAndMoveFileFromQuarantineCommand),
                new MenuItemModel("Id-ReportsView.mnuQuarantineMoveBack", ResHelper<Res>.Get("ReportsView.mnuQuarantineMoveBack"), MoveFileFromQuarantineCommand),
                new MenuItemModel("Id-ReportsView.mnuDownloadQuarantineFile", ResHelper<Res>.Get("ReportsView.DownloadQuarantineFile"), DownloadQuarantineFileCommand),
                new MenuItemModel("Id-ReportsView.mnuQuarantineDeleteFileAndReportExchange", ResHelper<Res>.Get("ReportsView.mnuQuarantineDeleteFileAndReport"), DeleteFileAndReportCommand),

                new MenuItemModel("Id-ReportsView.mnuQuarantineDeleteFile", ResHelper<Res>.Get("ReportsView.mnuQuarantineDeleteFile"), DeleteQuarantineFileFromServerCommand),

                new MenuItemModel(),

                IsMailNode && IsAntiSpamReportSelected() ? (MenuItemModel)null : new MenuItemModel("Id-ReportsView.mnuMoveUrlToWhitelist", ResHelper<Res>.Get("ReportsView.mnuMoveUrlToWhitelist"), MoveWebContentUrlToWhitelistCommand),
                IsMailNode && IsAntiSpamReportSelected() ? (MenuItemModel)null : new MenuItemModel("Id-ReportsView.mnuMoveUrlToBlacklist", ResHelper<Res>.Get("ReportsView.mnuMoveUrlToBlacklist"), MoveWebContentUrlToBlacklistCommand),

                IsMailNode && IsAntiSpamReportSelected()
                    ? new MenuItemModel("Id-ReportsView.mnuMoveToBlacklist", ResHelper<Res>.Get("ReportsView.mnuMoveToBlacklist"),
                        new MenuItemModel("Id-ReportsView.mnuMoveDomain", ResHelper<Res>.Get("ReportsView.mnuMoveDomain"), MoveDomainToAntiSpamBlacklistCommand),
                        new MenuItemModel("Id-ReportsView.mnuMoveAddress", ResHelper<Res>.Get("ReportsView.mnuMoveAddress"), MoveAddressToAntiSpamBlacklistCommand))
                    : null,
                IsMailNode && IsAntiSpamReportSelected()
                    ? new MenuItemModel("Id-ReportsView.mnuMoveToWhitelist", ResHelper<Res>.Get("ReportsView.mnuMoveToWhitelist"),
                        new MenuItemModel("Id-ReportsView.mnuMoveDomain", ResHelper<Res>.Get("ReportsView.mnuMoveDomain"), MoveDomainToAntiSpamWhitelistCommand),
                        new MenuItemModel("Id-ReportsView.mnuMoveAddress", ResHelper<Res>.Get("ReportsView.mnuMoveAddress"), MoveAddressToAntiSpamWhitelistCommand))
                    : null,

                new MenuItemModel(),

                new MenuItemModel("Id-ReportsView.toolTipDeleteReport", ResHelper<Res>.Get("ReportsView.toolTipDeleteReport"), DeleteReportCommand),

                CurrentTreeItem != null && CurrentTreeItem.Current.Type.IsWindowsLinuxMacAndroidNode() ? new MenuItemModel() : (MenuItemModel)null,
                CurrentTreeItem != null && CurrentTreeItem.Current.Type.IsWindowsLinuxMacAndroidNode() ? new MenuItemModel("Id-ReportsView.mnuDeleteDependentReports", ResHelper<Res>.Get("ReportsView.mnuDeleteDependentReports"), DeleteDependentReportsCommand) : null);

            // Sends the freshly built tree to subscribers under the Reports menu type.
            _messenger.Publish(new CustomMenuChangeEvent(CustomMenuType.Reports, DefaultMenu));

            // The two checkable view items were tagged with these strings, so this sets their
            // check marks from the current HideReadReports value.
            DefaultMenu.SetCheckedTag("HideReadReports", HideReadReports);
            // Does the same for the HideDependentReports item, which uses the other tag.
            DefaultMenu.SetCheckedTag("HideDependentReports", HideDependentReports);
            // Notifies ContextMenu as well as DefaultMenu, so bindings to either property re-read
            // their value after the rebuild.
            NotifyPropertyChanged("DefaultMenu", "ContextMenu");
        }

        private void NotificationTimerElapsed(object sender, EventArgs e)
        {
            // Stops the timer first, so each start of the timer leads to at most one handling
            // here.
            _timer.Stop();
            // Nothing is published when no notification is pending.
            if(_notificationType != NotificationType.None)
            {
                _messenger.Publish(new RefreshNotificationBarDataEvent(_notificationType));
                // Resetting to None means a later elapse with no new pending type publishes
                // nothing. For example, a second tick after one refresh is a no-op.
                _notificationType = NotificationType.None;
            }
        }

        /// <summary>
        /// Handles only six request types: AV primary and secondary, firewall, application,
        /// Exchange and application control. Any other request type leaves state unchanged.
        /// </summary>
        public void OnNotificationBarRequestEvent(RequestModuleSelectEvent e)
        {
            if (e.RequestType == NotificationBarRequestType.AvPrimary ||
                e.RequestType == NotificationBarRequestType.AvSecondary ||
                e.RequestType == NotificationBarRequestType.Firewall ||
                e.RequestType == NotificationBarRequestType.Application ||
                e.RequestType == NotificationBarRequestType.Exchange ||
                e.RequestType == NotificationBarRequestType.ApplicationControl)
            {
                // Marks filtering as active before the view applies the filters for the requested
                // type. The view call is skipped when View is not a ReportsView.
                IsFilterOrGroupActive = true;
                (View as ReportsView)?.ApplyFilters(_settings, e.RequestType);
                // Clears the pending request in the settings once it has been handled. The request
                // type reaches ApplyFilters through its parameter, not through this setting.
                _settings.NotificationBarRequestType = null;
            }
        }

        private bool IsWriteMode(ReportItemViewModel r)
        {
            // Write access is decided per report by the server named in it. r must not be null, or
            // reading ServerName throws.
            return _serviceSettings.HasWriteMode(r.ServerName);
        }
    }
}
