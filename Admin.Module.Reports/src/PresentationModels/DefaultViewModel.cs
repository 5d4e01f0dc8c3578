/*
 * Keeps the Reports module's choice of sub-view between Reports and Logs, along with the list
 * offered to the view and the current selection. The selection is set at construction from a
 * pending notification-bar request or from the saved setting. After that it changes through the
 * bound property, later notification requests, and client-tree selection, which hides Logs for
 * Postfix and Squid nodes. Each accepted change passes through SaveSettingsIfNecessary, is stored
 * in LastSubModule and is published as SubModuleChangedEvent. The handlers receive messages only
 * between Attach and Dettach.
 */
using System;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows.Controls;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Netgroups;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Events;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Modules;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Module.Reports.Controllers;
using Dalnolio.AntiVirus.Business.Admin.Module.Reports.Views;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Reports.PresentationModels
{
    /// <summary>
    /// NonShared means each import gets its own instance, with its own view and subscriptions.
    /// </summary>
    [Export(typeof(IDefaultViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public sealed class DefaultViewModel : ViewModelBase, IDefaultViewModel, IAttachable
    {
        #region Construction & Destruction

        private readonly IMessenger _messenger;
        private readonly IModuleContextService _moduleService;
        private readonly IAdminSettings _settings;

        /// <summary>
        /// The constructor sets this directly from saved settings, which publishes nothing; Attach
        /// announces it later.
        /// </summary>
        private ReportsModule _selectedSubModule;

        [ImportingConstructor]
        public DefaultViewModel(IMessenger messenger, IModuleContextService moduleService, IAdminSettings settings)
        {
            _messenger = messenger;
            _moduleService = moduleService;
            _settings = settings;

            // Both views start listed. Logs is removed and re-added as client-tree nodes are
            // selected.
            Modules = new ObservableCollectionEx<ReportsModule>
            {
                ReportsModule.Reports,
                ReportsModule.Logs,
            };

            // A pending notification request wins over the saved sub-module. It goes through the
            // setter, so it is saved and published before the view exists.
            if (settings.NotificationBarRequestType.HasValue)
            {
                SetModule(settings.NotificationBarRequestType.Value);
            }
            else
            {
                _selectedSubModule = settings.GetSubModule(ModuleType.Reports, Modules, ReportsModule.Reports);
            }

            View = new DefaultView();
            View.DataContext = this;
        }

        #endregion

        public Control View { get; private set; }
        public ObservableCollectionEx<ReportsModule> Modules { get; private set; }

        public ReportsModule SelectedSubModule
        {
            get { return _selectedSubModule; }
            set
            {
                if (!Equals(_selectedSubModule, value))
                {
                    var request = new RequestModuleChangeEvent();
                    // The new value is applied only inside this callback, so if
                    // SaveSettingsIfNecessary never calls it, the selection stays as it was and
                    // nothing is published.
                    _moduleService.SaveSettingsIfNecessary(request, () =>
                    {
                        _selectedSubModule = value;
                        NotifyPropertyChanged("SelectedSubModule");

                        _settings.LastSubModule[ModuleType.Reports] = (int)value;
                        _messenger.Publish(new SubModuleChangedEvent(_selectedSubModule));
                    });
                }
            }
        }

        /// <summary>
        /// PendingReports opens Logs and the four listed alert kinds open Reports; any other type
        /// leaves the selection as it is.
        /// </summary>
        private void SetModule(NotificationBarRequestType t)
        {
            if (t == NotificationBarRequestType.PendingReports)
            {
                SelectedSubModule = ReportsModule.Logs;
            }
            else if (
                t == NotificationBarRequestType.FileDetection ||
                t == NotificationBarRequestType.CrashReport ||
                t == NotificationBarRequestType.ReportUpdateFailure ||
                t == NotificationBarRequestType.VirusDefinitionsNotUpToDate)
            {
                SelectedSubModule = ReportsModule.Reports;
            }
        }

        public void OnNotificationBarRequestEvent(RequestModuleSelectEvent e)
        {
            SetModule(e.RequestType);
        }

        public void Attach()
        {
            // Republishing on attach lets listeners learn a selection that was restored from
            // settings, which raised no event.
            _messenger.Publish(new SubModuleChangedEvent(_selectedSubModule));
            _messenger.Subscribe<RequestModuleSelectEvent>(OnNotificationBarRequestEvent);
            _messenger.Subscribe<ClientTreeSelectedEvent>(OnClientTreeSelected);
        }

        public void Dettach()
        {
            _messenger.Unsubscribe<ClientTreeSelectedEvent>(OnClientTreeSelected);
            _messenger.Unsubscribe<RequestModuleSelectEvent>(OnNotificationBarRequestEvent);
        }

        public void OnClientTreeSelected(ClientTreeSelectedEvent e)
        {
            // Postfix and Squid nodes offer no Logs view. Reports always stays in the list, so
            // First() never fails here.
            if (e.Param.Current.Type.IsPostfixNode() || e.Param.Current.Type.IsSquidNode())
            {
                Modules.Remove(ReportsModule.Logs);
                // Example: with Logs selected and a Squid node chosen, the list becomes [Reports]
                // and the selection moves to Reports. If Reports was already selected, the setter
                // ignores the assignment.
                SelectedSubModule = Modules.First();
            }
            else if (!Modules.Contains(ReportsModule.Logs))
            {
                // Reports never leaves the list, so it returns to [Reports, Logs]; the selection
                // is not moved back to Logs.
                Modules.Add(ReportsModule.Logs);
            }
        }
    }
}
