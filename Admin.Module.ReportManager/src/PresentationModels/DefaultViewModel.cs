/*
 * Backs the report manager grid of the admin console: it lists report definitions for the servers
 * behind the selected client tree node and runs the add, edit, clone, delete, enable, execute,
 * history, import and export actions on them. Selecting a tree node first reads that node's
 * tenants, then refreshes the grid. The refresh starts a cancellable load built from the base
 * class's LoadItemsTask, while LoadNewPageTask supplies the fetch and UI-thread append for one
 * page. The tree snapshot in _currentTreeItem, the Tenants list and the base class's _items and
 * _selectedItems collections are shared by all the handlers. Server calls go through InvokeAsync
 * with callbacks, so each handler completes its work in those callbacks.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Controls.TriggerActions;
using Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Tenant;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Events;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Extensions;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Models;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services.UIVisualizerService;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Module.ReportManager.Resources;
using Dalnolio.AntiVirus.Business.Admin.Module.ReportManager.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Module.ReportManager.Views;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;

namespace Dalnolio.AntiVirus.Business.Admin.Module.ReportManager.PresentationModels {
    /// <summary>
    /// MEF exports the class under IDefaultViewModel, and NonShared gives each importer its own
    /// instance with its own selection and paging state.
    /// </summary>
    [Export(typeof (IDefaultViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class DefaultViewModel : PagingGridViewModel<ReportDefinitionViewModel>, IDefaultViewModel, IAttachable {
        /// <summary>
        /// Deep copy of the last tree selection, null until OnClientTreeSelected first runs. The
        /// tree-level CanExecute predicates test it for null, but OnImport, OnExport,
        /// LoadNewPageTask and the dialog Init lambdas dereference it directly, so they need a
        /// selection to have been made.
        /// </summary>
        private ClientTreeSelectEventParam _currentTreeItem;
        public ICommand RefreshCommand { get; private set; }
        public ICommand ShowDetailsCommand { get; private set; }
        public ICommand SelectionChangedCommand { get; private set; }
        public ICommand AddReportCommand { get; private set; }
        public ICommand DeleteReportCommand { get; private set; }
        public ICommand ShowHistoryCommand { get; private set; }
        public ICommand SelectHistoryCommand { get; private set; }
        public ICommand GetExecutedReportCommand { get; private set; }
        public ICommand ExecutedNowCommand { get; private set; }
        public ICommand ImportCommand { get; private set; }
        public ICommand ExportCommand { get; private set; }
        /// <summary>
        /// CloneReportCommand and EnableReportCommand are get-only, so they can be assigned only in
        /// the constructor, like the other commands in practice.
        /// </summary>
        public ICommand CloneReportCommand { get; }
        public ICommand EnableReportCommand { get; }

        public bool IsWriteMode {
            get {
                if (_currentTreeItem != null && (_currentTreeItem.Current.Type == TabNetgroup.NetgroupType.Customer
                                              || _currentTreeItem.Current.Type == TabNetgroup.NetgroupType.EmptyNetgroupTreeElement)) {
                    // Every server of the node must be known to the service settings and have
                    // write mode, and a home server must also hold a valid license. For example,
                    // with two servers where the home server's license is invalid, the result is
                    // false. An empty ServerNames list makes All return true.
                    return _currentTreeItem.ServerNames.All(
                        item => _serviceSettings.Server.ContainsKey(item) && _serviceSettings.HasWriteMode(item) &&
                                (!_serviceSettings.Server[item].IsHomeServer || _serviceSettings.Server[item].IsValidLicense));
                }
                // Any other node type, or no selection at all, gives read-only mode.
                return false;
            }
        }

        public int ReportDefinitionsCount {
            // The value lives in the base property store with a default of 0. OnDeleteReport
            // lowers it when rows are removed locally.
            get { return GetValue(0); }
            set {
                // SetValue returns true only for a real change, so PageCount is re-notified only
                // then.
                if (SetValue(value))
                    NotifyPropertyChanged(nameof(PageCount));
            }
        }

        public override int PageSize {
            // The default page size is 1000 until a value is set.
            get { return GetValue(1000); }
            set {
                if (SetValue(value)) {
                    // The page index is reset before the reload, so the refresh asks for page 1
                    // with the new size instead of an index that may be past the new last page.
                    // The value is then saved to settings.
                    PageIndex = 1;
                    OnRefresh();
                    _settings.ReportManagerPageSize = value;
                }
            }
        }

        public bool IsSuperUserMode {
            get {
                // The tenant column's saved grid visibility wins, and the super-user flag from
                // settings is used only when no saved column exists.
                return IsColumnVisible<ReportDefinitionViewModel>(x => x.SelectedTenantName, _settings.IsSuperUserMode);
            }
        }

        public ObservableCollectionEx<ReportDefinitionViewModel> ReportDefinitions {
            get { return _items; }
        }

        public ObservableCollectionEx<ReportDefinitionViewModel> SelectedReportDefinitions {
            get { return _selectedItems; }
        }

        public ObservableCollectionEx<TenantItem> Tenants { get; }

        public ObservableCollectionEx<MenuItemModel> ContextMenu {
            get {
                // The menu is rebuilt on every read so each entry is bound to the current command
                // instances. The same collection object is always returned. The two argumentless
                // MenuItemModel entries sit between the three groups of actions.
                _contextMenu.Clear();
                _contextMenu.Add(new MenuItemModel("Id-Common.Refresh", ResHelper<Controls.Resources.Res>.Get("Common.Refresh"), RefreshCommand));
                _contextMenu.Add(new MenuItemModel());
                _contextMenu.Add(new MenuItemModel("Id-Common.Delete", ResHelper<Controls.Resources.Res>.Get("Common.Delete"), DeleteReportCommand));
                _contextMenu.Add(new MenuItemModel("Id-DefaultView.Clone", ResHelper<Resources.Res>.Get("DefaultView.Clone"), CloneReportCommand));
                _contextMenu.Add(new MenuItemModel("Id-Common.ExecuteNow", ResHelper<Controls.Resources.Res>.Get("Common.ExecuteNow"), ExecutedNowCommand));
                _contextMenu.Add(new MenuItemModel());
                _contextMenu.Add(new MenuItemModel("Id-DefaultView.History", ResHelper<Resources.Res>.Get("DefaultView.History"), SelectHistoryCommand));
                _contextMenu.Add(new MenuItemModel("Id-Common.Properties", ResHelper<Controls.Resources.Res>.Get("Common.Properties"), ShowDetailsCommand));
                return _contextMenu;
            }
        }
        private readonly ObservableCollectionEx<MenuItemModel> _contextMenu;

        [ImportingConstructor]
        public DefaultViewModel(
            IMessenger messenger,
            IUIVisualizerService uiVisualizer,
            IAdminServiceProvider adminService,
            IAdminSettings settings,
            IAdminServiceSettings serviceSettings,
            IUISyncContext uiSync)
            : base(adminService, uiSync, uiVisualizer, messenger, settings, serviceSettings) {

            // Tenants is filled later by OnClientTreeSelected. GetTenantName and the report
            // dialogs read it.
            Tenants = new ObservableCollectionEx<TenantItem>();
            _contextMenu = new ObservableCollectionEx<MenuItemModel>();

            RefreshCommand = new DelegateCommand(OnRefresh);
            // Properties needs exactly one selected row because OnShowDetails edits the first
            // selected row only.
            ShowDetailsCommand = new DelegateCommand(OnShowDetails, o => SelectedReportDefinitions.Count == 1);
            SelectionChangedCommand = new DelegateCommand(OnSelectionChanged);
            // Tree-level commands (add, show history, get executed report, import, export, clone,
            // enable) share one rule: a node is selected and every one of its servers has write
            // mode.
            AddReportCommand = new DelegateCommand(OnAddReport, o => _currentTreeItem != null && _currentTreeItem.ServerNames.All(item => _serviceSettings.HasWriteMode(item)));
            // Row-level commands check write mode on the distinct servers of the selected rows,
            // not on the tree node. Delete additionally refuses if any selected definition is
            // read-only.
            DeleteReportCommand = new DelegateCommand(OnDeleteReport, o => SelectedReportDefinitions.Any() && SelectedReportDefinitions.Select(r => r.ServerName).Distinct().All(item => _serviceSettings.HasWriteMode(item)) && SelectedReportDefinitions.All(def => !def.ReportDefinition.IsReadOnly));
            ShowHistoryCommand = new DelegateCommand(OnShowHistory, o => _currentTreeItem != null && _currentTreeItem.ServerNames.All(item => _serviceSettings.HasWriteMode(item)));
            // History selection needs every selected row to report HasDetails, even though only
            // the first row is used.
            SelectHistoryCommand = new DelegateCommand(OnSelectHistory, o => SelectedReportDefinitions.Any() && SelectedReportDefinitions.Select(r => r.ServerName).Distinct().All(item => _serviceSettings.HasWriteMode(item)) && SelectedReportDefinitions.All(r => r.HasDetails));
            GetExecutedReportCommand = new DelegateCommand(OnGetExecutedReport, o => _currentTreeItem != null && _currentTreeItem.ServerNames.All(item => _serviceSettings.HasWriteMode(item)));
            // Execute-now also excludes any selected row whose server IsSecondaryMms reports true.
            ExecutedNowCommand = new DelegateCommand(OnExecuteNow, o => SelectedReportDefinitions.Any() && SelectedReportDefinitions.Select(r => r.ServerName).Distinct().All(item => _serviceSettings.HasWriteMode(item) && !_serviceSettings.IsSecondaryMms(item)));
            ImportCommand = new DelegateCommand(OnImport, o => _currentTreeItem != null && _currentTreeItem.ServerNames.All(item => _serviceSettings.HasWriteMode(item)));
            ExportCommand = new DelegateCommand(OnExport, o => _currentTreeItem != null && _currentTreeItem.ServerNames.All(item => _serviceSettings.HasWriteMode(item)));
            CloneReportCommand = new DelegateCommand(OnCloneReport, o => _currentTreeItem != null && _currentTreeItem.ServerNames.All(item => _serviceSettings.HasWriteMode(item)));
            EnableReportCommand = new DelegateCommand(OnEnableReport, o => _currentTreeItem != null && _currentTreeItem.ServerNames.All(item => _serviceSettings.HasWriteMode(item)));

            // The view is created last, after all commands exist, so its bindings find them when
            // DataContext is set.
            View = new DefaultView {
                DataContext = this
            };
        }

        public bool IsColumnVisible<T>(Expression<Func<T, object>> a, bool defaultValue) {
            // Column settings are looked up under the fixed grid key "ReportManager.DefaultView".
            // Null GridSettings, a missing key or a missing column all fall through to
            // defaultValue.
            if (_settings.GridSettings != null && _settings.GridSettings.TryGetValue("ReportManager.DefaultView", out GridViewSettings setting)) {
                // The column is matched by the property name PropertyNameHelper derives from the
                // expression, so a grid column's UniqueName must equal that property name for its
                // saved visibility to apply.
                var uniqueName = PropertyNameHelper.GetPropertyName(a);
                var column = setting.ColumnSettings.Find(c => c.UniqueName == uniqueName);
                if (column != null)
                    return column.IsVisible;
            }
            return defaultValue;
        }

        public override void Attach() {
            // The report manager menu is announced before the base attach runs.
            _messenger.Publish(new CustomMenuChangeEvent(CustomMenuType.ReportManager));
            base.Attach();
        }

        public override void OnClientTreeSelected(ClientTreeSelectedEvent e) {
            // The event parameter is deep-cloned so later changes to the event's object do not
            // alter the node this view works on.
            _currentTreeItem = e.Param.DeepClone();
            IsBusy = true;
            _adminService.InvokeAsync(s => s.BeginReadTenants,
                s => s.EndReadTenants,
                _currentTreeItem.ServerNames,
                (List<TenantItem> result) => {
                    // If tenants cannot be read, an error is shown and the grid is not refreshed,
                    // so it keeps the previous node's rows.
                    if (result == null) {
                        _uiVisualizer.ShowError(ResHelper<Resources.Res>.Get("ReportDefinitionDialog.ReadTenantsError"));
                        IsBusy = false;
                        return;
                    }
                    // Tenants are replaced before OnRefresh because GetTenantName, run while
                    // loading rows, looks up each positive TenantId in this list.
                    Tenants.ReplaceRange(result);
                    NotifyPropertyChanged(nameof(Tenants));

                    IsBusy = false;
                    OnRefresh();
                });
            // Write mode is re-notified at once from the new snapshot, without waiting for the
            // tenant read.
            NotifyPropertyChanged(nameof(IsWriteMode));
        }

        private void OnSelectHistory(object obj) {
            if (SelectedReportDefinitions.Any()) {
                // Only the first selected row's history is loaded and edited.
                var report = SelectedReportDefinitions.First();
                IsBusy = true;
                _adminService.InvokeAsync(s => s.BeginGetReportHistory,
                    s => s.EndGetReportHistory,
                    report.IDParam, (List<ReportHistoryItem> a) => {
                        // A null history result leaves the row's previous Details, and the dialog
                        // opens anyway.
                        if (a != null)
                            report.Details.ReplaceRange(a);
                        // The dialog's Init reads SelectedReportDefinitions[0] when it runs, so it
                        // shows the row selected at that moment, while Click writes to the row
                        // captured before the request.
                        _uiVisualizer.ShowDialogModel<ISelectReportHistoryItemDialogViewModel>(this, new DialogOptions {
                            Buttons = null,
                            Title = ResHelper<Res>.Get("SelectReportHistoryItemDialog.Title"),
                            Init = o => (o as ISelectReportHistoryItemDialogViewModel)?.Init(SelectedReportDefinitions[0].Details, SelectedReportDefinitions[0].ServerName),
                            Click = (o, b) => {
                                // On confirm, the row's details become the dialog's Protocols
                                // list.
                                report.Details.ReplaceRange((o as SelectReportHistoryItemDialogViewModel)?.Protocols);
                                return true;
                            }
                        });
                        // The busy flag is cleared after ShowDialogModel returns, so it spans both
                        // the history request and the dialog call.
                        IsBusy = false;
                    });
            }
        }

        private void OnImport(object obj) {
            _uiVisualizer.ShowOpenFileDialog(this, new FileDialogOptions {
                Title = ResHelper<Controls.Resources.Res>.Get("Common.Import"),
                DefaultExt = ".dbdat",
                Filter = ResHelper<Controls.Resources.Res>.Get("Common.dbdat") + "(.dbdat)|*.dbdat",
            }, (fi, error) => {
                // The whole .dbdat file is read into memory and sent in one import request.
                byte[] fileData = null;
                try {
                    if (fi != null) {
                        using (var stream = fi.OpenRead()) {
                            fileData = new byte[stream.Length];
                            stream.Read(fileData, 0, fileData.Length);
                        }
                    }
                }
                catch (Exception e) {
                    // A read exception overrides any error text that came from the dialog, so both
                    // paths are reported by the same check below.
                    error = e.Message;
                }
                if (!string.IsNullOrEmpty(error)) {
                    _uiVisualizer.ShowError(error);
                    return;
                }

                // A cancelled dialog gives no file and no error, so nothing is sent.
                if (fileData != null) {
                    // The import targets only the first server of the selected node. On success
                    // the grid reloads through RefreshCommand.
                    _adminService.InvokeAsync<ImportParam, bool>(s => s.BeginImport,
                        s => s.EndImport,
                        new ImportParam {
                            ImportType = ImportType.ImportReportManager,
                            File = fileData,
                            ServerName = _currentTreeItem.ServerNames.First()
                        },
                        b => {
                            if (!b) {
                                _uiVisualizer.ShowError(ResHelper<Controls.Resources.Res>.Get("Common.ImportError"));
                                return;
                            }
                            RefreshCommand.Execute(null);
                        });
                }
            });
        }

        private void OnExport(object obj) {
            _uiVisualizer.ShowSaveFileDialog(this, new FileDialogOptions() {
                Title = ResHelper<Controls.Resources.Res>.Get("Common.Export"),
                DefaultExt = ".dbdat",
                Filter = ResHelper<Controls.Resources.Res>.Get("Common.dbdat") + "(.dbdat)|*.dbdat",
            }, (stream, file, error) => {
                if (!string.IsNullOrEmpty(error)) {
                    _uiVisualizer.ShowError(error);
                    return;
                }

                // A null stream, as from a cancelled dialog, skips the export.
                if (stream != null) {
                    IsBusy = true;
                    // The export asks the first server of the node, with netgroup id 0 in the
                    // IDParam.
                    _adminService.InvokeAsync<ExportParam, byte[]>(s => s.BeginExport,
                        s => s.EndExport,
                        new ExportParam {
                            ExportType = ExportType.ExportReportManager,
                            NetgroupID = new IDParam(_currentTreeItem.ServerNames.First(), 0),
                        },
                        data => {
                            try {
                                // The stream from the save dialog is disposed here, after the
                                // export returns. A null payload writes nothing, but the stream is
                                // still closed.
                                using (stream) {
                                    if (data != null)
                                        stream.Write(data, 0, data.Length);
                                }
                            }
                            catch (Exception e) {
                                error = e.Message;
                            }
                            if (!string.IsNullOrEmpty(error)) {
                                _uiVisualizer.ShowError(error);
                            }
                            // Busy is cleared in every outcome of the callback, including a write
                            // failure.
                            IsBusy = false;
                        });
                }
            });
        }

        private void OnExecuteNow(object obj) {
            // Execution requests go out for all selected rows at once. The empty callback means no
            // refresh or message follows.
            _adminService.InvokeAsync(s => s.BeginExecuteReportNow,
                s => s.EndExecuteReportNow,
                new IDsParam(SelectedReportDefinitions.Select(i => i.IDParam)),
                () => { });
        }

        public void OnShowHistory(object obj) {
            // The row comes from the command argument. It then becomes the only selected row, so
            // row-level commands act on it.
            var report = obj as ReportDefinitionViewModel;
            SelectedReportDefinitions.ReplaceRange(new[] {report});
            IsBusy = true;
            _adminService.InvokeAsync(s => s.BeginGetReportHistory,
                s => s.EndGetReportHistory,
                report.IDParam,
                (List<ReportHistoryItem> a) => {
                    // A null result keeps the row's current Details.
                    if (a != null) {
                        report.Details.ReplaceRange(a);
                    }
                    IsBusy = false;
                });
        }

        public void OnGetExecutedReport(object o) {
            ReportHistoryItem history = null;
            // Two invocation shapes are accepted: mouse event args whose Sender is a ListBox, or
            // the ListBox itself. The event is marked handled before the lookup. Anything else, or
            // no selected ReportHistoryItem, does nothing.
            if (o is MapMouseEventArgs args) {
                args.Handled = true;
                history = (args?.Sender as ListBox)?.SelectedItem as ReportHistoryItem;
            }
            else if (o is ListBox) {
                history = (o as ListBox)?.SelectedItem as ReportHistoryItem;
            }
            if (history != null) {
                IsBusy = true;
                // The service returns the executed report as a string, which the preview dialog's
                // Init receives and shows. The dialog title is formatted with the history entry's
                // date.
                _adminService.InvokeAsync<IDParam, string>(s => s.BeginGetExecutedReport,
                    s => s.EndGetExecutedReport,
                    history.IDParam,
                    a => {
                        _uiVisualizer.ShowDialogModel<IHtmlPreviewDialogViewModel>(this, new DialogOptions() {
                            AllowResize = true,
                            Buttons = new[] {DialogButton.Close},
                            Init = m => (m as IHtmlPreviewDialogViewModel)?.Init(a),
                            Title = string.Format(ResHelper<Resources.Res>.Get("DefaultView.ExecutedReport"), history.Date)
                        });
                        IsBusy = false;
                    });
            }
        }

        private void OnAddReport(object obj) {
            // The three buttons are None, Preview and OkClose. Since the array always has three
            // entries, ButtonText always relabels the middle one as Preview and leaves the others
            // at their defaults.
            var buttons = new[] {DialogButton.None, DialogButton.Preview, DialogButton.OkClose};
            _uiVisualizer.ShowDialogModel<IReportDefinitionDialogViewModel>(this, new DialogOptions {
                IsGlobalScrollViewerEnabled = false,
                Buttons = buttons,
                ButtonText = buttons.Length > 2 ? new[] {null, ResHelper<Resources.Res>.Get("ReportDefinitionDialog.Preview"), null} : null,
                Init = o => (o as ReportDefinitionDialogViewModel)?.Init(_currentTreeItem.ServerNames, Tenants),
                Click = (o, button) => {
                    // Preview renders against the node's servers and returns false. A non-commit
                    // button returns true without sending anything.
                    if (button == DialogButton.Preview) {
                        (o as ReportDefinitionDialogViewModel)?.Preview(_currentTreeItem.ServerNames);
                        return false;
                    }
                    if (!button.IsCommit()) return true;

                    var model = o as ReportDefinitionDialogViewModel;
                    // An invalid form returns false, and nothing is sent.
                    if (!model.IsValid)
                        return false;
                    // A TenantId of -1 from the dialog is sent as null.
                    if (model.ReportItem.ReportDefinition.TenantId == -1)
                        model.ReportItem.ReportDefinition.TenantId = null;
                    // The new definition goes to all servers of the node. Mail group IDs are sent
                    // only when mail groups are enabled, otherwise as an empty list. The grid
                    // reloads whatever result comes back.
                    _adminService.InvokeAsync<AddReportDefinitionParam, bool>(s => s.BeginAddReportDefinition,
                        s => s.EndAddReportDefinition,
                        new AddReportDefinitionParam {
                            ReportDefinition = model.ReportItem.ReportDefinition,
                            Schedule = model.GetNewScheduleItem(),
                            ServerNames = _currentTreeItem.ServerNames,
                            MailGroupIDs = (model.MailGroupsEnabled) ? model.MailGroupsItemSource.Where(item => item.IsSelected).Select(item => item.ID).ToList() : new List<int>(),
                            AdditionalRecipients = model.AdditionalRecipients,
                        },
                        r => {
                            OnRefresh();
                        });
                    // Click returns true right after starting the request and does not wait for
                    // the server.
                    return true;
                },
                AllowResize = true,
                Title = ResHelper<Res>.Get("ReportDefinitionDialog.TitleNew"),
            });
        }

        private void OnDeleteReport(object obj) {
            // A keyboard event proceeds only for the Delete key, while any other argument, such as
            // a menu click, proceeds directly.
            if (obj is MapKeyboardEventArgs && (obj as MapKeyboardEventArgs)?.Key != Key.Delete)
                return;

            _uiVisualizer.ShowYesNo(ResHelper<Controls.Resources.Res>.Get("Common.ConfirmDelete"), CustomDialogIcons.Question, r => {
                if (r == CustomDialogResults.Yes) {
                    // The selection is copied at confirmation time, so later selection changes do
                    // not change what is deleted or removed locally.
                    var toDelete = _selectedItems.ToList();
                    _adminService.InvokeAsync(s => s.BeginDeleteReportDefinition,
                        s => s.EndDeleteReportDefinition,
                        new IDsParam(toDelete.Select(i => i.IDParam)),
                        () => {
                            // When pages follow the current one, a reload pulls later rows
                            // forward. On the last page the rows are removed locally and the count
                            // is lowered instead. The callback uses the rows that were sent for
                            // deletion, whatever is selected when the delete completes.
                            if (PageCount > PageIndex) {
                                OnRefresh();
                                return;
                            }
                            // For example, with 3 pages, PageIndex 3 and 2 rows deleted, the count
                            // drops by 2, those rows are removed from the grid, and no reload
                            // happens.
                            ReportDefinitionsCount -= toDelete.Count;
                            ReportDefinitions.RemoveRange(toDelete);
                            // This is the same event OnSelectionChanged publishes, here carrying 0
                            // and the new total.
                            _messenger.Publish(new ItemsEvent(0, ReportDefinitionsCount));
                        }
                    );
                }
            });
        }

        protected override void OnRefresh(object o = null) {
            // Guid.Empty marks that no load is running. Cancelling the previous load first means
            // only the most recent refresh runs to completion when refreshes overlap, as with a
            // page size change or a new tree selection.
            if (_taskId != Guid.Empty) {
                _adminService.Cancel(_taskId);
                _taskId = Guid.Empty;
            }

            IsBusy = true;
            // InvokeAsync fills _taskId through ref. The completion clears it again, together with
            // the busy flag.
            _adminService.InvokeAsync(LoadItemsTask(), ref _taskId, () => {
                IsBusy = false;
                _taskId = Guid.Empty;
            });
        }

        protected override IEnumerable<Task> LoadNewPageTask() {
            // The fetch step stores its result in this local, and the UI step reads it. The UI
            // step therefore depends on running after the fetch step completes.
            PagedDataResult<ReportDefinition> result = null;
            yield return _adminService.InvokeAsync<GetReportDefinitionsParam, PagedDataResult<ReportDefinition>>(s => s.BeginGetReportDefinitions,
            s=> s.EndGetReportDefinitions,
                new GetReportDefinitionsParam() {
                    ServerNames = _currentTreeItem.ServerNames,
                    PageIndex = AutoLoadGrids ? ++_lastPageIndex : PageIndex,
                    PageSize = AutoLoadGrids ? (int?)null : PageSize
                }, r => {
                    // Every loaded definition passes through FillEmptyReportDefinition, which also
                    // sends an update request for it.
                    if (r?.PayLoad != null)
                    foreach (var reportDefinition in r.PayLoad)
                        FillEmptyReportDefinition(reportDefinition);
                    result = r;
                });

            yield return _uiSync.Execute(() => {
                if (result != null) {
                    // For example, 2500 total rows with a page size of 1000 give ceil(2.5) = 3
                    // pages, and 0 rows still give 1 page.
                    PageCount = Math.Max(1, (int)Math.Ceiling(result.TotalCount / (double) PageSize));
                    if (result.PayLoad != null && result.PayLoad.Any()) {
                        // Rows are appended to _items, not replaced. Each row gets its server's
                        // alias from settings.
                        _items.AddRange(result.PayLoad.Select(sig => {
                            var definition = new ReportDefinitionViewModel(sig) {
                                Alias = _settings.GetServerAlias(sig.ServerName)
                            };
                            return definition;
                        }));
                        // Tenant names are recomputed for every row in _items, not only the new
                        // ones. Any positive TenantId must exist in Tenants at this point.
                        foreach (var item in _items) {
                            item.SelectedTenantName = GetTenantName(item.TenantId);
                        }
                    }
                }
            });
        }

        private void FillEmptyReportDefinition(ReportDefinition definition, bool adjustSchedule = false) {
            // A blank language falls back to the UI language, and that language then picks the
            // default definition.
            if (string.IsNullOrWhiteSpace(definition.Language))
                definition.Language = _settings.UiLanguage;

            var defaultItem = ReportDefinition.GetDefault(definition.Language);
            // A blank title gets the localized default report title.
            if (string.IsNullOrWhiteSpace(definition.Title))
                definition.Title = ResHelper<Res>.Get("DefaultView.DefenseReportTitle");
            // Only OnShowDetails passes adjustSchedule. There a Once schedule is replaced by the
            // default definition's schedule type before the dialog opens.
            if (adjustSchedule && definition.ScheduleType == TabReportschedule.Type.Once)
                definition.ScheduleType = defaultItem.ScheduleType;

            // The definition is always sent back to the server, whether or not a field was filled.
            UpdateReportDefinition(definition);
        }

        private void OnCloneReport(object obj) {
            // All selected rows are cloned in one request, and the grid reloads afterwards.
            var ids = new IDsParam(SelectedReportDefinitions.Select(def => def.IDParam));
            _adminService.InvokeAsync(s => s.BeginCloneReportDefinitions,
                s => s.EndCloneReportDefinitions,
                ids,
                () => OnRefresh());
        }

        private void OnEnableReport(object obj) {
            ReportDefinitionViewModel selectedReport = null;
            // Only a MapEventArgs whose CommandArgument is a row is handled. Anything else returns
            // without action.
            if (obj is MapEventArgs args)
                selectedReport = args.CommandArgument as ReportDefinitionViewModel;
            if (selectedReport == null)
                return;

            if (selectedReport.IsEnabled) {
                IsBusy = true;
                _adminService.InvokeAsync<GetReportDefinitionParam, GetReportDefinitionResult>(s => s.BeginGetReportDefinition,
                    s => s.EndGetReportDefinition,
                    new GetReportDefinitionParam() {
                        ID = selectedReport.IDParam,
                        Language = _settings.UiLanguage
                    }, reportDefinitionResult => {
                        // A dialog view model is built without being shown, only so its IsValid
                        // can check whether the stored definition is complete enough to enable.
                        var dialogModel = new ReportDefinitionDialogViewModel(_adminService, _uiVisualizer, _settings, _serviceSettings);
                        dialogModel.Init(_currentTreeItem.ServerNames, Tenants, reportDefinitionResult);

                        // A valid definition is saved as it stands on the row. An invalid one
                        // shows a notice, sets the row back to disabled and reloads the grid.
                        if (dialogModel.IsValid) {
                            UpdateReportDefinition(selectedReport.ReportDefinition);
                        } else {
                            _uiVisualizer.ShowInformation(ResHelper<Resources.Res>.Get("DefaultView.ReportNeedsConfiguration"));
                            selectedReport.IsEnabled = false;
                            OnRefresh();
                        }

                        IsBusy = false;
                    });
            } else {
                // A row that reports disabled is saved directly, with no validation.
                UpdateReportDefinition(selectedReport.ReportDefinition);
            }
        }

        private void UpdateReportDefinition(ReportDefinition definition) {
            // Only the definition is sent, with no schedule, mail groups or recipients, and the
            // result is ignored.
            _adminService.InvokeAsync<UpdateReportDefinitionParam, bool>(s => s.BeginUpdateReportDefinition,
                s => s.EndUpdateReportDefinition,
                new UpdateReportDefinitionParam() {
                    ReportDefinition = definition,
                },
                res => { });
        }

        private void OnShowDetails(object obj) {
            var buttons = new[] {DialogButton.None, DialogButton.Preview, DialogButton.OkClose};
            IsBusy = true;
            // The full definition of the first selected row is fetched in the UI language before
            // the dialog opens.
            _adminService.InvokeAsync<GetReportDefinitionParam, GetReportDefinitionResult>(s => s.BeginGetReportDefinition,
                s=> s.EndGetReportDefinition,
                new GetReportDefinitionParam(){
                    ID = SelectedReportDefinitions.First().IDParam,
                    Language = _settings.UiLanguage
                }, reportDefinitionResult => {
                    // Busy is cleared as soon as the data arrives, before the dialog is shown.
                    IsBusy = false;
                    FillEmptyReportDefinition(reportDefinitionResult.ReportDefinition, true);
                    // Deep copies taken before the dialog edits the objects serve as the baseline
                    // for detecting changes. Mail groups are copied into a new list for the same
                    // reason.
                    var oldReport = reportDefinitionResult.ReportDefinition.DeepClone();
                    var oldSchedule = reportDefinitionResult.Schedule.DeepClone();
                    var oldAdditionalRecipients = reportDefinitionResult.AdditionalRecipients;
                    var oldUsedMailGroups = reportDefinitionResult.UsedMailGroups.ToList();
                    _uiVisualizer.ShowDialogModel<IReportDefinitionDialogViewModel>(this, new DialogOptions {
                        IsGlobalScrollViewerEnabled = false,
                        Buttons = buttons,
                        ButtonText = buttons.Length > 2 ? new[] {null, ResHelper<Resources.Res>.Get("ReportDefinitionDialog.Preview"), null} : null,
                        Init = o => (o as ReportDefinitionDialogViewModel)?.Init(_currentTreeItem.ServerNames, Tenants, reportDefinitionResult),
                        Click = (o, button) => {
                            if (button == DialogButton.Preview) {
                                (o as ReportDefinitionDialogViewModel)?.Preview(_currentTreeItem.ServerNames);
                                return false;
                            }
                            if (!button.IsCommit()) return true;

                            var model = o as ReportDefinitionDialogViewModel;
                            if (!model.IsValid)
                                return false;
                            // Recipients are split on CR, LF, tab, comma, semicolon and space, and
                            // only tokens containing '@' are kept, joined with commas. For
                            // example, " a@b;;c@d\nxyz" becomes "a@b,c@d".
                            var cleanedString = string.Join(",", (model.AdditionalRecipients ?? string.Empty)
                                                                         .Split(new[] {'\r', '\n', '\t', ',', ';', ' '}, StringSplitOptions.RemoveEmptyEntries)
                                                                         .Where(s => s.Contains('@')));
                            var newUsedMailGroups = model.MailGroupsEnabled ? model.MailGroupsItemSource.Where(item => item.IsSelected).Select(item => item.ID).ToList() : new List<int>();
                            var newSchedule = model.GetNewScheduleItem();
                            // If the definition, schedule, mail groups (ignoring order) and
                            // recipients (ignoring case) are all unchanged, the dialog closes
                            // without a request. The stored recipients are compared raw against
                            // the cleaned text, so "a@b;c@d" against "a@b,c@d" counts as a change.
                            if (!oldReport.HasChanged(model.ReportItem.ReportDefinition) &&
                                !oldSchedule.HasChanged(newSchedule) &&
                                oldUsedMailGroups.UnorderedSequenceEqual(newUsedMailGroups) &&
                                string.Equals(oldAdditionalRecipients, cleanedString, StringComparison.OrdinalIgnoreCase)) {
                                return true;
                            }
                            // As in OnAddReport, a TenantId of -1 is sent as null.
                            if (model.ReportItem.ReportDefinition.TenantId == -1)
                                model.ReportItem.ReportDefinition.TenantId = null;
                            _adminService.InvokeAsync<UpdateReportDefinitionParam, bool>(s => s.BeginUpdateReportDefinition,
                                s => s.EndUpdateReportDefinition,
                                new UpdateReportDefinitionParam {
                                    ReportDefinition = model.ReportItem.ReportDefinition,
                                    Schedule = newSchedule,
                                    MailGroupIDs = newUsedMailGroups,
                                    AdditionalRecipients = cleanedString,
                                },
                                res => {
                                    // After the update, the first row selected at that moment gets
                                    // the dialog's title, schedule type, language and tenant name.
                                    // The grid is not reloaded.
                                    SelectedReportDefinitions.First().Title = model.ReportItem.Title;
                                    SelectedReportDefinitions.First().ScheduleType = model.ReportItem.ScheduleType;
                                    SelectedReportDefinitions.First().Language = model.ReportItem.Language;
                                    SelectedReportDefinitions.First().SelectedTenantName = model.ReportItem.SelectedTenantName;
                                });
                            return true;
                        },
                        AllowResize = true,
                        Title = ResHelper<Res>.Get("ReportDefinitionDialog.TitleNew"),
                   }); });
        }

        private void OnSelectionChanged(object obj) {
            // Only MapSelectorEventArgs replace the selection. Other arguments just re-evaluate
            // and republish the current selection.
            if (obj is MapSelectorEventArgs) {
                _selectedItems.ReplaceRange((obj as MapSelectorEventArgs).SelectedItems.Cast<ReportDefinitionViewModel>());
            }
            // Only ShowDetailsCommand is told to re-evaluate here, since it depends on the exact
            // selection count.
            ShowDetailsCommand.RaiseCanExecuteChanged();
            // The selection count is published, with null in place of the total.
            _messenger.Publish(new ItemsEvent(_selectedItems.Count, null));
        }

        private string GetTenantName(long? tenantId) {
            // A null, zero or negative id fails the comparison and gives the localized default
            // tenant name. A positive id that is not in Tenants makes First throw.
            return tenantId > 0
                ? Tenants.First(t => t.Id == tenantId).Name
                : ResHelper<Controls.Resources.Res>.Get("Common.DefaultTenant");
        }
    }
}
