/*
 * Drives a dialog that lists install records fetched from the connected servers and lets the user
 * refresh them, delete entries, read an install log or retry installs. The constructor builds the
 * view with this instance as its DataContext. Init then loads the list and starts a 15-second
 * timer whose ticks call Refresh until the view unloads. Refresh swaps in new item wrappers and
 * reselects those whose NetgroupID was selected before, so the selection survives each poll. Every
 * change to SelectedItems re-raises CanExecuteChanged on the four selection-dependent commands,
 * whose predicates check selection size, write mode per server and install status.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel.Composition;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using Dalnolio.AntiVirus.Business.Admin.Controls.Dialogs;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Controls.Resources;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Server;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Extensions;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services.UIVisualizerService;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabInstallinfo;

namespace  Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels
{
    /// <summary>
    /// Exported under the interface with NonShared creation, so each import gets its own instance
    /// and with it its own view, timer and selection.
    /// </summary>
    [Export(typeof(IInstallOverviewDialogViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class InstallOverviewDialogViewModel : ViewModel, IInstallOverviewDialogViewModel
    {
        private readonly IAdminServiceProvider _adminService;
        private readonly IModuleContextService _moduleContext;
        private readonly IAdminServiceSettings _serviceSettings;
        private readonly IAdminSettings _settings;
        private readonly IUISyncContext _uiSync;
        private readonly IUIVisualizerService _uiVisualizer;
        private readonly ObservableCollectionEx<MenuItemModel> _contextMenu = new ObservableCollectionEx<MenuItemModel>();
        /// <summary>
        /// The timer raises Tick on the dispatcher thread, so Refresh starts on the UI thread.
        /// </summary>
        private readonly DispatcherTimer _timer = new DispatcherTimer
        {
            Interval = TimeSpan.FromSeconds(15)
        };

        public ObservableCollectionEx<InstallInfoItemViewModel> SelectedItems { get; } = new ObservableCollectionEx<InstallInfoItemViewModel>();
        public ObservableCollectionEx<InstallInfoItemViewModel> InstallInfoItems { get; } = new ObservableCollectionEx<InstallInfoItemViewModel>();

        [ImportingConstructor]
        public InstallOverviewDialogViewModel(IAdminServiceProvider adminService,
            IUIVisualizerService uiVisualizer,
            IUISyncContext uiSync,
            IModuleContextService moduleContext, IAdminServiceSettings serviceSettings, IAdminSettings settings)
        {
            _adminService = adminService;
            _uiVisualizer = uiVisualizer;
            _uiSync = uiSync;
            _settings = settings;
            _serviceSettings = serviceSettings;
            _moduleContext = moduleContext;
            // Hooked here, but the timer only runs once Init starts it.
            _timer.Tick += Tick;

            RefreshCommand = new DelegateCommand(Refresh);
            // Each distinct server is checked once: two selected rows on server A and one on
            // server B give two HasWriteMode calls, and both must pass.
            DeleteCommand = new DelegateCommand(Delete, o => SelectedItems.Any() && SelectedItems.Select(s => s.Item.ServerName).Distinct().All(s => _serviceSettings.HasWriteMode(s)));
            ShowLogCommand =
                new DelegateCommand(OnShowLog, o => SelectedItems.Count == 1 && SelectedItems.First().Item.HasLog);
            // Retry needs the status and type rules of IsInstallComandEnabled plus the same
            // per-server write-mode check that Delete uses.
            InstallCommand = new DelegateCommand(OnInstall, o => IsInstallComandEnabled() && SelectedItems.Select(s => s.Item.ServerName).Distinct().All(s => _serviceSettings.HasWriteMode(s)));
            HelpCommand = new DelegateCommand(OnHelp);

            View = new InstallOverviewDialog
            {
                DataContext = this
            };
            // Unloading stops the polling timer.
            View.Unloaded += View_Unloaded;
            SelectedItems.CollectionChanged += SelectedItems_CollectionChanged;
        }
        public ICommand RefreshCommand { get; }
        public ICommand DeleteCommand { get; }
        public ICommand ShowLogCommand { get; }
        public ICommand InstallCommand { get; }
        public ICommand HelpCommand { get; }
        public bool IsBusy
        {
            get { return GetValue<bool>(); }
            set { SetValue(value); }
        }
        public ObservableCollectionEx<MenuItemModel> ContextMenu
        {
            get
            {
                // The list is rebuilt on every read but stays the same collection instance, so a
                // binding to it keeps working and gets fresh entries.
                _contextMenu.Clear();
                _contextMenu.Add(new MenuItemModel("Id-Common.Refresh", ResHelper<Res>.Get("Common.Refresh"), RefreshCommand));
                _contextMenu.Add(new MenuItemModel("Id-InstallOverviewDialog.mnuItemDeleteEntry", ResHelper<Res>.Get("InstallOverviewDialog.mnuItemDeleteEntry"), DeleteCommand));
                _contextMenu.Add(new MenuItemModel("Id-InstallOverviewDialog.mnuItemShowLog", ResHelper<Res>.Get("InstallOverviewDialog.mnuItemShowLog"), ShowLogCommand));
                _contextMenu.Add(new MenuItemModel());
                _contextMenu.Add(new MenuItemModel("Id-Common.Retry", ResHelper<Res>.Get("Common.Retry"), InstallCommand));
                return _contextMenu;
            }
        }
        public Control View { get; }
        public void Init()
        {
            Refresh();
            _timer.Start();
        }

        /// <summary>
        /// HelpCommand is left out because it has no CanExecute condition.
        /// </summary>
        private void SelectedItems_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            RefreshCommand.RaiseCanExecuteChanged();
            DeleteCommand.RaiseCanExecuteChanged();
            ShowLogCommand.RaiseCanExecuteChanged();
            InstallCommand.RaiseCanExecuteChanged();
        }

        private bool IsInstallComandEnabled()
        {
            // True only if the selection is non-empty, no item's server is a secondary MMS, every
            // status is retryable and all items share one InstallType. For example, two failed
            // items of the same type qualify, while a failed install next to a failed uninstall
            // does not.
            return SelectedItems.Any() && SelectedItems.All(i => !_serviceSettings.Server[i.Item.ServerName].IsSecondaryMms) && SelectedItems.All(item => IsRetryInstallStatus(item.Item.Status)) && SelectedItems.Select(item => item.Item.InstallType).Distinct().Count() == 1;
        }

        /// <summary>
        /// Only the statuses listed below can be retried. Any other status, including enum values
        /// added later, blocks a retry.
        /// </summary>
        private bool IsRetryInstallStatus(InstallStatus installStatus)
        {
            switch (installStatus)
            {
                case InstallStatus.sisPlanned:
                case InstallStatus.sisTerminated:
                case InstallStatus.sisFailed:
                case InstallStatus.sisNoConnection:
                case InstallStatus.sisUserlogon:
                case InstallStatus.sisUninstall:

                    return true;
            }

            return false;
        }

        private void OnInstall(object obj)
        {
            // Resolved from the composition container on each call.
            var instance = CompositionResolver.Instance.Resolve<InstallHelper>();
            var installTypes = SelectedItems.Select(item => item.Item.InstallType).Distinct().ToList();

            // Not allowed to install a mixed list of install-/update- and uninstall-types simultaneously
            if (installTypes.Count() > 1)
            {
                return;
            }

            // Reaching this point means exactly one install type is selected.
            var installType = installTypes.First();
            // Each listed type goes to the client install task, and any other type throws.
            if (installType == InstallType.sitNone || installType == InstallType.sitWebGui ||
                installType == InstallType.sitUpdateClient || installType == InstallType.sitRestoreClient ||
                installType == InstallType.sitRepairClient || installType == InstallType.sitCheckEnvironment)
            {
                InvokeInstallDialog(instance.RemoteInstallClientTask);

            }
            else
            {
                throw new ArgumentOutOfRangeException();
            }
        }

        private void OnHelp(object obj)
        {
            // Opens a fixed web page through the shell's default handler.
            Process.Start("https://docs.microsoft.com/en-us/windows/win32/debug/system-error-codes--0-499-");
        }

        private void InvokeInstallDialog(Func<InstallOverviewDialogViewModel, int?, IDsParam,bool, IEnumerable<Task>> installTask)
        {
            // The task builder gets this instance, the first selected item's NetgroupID, a
            // parameter with one server/NetgroupID pair per selected item, and false. Refresh runs
            // after the tasks finish.
            _adminService.InvokeAsync(
                installTask(this, SelectedItems.First().Item.NetgroupID,
                    new IDsParam(SelectedItems.Select(item => new IDsParam(item.Item.ServerName, item.Item.NetgroupID))),false), 
                    () => Refresh());
        }
        private void OnShowLog(object obj)
        {
            // ShowLog can only execute with exactly one selected item that has a log, so First is
            // that item.
            var item = SelectedItems.First();
            IsBusy = true;
            _adminService.InvokeAsync<IDParam, string>(s => s.BeginGetInstallLog, s => s.EndGetInstallLog, item.Item.NetgroupIDParam,
                (log) =>
                {
                    // Busy is cleared before the check, so an empty or whitespace log ends the
                    // wait with no dialog.
                    IsBusy = false;
                    if (!string.IsNullOrWhiteSpace(log))
                    {
                        var dialogParams = new ShowTextContentDialogViewModelParams { Text = log };
                        _uiVisualizer.ShowDialogModel<IShowTextContentDialogViewModel>(this,
                            new DialogOptions
                            {
                                Buttons = new[] { DialogButton.Close },
                                Init = m => (m as IShowTextContentDialogViewModel)?.Init(dialogParams),
                                Title = ResHelper<Res>.Get("InstallOverviewDialog.mnuItemShowLog"),
                                Click = (o, b) => true
                            });
                    }
                });
        }

        private void View_Unloaded(object sender, RoutedEventArgs e)
        {
            _timer.Stop();
            // Detaching here lets the handler run once per instance.
            View.Unloaded -= View_Unloaded;
        }
        private void Tick(object sender, EventArgs args) => Refresh();
        private void Delete(object obj)
        {
            IsBusy = true;
            // The snapshot fixes which rows are deleted and removed, even if the selection changes
            // before the callback.
            var selected = SelectedItems.ToList();
            _adminService.InvokeAsync(s => s.BeginDeleteInstallInfo, s => s.EndDeleteInstallInfo, new IDsParam(selected.Select(item => item.Item.NetgroupIDParam))
                , () =>
                {
                    // Rows are removed locally rather than reloaded; the next timer tick refreshes
                    // them from the server.
                    InstallInfoItems.RemoveRange(selected);
                    IsBusy = false;
                });
        }
        private void Refresh(object obj = null)

        {
            // Fetches install info for every server in ConnectedServers.
            _adminService.InvokeAsync<List<string>, List<InstallInfoItem>>(s => s.BeginGetInstallInfo, s => s.EndGetInstallInfo, _serviceSettings.ConnectedServers,
                (r) =>
                {
                    // IDs are taken before the list is replaced, because the selected wrappers
                    // belong to the old list; new wrappers with matching IDs are reselected and
                    // vanished IDs drop out.
                    var previouslySelectedItems = SelectedItems.Select(x => x.Item.NetgroupID).ToArray();
                    InstallInfoItems.ReplaceRange(r.Select(item => new InstallInfoItemViewModel(item)));

                    var items = InstallInfoItems.Where(item => previouslySelectedItems.Contains(item.Item.NetgroupID));
                    SelectedItems.ReplaceRange(items);
                });
            
        }
    }
}
