using Dalnolio.AntiVirus.Business.Admin.Controls.Converters;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Controls.Resources;
using Dalnolio.AntiVirus.Business.Admin.Controls.TriggerActions;
using Dalnolio.AntiVirus.Business.Admin.Controls.Views;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Client;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Netgroups;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Report;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Serverlog;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Events;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Extensions;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services.UIVisualizerService;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Windows.Threading;
using System.Xml;

namespace Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels
{
    /// <summary>
    /// View model for <see cref="LogsView" />
    /// </summary>
    [Export(typeof(ILogsViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class LogsViewModel : PagingGridViewModel<ServerLogItemViewModel>, ILogsViewModel, IAttachable
    {
        private ClientTreeSelectEventParam _currentTreeSelectEventParam;
        private NotificationType _notificationType;

        private readonly ObservableCollectionEx<MenuItemModel> _contextMenu = new ObservableCollectionEx<MenuItemModel>();
        private bool? _hideReadReports;
        private DateTime? _dateFrom;
        private DateTime? _dateTo;
        private TimeRangeItem? _timeRangeType;
        private DispatcherTimer _timer = new DispatcherTimer();
        public ClientTreeSelectEventParam CurrentTreeItem
        {
            get { return _currentTreeSelectEventParam; }
            private set
            {
                _currentTreeSelectEventParam = value;
				NotifyPropertyChanged(nameof(CurrentTreeItem));
            }
        }

        public bool HideRead
        {
            get
            {
                // Until the user sets a value, the persisted setting is used.
                if (_hideReadReports == null) return _settings.ServerLogFilterHideRead;
                return _hideReadReports.Value;
            }
            set
            {
                if (_hideReadReports != value)
                {
                    _hideReadReports = value;
                    _settings.ServerLogFilterHideRead = value;
					NotifyPropertyChanged(nameof(HideRead));
                }
            }
        }

        /// <summary>
        /// True if any selected server is known and in write mode. A home server also needs a valid
        /// license.
        /// </summary>
        public bool IsWriteMode =>
            CurrentTreeItem != null && CurrentTreeItem.ServerNames.Any(item =>
                _serviceSettings.Server.ContainsKey(item) && _serviceSettings.Server[item].IsWriteMode
                && (!_serviceSettings.Server[item].IsHomeServer || _serviceSettings.Server[item].IsValidLicense));

        public void SetHideReadReport()
        {
            // Only the session value is changed here. The persisted setting stays as it was.
            _hideReadReports = true;
            NotifyPropertyChanged(nameof(HideRead));
        }

        public int ItemsCount
        {
            get { return GetValue(() => ItemsCount); }
            set { if (SetValue(() => ItemsCount, value)) NotifyPropertyChanged(() => PageCount); }
        }

        public override int PageSize
        {
            get
            {
                // Defaults to 1000 entries when no page size has been stored.
                return _settings.ServerLogsPageSize ?? 1000;
            }
            set
            {
                if (_settings.ServerLogsPageSize != value)
                {
                    _settings.ServerLogsPageSize = value;
                    NotifyPropertyChanged(() => PageSize);
                    // Returns to the first page, because the old index may exceed the new page
                    // count.
                    PageIndex = 1;
                    OnRefresh(null);
                }
            }
        }

        /// <summary>
        /// Gets or sets the start date.
        /// </summary>
        /// <value>The start date within the filter.</value>
        public DateTime? DateFrom
        {
            get
            {
                // For preset ranges, the start is recomputed on every read as local midnight,
                // (int)TimeRangeType days before today. For example, a value of 14 read at 10 Mar
                // 15:30 gives 24 Feb 00:00. The change notification fires only when that day
                // changes.
                if (TimeRangeType != TimeRangeItem.FreeDateRange && TimeRangeType != TimeRangeItem.NoTimeLimit)
                {
                    var from = DateTime.Now.Subtract(TimeSpan.FromDays((int)TimeRangeType));
                    from = new DateTime(from.Year, from.Month, from.Day, 0, 0, 0, 0);
                    if (_dateFrom != from)
                    {
                        _dateFrom = from;
                        NotifyPropertyChanged(() => TimeRangeText, () => DateFrom);
                    }
                }
                // When neither a preset nor a stored value applies, the start falls back to the
                // persisted setting and then to fourteen days ago.
                return _dateFrom ?? (_settings.LogsDateFrom ?? DateTime.Now.AddDays(-14));
            }
            set
            {
                // The field keeps only the date part, but the settings store the value exactly as
                // given.
                _dateFrom = value == null ? value : new DateTime(value.Value.Year, value.Value.Month, value.Value.Day);
                NotifyPropertyChanged(() => TimeRangeText, () => DateFrom);
                _settings.LogsDateFrom = value;
            }
        }
        private void SetTempDateFrom(DateTime? value)
        {
            // Changes only the displayed value and does not persist it to settings.
            _dateFrom = value == null ? value : new DateTime(value.Value.Year, value.Value.Month, value.Value.Day);
            NotifyPropertyChanged(() => TimeRangeText, () => DateFrom);
        }
        /// <summary>
        /// Gets or sets the end date.
        /// </summary>
        /// <value>The end date within the filter.</value>
        public DateTime? DateTo
        {
            get
            {
                // For every range except NoTimeLimit, the end is forced to 23:59:59.999 of the
                // current day whenever it is read.
                if (TimeRangeType != TimeRangeItem.NoTimeLimit)
                {
                    var to = DateTime.Now;
                    to = new DateTime(to.Year, to.Month, to.Day, 23, 59, 59, 999);

                    if (_dateTo != to)
                    {
                        _dateTo = to;
                        NotifyPropertyChanged(() => TimeRangeText, () => DateTo);
                    }
                }
                return _dateTo ?? (_settings.LogsDateTo ?? DateTime.Now);
            }
            set
            {
                // The end date covers the whole chosen day, up to 23:59:59.999.
                _dateTo = value == null
                    ? value
                    : new DateTime(value.Value.Year, value.Value.Month, value.Value.Day, 23, 59, 59, 999);
                NotifyPropertyChanged(() => TimeRangeText, () => DateTo);
                _settings.LogsDateTo = value;
            }
        }
        private void SetTempDateTo(DateTime? value)
        {
            // Changes only the displayed value and does not persist it to settings.
            _dateTo = value == null
                ? value
                : new DateTime(value.Value.Year, value.Value.Month, value.Value.Day, 23, 59, 59, 999);
            NotifyPropertyChanged(() => TimeRangeText, () => DateTo);
        }

        public string TimeRangeText
        {
            get { return $"{DateFrom.GetValueOrDefault().ToShortDateString()} - {DateTo.GetValueOrDefault().ToShortDateString()}"; }
        }

        public string MachineNameColumnName
        {
            get
            {
                // Non-server nodes show the machine-name header. Server nodes show a host-name
                // header for master admins and a server header otherwise.
                return CurrentTreeItem == null || !CurrentTreeItem.Current.Type.IsServer() ?
                    Dalnolio.AntiVirus.Business.Admin.Controls.Helpers.ResHelper<Res>.Get("Common.MachineName") :
                    _settings.IsMasterAdmin ? Dalnolio.AntiVirus.Business.Admin.Controls.Helpers.ResHelper<Res>.Get("Common.HostName")
                    : Dalnolio.AntiVirus.Business.Admin.Controls.Helpers.ResHelper<Res>.Get("Common.Server");
            }
        }

        public void SetTempTimeRange(TimeRangeItem value)
        {
            if (_timeRangeType != value)
            {
                _timeRangeType = value;
                NotifyPropertyChanged(() => TimeRangeType, () => TimeRangeText);
                // NoTimeLimit leaves both dates untouched. A preset sets the start from
                // DateTimeHelper and clears the end, which the getter then recomputes.
                // FreeDateRange keeps the start and sets the end to today.
                if (value != TimeRangeItem.NoTimeLimit)
                {
                    if (value != TimeRangeItem.FreeDateRange)
                    {
                        SetTempDateFrom(DateTimeHelper.GetTime(value));
                        SetTempDateTo(null);
                    }
                    else
                    {
                        SetTempDateTo(DateTime.Now);
                    }
                }
            }
        }

        public TimeRangeItem TimeRangeType
        {
            // Order of precedence is the session value, then the persisted setting, then TwoWeeks.
            get { return _timeRangeType ?? _settings.LogsTimeRangeType ?? TimeRangeItem.TwoWeeks; }
            set
            {
				SetTempTimeRange(value);
                _settings.LogsTimeRangeType = value;
            }
        }

        public ObservableCollection<ServerLogItemViewModel> Items
        {
            get { return _items; }
        }

        public IList<ServerLogItemViewModel> SelectedItems
        {
            get { return _selectedItems; }
        }

        public ICommand SelectionChangedCommand { get; private set; }
        public ICommand RefreshCommand { get; private set; }
        public ICommand DeleteCommand { get; private set; }
        public ICommand ExportCommand { get; private set; }
        public ICommand MarkAsReadCommand { get; private set; }
        public ICommand MarkAsUnreadCommand { get; private set; }
        public ICommand SelectTimeRangeCommand { get; private set; }

        #region ==== Context Menu =======================================================

        public ObservableCollectionEx<MenuItemModel> ContextMenu
        {
            get
            {
                // The same collection instance is cleared and refilled on each read, so a bound
                // menu always reflects the current commands.
                _contextMenu.Clear();
                _contextMenu.Add(new MenuItemModel("Id-Common.Refresh",
                    ResHelper<Res>.Get("Common.Refresh"), RefreshCommand));
                _contextMenu.Add(new MenuItemModel());
                _contextMenu.Add(new MenuItemModel("Id-Common.Delete",
                    ResHelper<Res>.Get("Common.Delete"), DeleteCommand));
                _contextMenu.Add(new MenuItemModel());
                _contextMenu.Add(new MenuItemModel("Id-Common.mnuItemMarkAsRead",
                    ResHelper<Res>.Get("Common.mnuItemMarkAsRead"), MarkAsReadCommand));
                _contextMenu.Add(new MenuItemModel("Id-Common.mnuItemMarkAsUnread",
                    ResHelper<Res>.Get("Common.mnuItemMarkAsUnread"), MarkAsUnreadCommand));
                _contextMenu.Add(new MenuItemModel());
                _contextMenu.Add(new MenuItemModel("Id-Common.Export",
                    ResHelper<Res>.Get("Common.Export"), ExportCommand));
                return _contextMenu;
            }
        }
        #endregion


        #region ==== Constructor ========================================================

        [ImportingConstructor]
        public LogsViewModel(IUIVisualizerService uiVisualizer, IAdminServiceSettings serviceSettings, IMessenger messenger,
            IAdminServiceProvider adminService, IAdminSettings settings, IUISyncContext uiSync)
            : base(adminService, uiSync, uiVisualizer, messenger, settings, serviceSettings, false)
        {
            RefreshCommand = new DelegateCommand(OnRefresh);
            // Delete and both mark commands require a non-empty selection in which every entry's
            // server has write mode.
            DeleteCommand = new DelegateCommand(OnDelete, o => _selectedItems.Any() &&
                    _selectedItems.All(l => _serviceSettings.HasWriteMode(l.ServerName)));
            SelectionChangedCommand = new DelegateCommand(OnSelectionChanged);
            ExportCommand = new DelegateCommand(OnExport);
            MarkAsReadCommand = new DelegateCommand(OnMarkAsRead, o => _selectedItems.Any() &&
                    _selectedItems.All(r => _serviceSettings.HasWriteMode(r.ServerName)));
            MarkAsUnreadCommand = new DelegateCommand(OnMarkAsUnread, o => _selectedItems.Any() &&
                    _selectedItems.All(r => _serviceSettings.HasWriteMode(r.ServerName)));
            SelectTimeRangeCommand = new DelegateCommand(OnSelectTimeRange);

            _timer.Tick += NotificationTimerElapsed;

            // The view is created here and bound to this instance, so each part instance owns its
            // own view.
            View = new LogsView { DataContext = this };
        }
        private void NotificationTimerElapsed(object sender, EventArgs e)
        {
            // The timer is stopped first so it fires once per burst, not every five seconds.
            _timer.Stop();
            if (_notificationType != NotificationType.None)
            {
                _messenger.Publish(new RefreshNotificationBarDataEvent(_notificationType));
                _notificationType = NotificationType.None;
            }
        }


        private void OnSelectTimeRange(object obj)
        {
            _uiVisualizer.ShowDialogModel<ISelectTimeRangeDialogViewModel>(this, new DialogOptions
            {
                Title = ResHelper<Res>.Get("Common.SelectTimeRange"),
                Buttons = new[] { DialogButton.Ok, DialogButton.Cancel },
                Init = o =>
                {
                    var vm = o as SelectTimeRangeDialogViewModel;
                    if (DateFrom.HasValue) vm.DateFrom = DateFrom.Value;
                    if (DateTo.HasValue) vm.DateTo = DateTo.Value;
                    vm.TimeRangeType = TimeRangeType;
                },
                Click = (o, b) =>
                {
                    if (b.IsCommit())
                    {
                        // TimeRangeType must be assigned before the dates, because its setter
                        // calls SetTempTimeRange, which overwrites the dates. If the dialog model
                        // cannot be cast, the range falls back to NoTimeLimit.
                        TimeRangeType = (o as SelectTimeRangeDialogViewModel)?.TimeRangeType ??
                            TimeRangeItem.NoTimeLimit;
                        DateFrom = (o as SelectTimeRangeDialogViewModel)?.DateFrom;
                        DateTo = (o as SelectTimeRangeDialogViewModel)?.DateTo;
                        OnRefresh(null);
                    }
                    return true;
                }
            });
        }

        public void OnNotificationBarRequestEvent(RequestModuleSelectEvent e)
        {
            if (e.RequestType == NotificationBarRequestType.LogsDisplayCriticalWarningLogs ||
                e.RequestType == NotificationBarRequestType.LogsDisplayErrorLogs)
            {
                // The pending request type is cleared after the filters are applied, so it is
                // handled only once.
                IsFilterOrGroupActive = true;
                (View as LogsView)?.ApplyFilters(_settings, e.RequestType);
                _settings.NotificationBarRequestType = null;
            }
        }

        #endregion


        #region ==== Actions ============================================================

        private void OnDelete(object obj)
        {
            // The command is also bound to key events. Any key other than Delete is ignored.
            if (obj is MapKeyboardEventArgs args)
                if (args.Key != System.Windows.Input.Key.Delete)
                    return;

            if (_selectedItems != null && _selectedItems.Count > 0)
                _uiVisualizer.ShowYesNo(ResHelper<Res>.Get("Common.ConfirmDelete"), CustomDialogIcons.Question, r =>
                {
                    if (r == CustomDialogResults.Yes)
                    {
                        IsBusy = true;
                        _adminService.InvokeAsync(c => c.BeginDeleteServerLogsByIDs,
                            c => c.EndDeleteServerLogsByIDs,
                            new IDsParam(_selectedItems.Where(l => _serviceSettings.Server[l.IDParam.ServerName].IsWriteMode)
                                .Select(l => l.IDParam)), () =>
                            {
                                // If pages exist after the current one, the page is reloaded so it
                                // refills. The reload's completion callback clears IsBusy.
                                // Otherwise the rows are only removed locally.
                                if (PageCount > PageIndex)
                                {
                                    OnRefresh(null);
                                    return;
                                }
                                _items.RemoveRange(_selectedItems);
                                IsBusy = false;
                            });
                    }
                });
        }

        private void OnSelectionChanged(object obj)
        {
            if (obj is MapSelectorEventArgs args)
                _selectedItems.ReplaceRange(args.SelectedItems.Cast<ServerLogItemViewModel>());

            // Selecting a single unread entry on a write-mode server marks it read immediately.
            if (_selectedItems.Count == 1)
            {
                var log = _selectedItems.First();
                if (!log.IsRead && _serviceSettings.HasWriteMode(log.ServerName))
                    MarkAsRead(new [] { log } , true);
            }

            DeleteCommand.RaiseCanExecuteChanged();
            ExportCommand.RaiseCanExecuteChanged();

            _messenger.Publish(new ItemsEvent(_selectedItems.Count, null));

        }

        private void ExportItems(List<ServerLogItem> items, List<ExportServerLogColumn> columns, Stream s)
        {
            // With no rows, nothing is written, so the saved file stays empty.
            if (items == null || items.Count < 1)
                return;

            // The output is UTF-8 with an XML declaration. One <row> is written per entry, with
            // child elements in the order the columns were added.
            using (XmlWriter writer = XmlWriter.Create(s, new XmlWriterSettings()
            {
                OmitXmlDeclaration = false,
                Encoding = System.Text.Encoding.UTF8
            }))
            {
                writer.WriteStartElement("serverlog");

                foreach (ServerLogItem report in items)
                {
                    writer.WriteStartElement("row");
                    foreach (ExportServerLogColumn column in columns)
                    {
                        switch (column)
                        {
                            case ExportServerLogColumn.MachineName:
                                writer.WriteElementString("MachineName", report.MachineName);
                                break;
                            case ExportServerLogColumn.Date:
                                // Date uses the current culture's default format, so exported
                                // dates vary by machine locale.
                                writer.WriteElementString("Date", report.Date.ToString());
                                break;
                            case ExportServerLogColumn.LogType:
                                writer.WriteElementString("LogType", ServerLogTypeToStringConverter.Convert(report.LogType));
                                break;
                            case ExportServerLogColumn.Message:
                                writer.WriteElementString("Message", report.Message);
                                break;
                        }
                    }

                    writer.WriteEndElement();
                }

                writer.WriteEndElement();
            }
        }

        private IEnumerable<Task> ExportTask()
        {
            List<ExportServerLogColumn> columns = null;
            List<int> ids = null;

            yield return _uiVisualizer.ShowDialogModel<IPrintLogsDialogViewModel>(this, new DialogOptions
            {
                Buttons = new[] { DialogButton.Save, DialogButton.Close },
                ButtonText = new [] { ResHelper<Res>.Get("LogsView.btnExportSelbutton"), null },
                Title = ResHelper<Res>.Get("LogsView.lblDlgTitelExport"),
                Init = o =>
                {
                    var vm = o as PrintLogsDialogViewModel;
                    vm.PrintOnlySelectionEnabled = _selectedItems.Any();
                },
                Click = (o, b) =>
                {
                    if (b == DialogButton.Save)
                    {
                        var vm = o as PrintLogsDialogViewModel;
                        columns = new List<ExportServerLogColumn>();
                        // Column order is fixed as Message, Date, MachineName, LogType, whatever
                        // order the user ticked them in.
                        if (vm.ShowContent) columns.Add(ExportServerLogColumn.Message);
                        if (vm.ShowDate) columns.Add(ExportServerLogColumn.Date);
                        if (vm.ShowMachineName) columns.Add(ExportServerLogColumn.MachineName);
                        if (vm.ShowType) columns.Add(ExportServerLogColumn.LogType);
                        // With no column selected, false is returned and nothing is exported.
                        if (!columns.Any()) return false;
                        // PrintAll takes only the entries loaded in the grid, not every entry
                        // matching the filter.
                        ids = vm.PrintArea == PrintLogsDialogViewModel.PrintAreaType.PrintAll ?
                            _items.Select(item => item.ID).ToList() : _selectedItems.Select(item => item.ID).ToList();

                        _uiVisualizer.ShowSaveFileDialog(this, new FileDialogOptions
                        {
                            Title = ResHelper<Res>.Get("LogsView.lblDlgTitelExport"),
                            FileName = ResHelper<Res>.Get("LogsView.strDefFileNamePathExport") + ".xml",
                            DefaultExt = ".xml",
                            Filter = $"{ResHelper<Res>.Get("LogsView.strFileType")}(.xml)|*.xml",
                        }, (stream, _, error) =>
                        {
                            if (!string.IsNullOrEmpty(error))
                            {
                                _uiVisualizer.ShowError(error);
                                return;
                            }

                            if (stream != null)
                            {
                                IsBusy = true;
                                _adminService.InvokeAsync<ExportServerLogParam, List<ServerLogItem>>(c => c.BeginExportServerLogItems,
                                    c => c.EndExportServerLogItems,
                                    new ExportServerLogParam(CurrentTreeItem.ServerNames.FirstOrDefault(), ids, columns), r =>
                                    {
                                        try
                                        {
                                            // The stream is disposed even if writing fails. The
                                            // exception message is then shown through the same
                                            // error path as a dialog error.
                                            using (stream)
                                            {
                                                ExportItems(r, columns, stream);
                                            }
                                        }
                                        catch(Exception ex)
                                        {
                                            error = ex.Message;
                                        }

                                        if (!string.IsNullOrEmpty(error))
                                        {
                                            _uiVisualizer.ShowError(error);
                                        }
                                        IsBusy = false;
                                    });
                            }
                        });

                        // The export dialog is closed once the save dialog has been requested. The
                        // export itself completes in the callback above.
                        vm.RaiseCloseRequest(true);
                        return true;
                    }
                    return true;
                }
            });
        }

        private void OnExport(object obj)
        {
            _adminService.InvokeAsync(ExportTask());
        }

        #endregion


        #region IAttachable

        public override void Attach()
        {
            base.Attach();

            // The handler is subscribed on attach and removed on detach, so notification-bar
            // requests are handled only while this view is attached.
            _messenger.Publish(new CustomMenuChangeEvent(CustomMenuType.Module));
            _messenger.Subscribe<RequestModuleSelectEvent>(OnNotificationBarRequestEvent);
        }

        public override void Dettach()
        {
            base.Dettach();
            _messenger.Unsubscribe<RequestModuleSelectEvent>(OnNotificationBarRequestEvent);
        }

        #endregion

        public override void OnClientTreeSelected(ClientTreeSelectedEvent e)
        {
            // A deep copy is kept so that later changes to the event's parameter do not affect the
            // current filter.
            CurrentTreeItem = e.Param.DeepClone();
            PageIndex = 1;
            // These properties depend on the selected node and must be re-read by the view.
            NotifyPropertyChanged(nameof(MachineNameColumnName), nameof(IsWriteMode));
            OnRefresh(null);
        }

        protected override void OnRefresh(object o)
        {
            // An in-flight load is cancelled before a new one starts, so results from an older
            // filter cannot be appended to the new list.
            if (_taskId != Guid.Empty)
            {
                _adminService.Cancel(_taskId);
                _taskId = Guid.Empty;
            }
            if (CurrentTreeItem != null && CurrentTreeItem.SelectedClientTreeItems.Any())
            {
                IsBusy = true;
                _adminService.InvokeAsync(LoadItemsTask(), ref _taskId, () =>
                {
                    IsBusy = false;
                    _taskId = Guid.Empty;
                });
            }
            else
            {
                // With no tree item selected, the grid is cleared and nothing is requested.
                _items.Clear();
                IsLoading = false;
            }
        }

        protected override IEnumerable<Task> LoadNewPageTask()
        {
            PagedDataResult<ServerLogItem> result = null;

            yield return _adminService.InvokeAsync<GetLogsParam, PagedDataResult<ServerLogItem>>(c => c.BeginGetLogs, c => c.EndGetLogs, new GetLogsParam
            {
                PageIndex = AutoLoadGrids ? ++_lastPageIndex : PageIndex,
                PageSize = AutoLoadGrids ? (int?)null : PageSize,
                NetgroupIDs = CurrentTreeItem.Current.Type == Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabNetgroup.NetgroupType.Netgroup ? CurrentTreeItem.SelectedClientNodes.ToIDsParam()
                    : CurrentTreeItem.SelectedClientTreeItems.ToIDsParam(),
                HideRead = HideRead,
                DateFrom = DateFrom,
                DateTo = DateTo
            }, r => result = r);

            // Items are added on the UI thread because the collection is bound to the grid.
            yield return _uiSync.Execute(() =>
            {
                if (result != null)
                {
                    if (!AutoLoadGrids || _lastPageIndex == 1)
                        PageCount = (int)Math.Max(1, Math.Ceiling((double)result.TotalCount / PageSize));
                    if (result.PayLoad != null && result.PayLoad.Any())
                        _items.AddRange(result.PayLoad.Select(item => new ServerLogItemViewModel(item, _settings)));
                }
            });
        }

        private void OnMarkAsRead(object obj)
        {
            // MarkAsRead's completion callback clears this busy flag.
            IsBusy = true;
            MarkAsRead(_selectedItems, true);
        }

        private void OnMarkAsUnread(object obj)
        {
            IsBusy = true;
            MarkAsRead(_selectedItems, false);
        }

        private void MarkAsRead(IEnumerable<ServerLogItemViewModel> reports, bool read)
        {
            _adminService.InvokeAsync(c => c.BeginSetLogsAsRead, c => c.EndSetLogsAsRead,
                new ItemPair<IDsParam, bool>(new IDsParam(reports.Select(l => l.IDParam)), read), () =>
                {
                    // Only entries on write-mode servers have their local read flag changed.
                    foreach (var serverLog in reports.Where(j => _serviceSettings.HasWriteMode(j.ServerName)))
                    {
                        serverLog.IsRead = read;
                    }
                    IsBusy = false;
                    _notificationType |= NotificationType.LogsUpdated;
                    // Setting Interval on a running DispatcherTimer restarts its countdown. A
                    // burst of mark-read calls therefore publishes a single refresh, five seconds
                    // after the last call.
                    _timer.Interval = new TimeSpan(0, 0, 5);
                    _timer.Start();
                });
        }
    }
}
