/*
 * Backs the antivirus admin dashboard with four panels: client status, connection state counts, a
 * top list of infected clients and a report chart over time. Range choices, series visibility,
 * tile states and tile positions are read from and written to the shared admin settings, so they
 * persist across instances. Nothing loads until a client tree selection arrives through the
 * messenger, which Attach subscribes to and Dettach unsubscribes from. Each selection is stored in
 * _currentTreeItem and then drives all four refreshes, each of which queries the admin service
 * asynchronously and fills its collection in the callback. Clicking a connection slice or an
 * infected client publishes events that switch modules and carry the choice along.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Module.Status.PresentationModels {
    using System;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Text;
    using System.Windows.Controls;
    using System.Windows.Input;
    using Controls.Helpers;
    using System.ComponentModel.Composition;
    using Dalnolio.AntiVirus.Business.Admin.Controls;
    using Database.Infrastructure;
    using Database.Infrastructure.Helper;
    using Database.Infrastructure.Netgroups;
    using ViewModels;
    using Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels;
    using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Client;
    using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Statistic;
    using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Events;
    using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Models;
    using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Modules;
    using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
    using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services.UIVisualizerService;
    using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
    using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
    using Dalnolio.AntiVirus.Business.Admin.Module.Status.ViewModels;
    using Dalnolio.AntiVirus.Business.Admin.Module.Status.Views;
    using TileViewItemState = Telerik.Windows.Controls.TileViewItemState;

    /// <summary>
    /// Exported through MEF as IDashboardViewModel with a NonShared policy, so each import gets its
    /// own instance, and each instance creates its own DashboardView.
    /// </summary>
    [Export(typeof (IDashboardViewModel))]
    [PartCreationPolicy(System.ComponentModel.Composition.CreationPolicy.NonShared)]
    public sealed class DashboardViewModel : ViewModel, IDashboardViewModel, IAttachable {
        #region Fields

        private readonly Guid _taskId = Guid.Empty;
        /// <summary>
        /// Holds the four connection state counts or nothing at all. It is cleared when a refresh
        /// starts and filled only from the service callback.
        /// </summary>
        private readonly ObservableCollectionEx<ClientStateItem> _connectionItems = new ObservableCollectionEx<ClientStateItem>();

        /// <summary>
        /// The range choices shown in both range pickers, taken from TimeRanges.Offered.
        /// </summary>
        private readonly ObservableCollectionEx<TimeRangeItem> _timeRangeItems =
            new ObservableCollectionEx<TimeRangeItem>(TimeRanges.Offered);
        /// <summary>
        /// Rows of the infected top list. Each row keeps NetgroupId so OnGoToClientReportView can
        /// find the client again.
        /// </summary>
        private readonly ObservableCollectionEx<InfectionItem> _infectedItems = new ObservableCollectionEx<InfectionItem>();
        private readonly IAdminServiceProvider _adminService;

        private readonly IMessenger _messenger;
        /// <summary>
        /// Persistent store behind most properties here. The date getters also write to it whenever
        /// a preset range moves the computed date.
        /// </summary>
        private readonly IAdminSettings _settings;
        private readonly IAdminServiceSettings _serviceSettings;
        /// <summary>
        /// One ReportSeries per report type returned by the service. Zero points for missing days
        /// are added to the first series only.
        /// </summary>
        private readonly ObservableCollectionEx<ReportSeries> _reports = new ObservableCollectionEx<ReportSeries>();

        #endregion Fields

        /// <summary>
        /// The ranges the dashboard offers, each once: those its date and label code handles, the
        /// presets counted in days back from today, then Individual and Absolute. A nested class, so
        /// the list is read without loading the view model's WPF types.
        /// </summary>
        internal static class TimeRanges
        {
            internal static readonly TimeRangeItem[] Offered =
            {
                TimeRangeItem.LastDay,
                TimeRangeItem.LastWeek,
                TimeRangeItem.LastTwoWeeks,
                TimeRangeItem.LastFourWeeks,
                TimeRangeItem.LastTwoMonths,
                TimeRangeItem.LastThreeMonths,
                TimeRangeItem.LastSixMonths,
                TimeRangeItem.Individual,
                TimeRangeItem.Absolute
            };
        }

        #region Constructors

        /// <summary>
        /// Stores the services, wires each command to its handler and creates the view with this
        /// instance as its DataContext. No data is loaded here; loading waits for the first
        /// ClientTreeSelectedEvent, because every handler reads _currentTreeItem.
        /// </summary>
        [ImportingConstructor]
        public DashboardViewModel(IMessenger messenger, IAdminServiceProvider adminService, IUIVisualizerService uiVisualizer,
            IAdminSettings settings, IAdminServiceSettings serviceSettings, IUISyncContext uiSync, IStatusViewModel statusViewModel)
        {
            _adminService = adminService;
            _messenger = messenger;
            _settings = settings;
            _serviceSettings = serviceSettings;

            StatusViewModel = statusViewModel;

            RefreshStatusCommand = new DelegateCommand(OnRefreshStatus);
            RefreshConnectionsCommand = new DelegateCommand(OnRefreshConnections);
            RefreshInfectedCommand = new DelegateCommand(OnRefreshInfected);
            RefreshReportsCommand = new DelegateCommand(OnRefreshReports);
            GoToClientReportViewCommand = new DelegateCommand(OnGoToClientReportView);

            View = new DashboardView
                   {
                       DataContext = this
                   };
        }

        #endregion Constructors

        #region Property

        public IStatusViewModel StatusViewModel { get; private set; }

        public Control View { get; private set; }

        public ICommand RefreshStatusCommand { get; private set; }
        public ICommand RefreshConnectionsCommand { get; private set; }

        #region Properties for Line/BarSerie Visibility

        /// <summary>
        /// A missing setting counts as visible. The setter compares against this effective value,
        /// so setting true while nothing is stored writes nothing and raises no change.
        /// </summary>
        public bool ErrorLineSeriesVisible
        {
            get { return _settings.ErrorLineSeriesVisible ?? true; }
            set
            {
                if (ErrorLineSeriesVisible != value)
                {
                    _settings.ErrorLineSeriesVisible = value;
                    NotifyPropertyChanged(() => ErrorLineSeriesVisible);
                }
            }
        }

        public bool RequestsLineSeriesVisible
        {
            get { return _settings.RequestsLineSeriesVisible ?? true; }
            set
            {
                if (RequestsLineSeriesVisible != value)
                {
                    _settings.RequestsLineSeriesVisible = value;
                    NotifyPropertyChanged(() => RequestsLineSeriesVisible);
                }
            }
        }

        /// <summary>
        /// Step between chart axis labels. Presets get a fixed step, and the other ranges get one
        /// label per started 30 days of the span.
        /// </summary>
        public int LabelInterval
        {
            get
            {
                switch (StatisticReportTimeRangeType)
                {
                    case TimeRangeItem.LastWeek:
                    case TimeRangeItem.LastTwoWeeks:
                    case TimeRangeItem.LastFourWeeks:
                    case TimeRangeItem.LastDay:
                        return 1;
                    case TimeRangeItem.LastTwoMonths:
                        return 2;
                    case TimeRangeItem.LastThreeMonths:
                        return 3;
                    case TimeRangeItem.LastSixMonths:
                        return 6;
                    default:
                        // Example: an Individual range of 75 days gives 75 / 30 + 1 = 3. A span of
                        // exactly 30 days gives 1, and so does a missing end date, because it
                        // becomes DateTime.MinValue and makes the span negative.
                        var days = (int)ReportDateTo.GetValueOrDefault().Subtract(ReportDateFrom.GetValueOrDefault()).TotalDays;
                        if(days <= 30)
                            return 1;
                        else
                            return days / 30 + 1 ; // at least 1
                }
            }
        }

        public bool InfectionsLineSeriesVisible
        {
            get { return _settings.InfectionsLineSeriesVisible ?? true; }
            set
            {
                if (InfectionsLineSeriesVisible != value)
                {
                    _settings.InfectionsLineSeriesVisible = value;
                    NotifyPropertyChanged(() => InfectionsLineSeriesVisible);
                }
            }
        }

        #endregion

        #region Property Connections

        /// <summary>
        /// Kept in the base class value store under its name. It is set true before the connection
        /// query and false in its callback.
        /// </summary>
        public bool IsBusyConnections
        {
            get { return GetValue<bool>("IsBusyConnections"); }
            set { SetValue("IsBusyConnections", value); }
        }

        public ObservableCollectionEx<ClientStateItem> ConnectionItems
        {
            get { return _connectionItems; }
        }

        #endregion Property Connections

        #region Properties for Report

        public ObservableCollectionEx<TimeRangeItem> TimeRangeItems
        {
            get { return _timeRangeItems; }
        }

        /// <summary>
        /// Falls back to LastTwoWeeks when nothing is stored. The setter compares the raw stored
        /// value, so choosing LastTwoWeeks while nothing is stored still saves it.
        /// </summary>
        public TimeRangeItem StatisticReportTimeRangeType
        {
            get { return _settings.StatisticReportTimeRangeType ?? TimeRangeItem.LastTwoWeeks; }
            set
            {
                if (_settings.StatisticReportTimeRangeType == value)
                    return;

                _settings.StatisticReportTimeRangeType = value;

                // Individual leaves both dates as the user set them. Absolute keeps the user's
                // start and moves the end to the end of today. Presets move the start to a fixed
                // point and clear the end.
                if (value != TimeRangeItem.Individual)
                {
                    if (value == TimeRangeItem.Absolute)
                    {
                        ReportDateTo = DateTime.Now;
                    }
                    else
                    {
                        ReportDateFrom = DateTimeHelper.GetTime(value);
                        // The cleared end does not stay null: for any range other than Individual,
                        // the ReportDateTo getter replaces it with the end of today on the next
                        // read.
                        ReportDateTo = null;                        
                    }
                }

                // The date properties raise their own notifications from their setters above. This
                // line only refreshes the enabled flags and the range itself.
                NotifyPropertyChanged(() => ReportDateFromEnabled, () => ReportDateToEnabled, () => StatisticReportTimeRangeType);
            }
        }

        /// <summary>
        /// Matches the getters below: the end date is recomputed for every range except Individual,
        /// so only Individual lets the user edit it.
        /// </summary>
        public bool ReportDateToEnabled
        {
            get { return StatisticReportTimeRangeType == TimeRangeItem.Individual; }
        }

        /// <summary>
        /// The start date is recomputed only for presets, so both Individual and Absolute let the
        /// user pick it.
        /// </summary>
        public bool ReportDateFromEnabled
        {
            get { return StatisticReportTimeRangeType == TimeRangeItem.Individual || StatisticReportTimeRangeType == TimeRangeItem.Absolute; }
        }

        #endregion

        #region Properties for Infected
        public bool InfectedDateToEnabled
        {
            get { return StatisticInfectedTimeRangeType == TimeRangeItem.Individual; }
        }

        public bool InfectedDateFromEnabled
        {
            get { return StatisticInfectedTimeRangeType == TimeRangeItem.Individual || StatisticInfectedTimeRangeType == TimeRangeItem.Absolute; }
        }

        /// <summary>
        /// Same rules as StatisticReportTimeRangeType, applied to the infected top list dates and
        /// stored under separate settings.
        /// </summary>
        public TimeRangeItem StatisticInfectedTimeRangeType
        {
            get { return _settings.StatisticInfectedTimeRangeType ?? TimeRangeItem.LastTwoWeeks; }
            set
            {
                if (_settings.StatisticInfectedTimeRangeType == value)
                    return;

                _settings.StatisticInfectedTimeRangeType = value;

                if (value != TimeRangeItem.Individual)
                {
                    if (value == TimeRangeItem.Absolute)
                    {
                        InfectedDateTo = DateTime.Now;
                    }
                    else
                    {
                        InfectedDateFrom = DateTimeHelper.GetTime(value);
                        InfectedDateTo = null;
                    }
                }

                NotifyPropertyChanged(() => InfectedDateFromEnabled, () => InfectedDateToEnabled, () => StatisticInfectedTimeRangeType);
            }
        }

        public ICommand RefreshInfectedCommand { get; private set; }
        public ICommand GoToClientReportViewCommand { get; private set; }

        public string InfectedTitle
        {
            // Shows the plain resource title until OnRefreshInfected replaces it with one that
            // carries the date range.
            get { return GetValue(() => InfectedTitle, ResHelper<Resources.Res>.Get("DashboardView.Top10InfectedTitle")); }
            set { SetValue(() => InfectedTitle, value); }
        }


        public bool IsBusyInfected
        {
            get { return GetValue<bool>("IsBusyInfected"); }
            set { SetValue("IsBusyInfected", value); }
        }

        public ObservableCollectionEx<InfectionItem> InfectedItems
        {
            get { return _infectedItems; }
        }

        #endregion

        #region Properties for TileViewItems states
        /// <summary>
        /// Stored as an int and cast back, with 0 as the default. This setter compares
        /// GetValueOrDefault, so setting state 0 while nothing is stored writes nothing.
        /// </summary>
        public TileViewItemState StatusTileState
        {
            get { return (TileViewItemState)(_settings.StatusTileState ?? 0); }
            set
            {
                if (_settings.StatusTileState.GetValueOrDefault() != (int)value)
                {
                    _settings.StatusTileState = (int)value;
                    NotifyPropertyChanged(() => StatusTileState);
                }
            }
        }

        public TileViewItemState ConnectionsTileState
        {
            get { return (TileViewItemState)(_settings.ConnectionsTileState ?? 0); }
            set
            {
                // Here the nullable stored value is compared with an int. A null store differs
                // from 0, so a first set to state 0 is written, unlike in StatusTileState.
                if (_settings.ConnectionsTileState != (int)value)
                {
                    _settings.ConnectionsTileState = (int)value;
                    NotifyPropertyChanged(() => ConnectionsTileState);
                }
            }
        }

        public TileViewItemState InfectedTileState
        {
            get { return (TileViewItemState)(_settings.InfectedTileState ?? 0); }
            set
            {
                if (_settings.InfectedTileState != (int)value)
                {
                    _settings.InfectedTileState = (int)value;
                    NotifyPropertyChanged(() => InfectedTileState);
                }
            }
        }

        public TileViewItemState ReportStatusTileState
        {
            get { return (TileViewItemState)(_settings.ReportStatusTileState ?? 0); }
            set
            {
                if (_settings.ReportStatusTileState != (int)value)
                {
                    _settings.ReportStatusTileState = (int)value;
                    NotifyPropertyChanged(() => ReportStatusTileState);
                }
            }
        }
        #endregion

        #endregion Property

        #region Properties

        /// <summary>
        /// For presets the start is recomputed on every read: the range's numeric value is taken as
        /// a number of days back from now, truncated to midnight. Example: a range valued 7, read
        /// at 15:30 on the 20th, gives the 13th at 00:00.
        /// </summary>
        public DateTime? InfectedDateFrom
        {
            get
            {
                if (StatisticInfectedTimeRangeType != TimeRangeItem.Individual && StatisticInfectedTimeRangeType != TimeRangeItem.Absolute)
                {
                    var dt = DateTime.Now.Subtract(TimeSpan.FromDays((int)StatisticInfectedTimeRangeType));
                    dt = new DateTime(dt.Year, dt.Month, dt.Day, 0, 0, 0, 0);

                    // Writes and notifies only when the computed day differs from the stored one,
                    // for example after midnight has passed, so repeated reads within a day leave
                    // the settings untouched.
                    if (dt != _settings.StatisticInfectedDateFrom)
                    {
                        _settings.StatisticInfectedDateFrom = dt;
                        NotifyPropertyChanged(() => InfectedDateFrom);
                    }
                }
                
                return _settings.StatisticInfectedDateFrom;
            }
            set
            {
                // Drops the time of day, so a start always begins at midnight.
                if (value.HasValue)
                {
                    _settings.StatisticInfectedDateFrom = new DateTime(value.Value.Year, value.Value.Month, value.Value.Day);
                }
                else
                {
                    _settings.StatisticInfectedDateFrom = null;
                }
                NotifyPropertyChanged(() => InfectedDateFrom);
            }
        }

        /// <summary>
        /// For every range except Individual, including Absolute, the end is forced to 23:59:59.999
        /// of today on each read.
        /// </summary>
        public DateTime? InfectedDateTo
        {
            get
            {
                if (StatisticInfectedTimeRangeType != TimeRangeItem.Individual)
                {
                    var dt = DateTime.Now;
                    dt = new DateTime(dt.Year, dt.Month, dt.Day, 23, 59, 59, 999);

                    if (dt != _settings.StatisticInfectedDateTo)
                    {
                        _settings.StatisticInfectedDateTo = dt;
                        NotifyPropertyChanged(() => InfectedDateTo);
                    }
                }

                return _settings.StatisticInfectedDateTo;
            }
            set
            {
                if (value.HasValue)
                {
                    // Pads any chosen end to the last millisecond of its day, so the whole end day
                    // is included.
                    _settings.StatisticInfectedDateTo = new DateTime(value.Value.Year, value.Value.Month, value.Value.Day, 23, 59, 59, 999);
                }
                else
                {
                    _settings.StatisticInfectedDateTo = null;
                }
                NotifyPropertyChanged(() => InfectedDateTo);
            }
        }
        public ICommand RefreshReportsCommand { get; private set; }

        public bool IsBusyReports
        {
            get { return GetValue<bool>("IsBusyReports"); }
            set { SetValue("IsBusyReports", value); }
        }

        public bool ShowRequests
        {
            get { return GetValue<bool>("ShowRequests"); }
            set { SetValue("ShowRequests", value); }
        }

        /// <summary>
        /// Uses the same calculation as InfectedDateFrom, but when the stored value changes here no
        /// notification is raised. OnRefreshReports raises it explicitly before it reads the dates.
        /// </summary>
        public DateTime? ReportDateFrom
        {
            get
            {
                if (StatisticReportTimeRangeType != TimeRangeItem.Individual && StatisticReportTimeRangeType != TimeRangeItem.Absolute)
                {
                    var dt = DateTime.Now.Subtract(TimeSpan.FromDays((int)StatisticReportTimeRangeType));
                    dt = new DateTime(dt.Year, dt.Month, dt.Day, 0, 0, 0, 0);

                    if (dt != _settings.StatisticReportsDateFrom)
                    {
                        _settings.StatisticReportsDateFrom = dt;
                    }
                }
                
                return _settings.StatisticReportsDateFrom;
            }
            set
            {
                if (value.HasValue)
                {
                    _settings.StatisticReportsDateFrom = new DateTime(value.Value.Year, value.Value.Month, value.Value.Day);
                }
                else
                {
                    _settings.StatisticReportsDateFrom = null;
                }
                NotifyPropertyChanged(() => ReportDateFrom);
            }
        }

        /// <summary>
        /// Recomputed to the end of today for every range except Individual, without notification.
        /// The setter pads to 23:59:59.999 like InfectedDateTo.
        /// </summary>
        public DateTime? ReportDateTo
        {
            get
            {
                if (StatisticReportTimeRangeType != TimeRangeItem.Individual)
                {
                    var dt = DateTime.Now;
                    dt = new DateTime(dt.Year, dt.Month, dt.Day, 23, 59, 59, 999);

                    if (dt != _settings.StatisticReportDateTo)
                    {
                        _settings.StatisticReportDateTo = dt;
                    }
                }

                return _settings.StatisticReportDateTo;
            }
            set
            {
                if (value.HasValue)
                {
                    _settings.StatisticReportDateTo = new DateTime(value.Value.Year, value.Value.Month, value.Value.Day, 23, 59, 59, 999);
                }
                else
                {
                    _settings.StatisticReportDateTo = null;
                }
                NotifyPropertyChanged(() => ReportDateTo);
            }
        }

        public ObservableCollection<ReportSeries> Reports
        {
            get { return _reports; }
        }

        public string ReportStatusTitle
        {
            get { return GetValue(() => ReportStatusTitle, ResHelper<Resources.Res>.Get("DashboardView.ReportStatusTitle")); }
            set { SetValue(() => ReportStatusTitle, value); }
        }

        public string RequestsTitle
        {
            get { return GetValue(() => RequestsTitle, ResHelper<Resources.Res>.Get("DashboardView.ReportRequest")); }
            set { SetValue(() => RequestsTitle, value); }
        }

        #endregion

        /// <summary>
        /// Size of the infected top list, 10 unless set. It is passed as the last argument of the
        /// StatisticParam.
        /// </summary>
        public int Count
        {
            get { return GetValue<int>("Count", 10); }
            set { SetValue("Count", value); }
        }

        /// <summary>
        /// The saved position of each dashboard tile, 0 when nothing is stored. Its setter and
        /// those of the three below write only on a real change.
        /// </summary>
        public int StatusPos
        {
            get { return _settings.StatusPos ?? 0; }
            set
            {
                if (StatusPos != value)
                {
                    _settings.StatusPos = value;
                    NotifyPropertyChanged(() => StatusPos);
                }
            }
        }

        public int ConnectionsPos
        {
            get { return _settings.ConnectionsPos ?? 0; }
            set
            {
                if (ConnectionsPos != value)
                {
                    _settings.ConnectionsPos = value;
                    NotifyPropertyChanged(() => ConnectionsPos);
                }
            }
        }

        public int Top10Pos
        {
            get { return _settings.Top10Pos ?? 0; }
            set
            {
                if (Top10Pos != value)
                {
                    _settings.Top10Pos = value;
                    NotifyPropertyChanged(() => Top10Pos);
                }
            }
        }

        public int ReportsPos
        {
            get { return _settings.ReportsPos ?? 0; }
            set
            {
                if (ReportsPos != value)
                {
                    _settings.ReportsPos = value;
                    NotifyPropertyChanged(() => ReportsPos);
                }
            }
        }

        #region Public Methods

        /// <summary>
        /// Opens the clients overview filtered to the clicked state. It records Overview as the
        /// last Clients sub module, replaces the saved grid filters with one state filter, and only
        /// then publishes the module change.
        /// </summary>
        public void OnSelectionChanged(ClientStateItem item)
        {
            _settings.LastSubModule[ModuleType.Clients] = (int) ClientsModule.Overview;
            var gridViewSettings = GetClientGridViewSettings();
            UpdateSettingsFilter(item, gridViewSettings);
            
            var args = new ModuleChangedEvent(ModuleType.Clients)
                       {
                           SubModule = ClientsModule.Overview
                       };

            _messenger.Publish(args, false);
        }

        private GridViewSettings GetClientGridViewSettings()
        {
            GridViewSettings gridViewSettings;
            // Reuses the saved grid settings of the clients overview when present and clears their
            // filters, so only the state filter added next applies. The stored object is changed
            // in place. Without saved settings a fresh object is returned and stored in
            // GridSettings, which is created if missing.
            if (_settings.GridSettings != null && _settings.GridSettings.TryGetValue("Clients.OverviewViewAVK", out gridViewSettings))
            {
                if (gridViewSettings.FilterSettings == null)
                    gridViewSettings.FilterSettings = new System.Collections.Generic.List<FilterSetting>();
                    
                gridViewSettings.FilterSettings.Clear();
            }
            else
            {
                gridViewSettings = new GridViewSettings
                {
                    FilterSettings = new System.Collections.Generic.List<FilterSetting>()
                };
                if (_settings.GridSettings == null)
                    _settings.GridSettings = new System.Collections.Generic.Dictionary<string, GridViewSettings>();
                _settings.GridSettings["Clients.OverviewViewAVK"] = gridViewSettings;
            }

            return gridViewSettings;
        }

        /// <summary>
        /// Adds exactly one filter on the "SecurityState.State" column. Its allowed values are the
        /// state strings that SecurityStateViewModel returns for the clicked item type.
        /// </summary>
        private static void UpdateSettingsFilter(ClientStateItem item, GridViewSettings gridViewSettings)
        {
            switch (item.Type)
            {
                case ClientStateItemType.Online:
                {
                    gridViewSettings.FilterSettings.Add(new FilterSetting
                    {
                        ColumnUniqueName = "SecurityState.State",
                        SelectedDistinctValues = SecurityStateViewModel.GetStateStrings("Online").Cast<object>().ToList()
                    });
                } break;
                case ClientStateItemType.Offline:
                {
                    gridViewSettings.FilterSettings.Add(new FilterSetting
                    {
                        ColumnUniqueName = "SecurityState.State",
                        SelectedDistinctValues = SecurityStateViewModel.GetStateStrings("Offline").Cast<object>().ToList()
                    });
                } break;
                case ClientStateItemType.NotAuthorized:
                {
                    // Not authorized matches any of the reasons: every UnauthorizedReason value is
                    // turned into its display string and all of them are allowed.
                    gridViewSettings.FilterSettings.Add(new FilterSetting
                    {
                        ColumnUniqueName = "SecurityState.State",
                        SelectedDistinctValues =
                            (from Server.Infrastructure.Models.TabDeviceidentity.UnauthorizedReason enumItem in
                                 Enum.GetValues(typeof(Server.Infrastructure.Models.TabDeviceidentity.UnauthorizedReason))
                             select SecurityStateViewModel.GetUnauthorizedString(enumItem)).Cast<object>().ToList()
                    });
                } break;
                case ClientStateItemType.SyncProblems:
                {
                    gridViewSettings.FilterSettings.Add(new FilterSetting
                    {
                        ColumnUniqueName = "SecurityState.State",
                        SelectedDistinctValues = SecurityStateViewModel.GetStateStrings("SyncProblems").Cast<object>().ToList()
                    });
                } break;
                // Any other item type throws. By this point GetClientGridViewSettings has already
                // cleared the saved filters, and the last sub module has already been set.
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Called when the dashboard becomes active. It publishes the items and menu events, then
        /// starts listening for tree selections, which is what triggers the first data load.
        /// </summary>
        public void Attach()
        {
            _messenger.Publish(new ItemsEvent(-1, -1), false);
            _messenger.Publish(new CustomMenuChangeEvent(CustomMenuType.Module), false);
            // subscribe all event when component is in active
            _messenger.Subscribe<ClientTreeSelectedEvent>(OnClientTreeSelected);
        }

        /// <summary>
        /// Stops listening for tree selections and asks the admin service to cancel the task id
        /// held by this instance.
        /// </summary>
        public void Dettach()
        {
            // unsubscribe all event when component is deactivated
            _messenger.Unsubscribe<ClientTreeSelectedEvent>(OnClientTreeSelected);
            _adminService.Cancel(_taskId);
        }
        #endregion

        #region Private Members

        /// <summary>
        /// Builds the requests chart title from the resource text, plus a parenthesised list of the
        /// features the selected servers support. Example: one server with Firewall and another
        /// with DeviceControl give "&lt;title&gt; (&lt;firewall label&gt;, &lt;policy manager
        /// label&gt;)"; servers with neither give the plain title.
        /// </summary>
        private string BuildRequestString()
        {
            var sb = new StringBuilder();
            sb.Append(ResHelper<Status.Resources.Res>.Get("DashboardView.ReportRequest"));

            var tmp = new System.Collections.Generic.List<string>();

            // It is enough for one server in the selection to have the capability.
            if (_currentTreeItem.ServerNames.Any(s => _serviceSettings.HasCapabilities(s, Server.Infrastructure.Models.Capabilities.Firewall)))
            {
                tmp.Add(ResHelper<Controls.Resources.Res>.Get("Common.Firewall"));
            }
            // Any one of application, device or web content control adds the single policy manager
            // label.
            if (_currentTreeItem.ServerNames.Any(s => _serviceSettings.HasCapabilities(s, Server.Infrastructure.Models.Capabilities.ApplicationControl)
                || _serviceSettings.HasCapabilities(s, Server.Infrastructure.Models.Capabilities.DeviceControl)
                || _serviceSettings.HasCapabilities(s, Server.Infrastructure.Models.Capabilities.WebContentControl)))
            {
                tmp.Add(ResHelper<Status.Resources.Res>.Get("DashboardView.PolicyManager"));
            }

            if (tmp.Count > 0)
            {
                sb.Append(" (");
                sb.Append(tmp.Join(", ", false));
                sb.Append(')');
            }
            return sb.ToString();
        }

        /// <summary>
        /// Handles each client tree selection. A null event is ignored, leaving the previous
        /// selection and data in place.
        /// </summary>
        public void OnClientTreeSelected(ClientTreeSelectedEvent e)
        {
            if (e == null)
                return;

            // Stores a clone of the selection, and every refresh command reads this stored copy.
            _currentTreeItem = e.Param.DeepClone();

            // The requests series is shown only if at least one selected server supports one of
            // the four features that BuildRequestString labels.
            ShowRequests = _currentTreeItem.ServerNames.Any(s => _serviceSettings.HasCapabilities(s, Server.Infrastructure.Models.Capabilities.Firewall)
                || _serviceSettings.HasCapabilities(s, Server.Infrastructure.Models.Capabilities.ApplicationControl)
                || _serviceSettings.HasCapabilities(s, Server.Infrastructure.Models.Capabilities.DeviceControl)
                || _serviceSettings.HasCapabilities(s, Server.Infrastructure.Models.Capabilities.WebContentControl)
                );
            RequestsTitle = BuildRequestString();

            RefreshView();
        }

        /// <summary>
        /// Passes only the agent items of the selection to the status panel.
        /// </summary>
        public void OnRefreshStatus(object obj)
        {
            StatusViewModel.Refresh(_currentTreeItem.SelectedClientTreeItems.Where(item => item.Type.IsAgent()).ToList());
        }

        /// <summary>
        /// Clears the counts and marks the panel busy, then queries state counts for the selected
        /// agents. The callback clears the busy flag whatever the result.
        /// </summary>
        public void OnRefreshConnections(object obj)
        {
            _connectionItems.Clear();
            IsBusyConnections = true;
            
            _adminService.InvokeAsync<IDsParam, ClientStateStatistics>(a => a.BeginGetClientStateStatistics, a => a.EndGetClientStateStatistics, _currentTreeItem.SelectedClientTreeItems.Where(item => item.Type.IsAgent()).ToIDsParam(),
                    r =>
                    {
                        IsBusyConnections = false;
                        if (r != null)
                        {
                            // Builds the four slices in a fixed order: offline, online, not
                            // authorized, sync problems.
                            var data = new[]
                                       {
                                           new ClientStateItem {Count = r.Offline, Type = ClientStateItemType.Offline},
                                           new ClientStateItem {Count = r.Online, Type = ClientStateItemType.Online},
                                           new ClientStateItem {Count = r.NotAuthorized, Type = ClientStateItemType.NotAuthorized},
                                           new ClientStateItem {Count = r.SyncProblems, Type = ClientStateItemType.SyncProblems}
                                       };

                            // If every count is zero, or the result is null, the collection stays
                            // empty, so the chart shows no slices rather than four zero slices.
                            if (data.Any(t => t.Count > 0))
                            {
                                _connectionItems.ReplaceRange(data);
                            }
                        }
                    });
        }

        /// <summary>
        /// Reloads the infected top list for the chosen range and the selected agents.
        /// </summary>
        public void OnRefreshInfected(object obj)
        {
            // Swaps reversed dates, and the setters normalise the times. Example: a start on the
            // 20th and an end on the 10th become 10th 00:00 to 20th 23:59:59.999.
            if (InfectedDateFrom.HasValue && InfectedDateTo.HasValue && InfectedDateFrom.Value > InfectedDateTo.Value)
            {
                var temp = InfectedDateFrom;
                InfectedDateFrom = InfectedDateTo;
                InfectedDateTo = temp;
            }

            // A missing date is shown as DateTime.MinValue in the current culture's short date
            // format.
            InfectedTitle = ResHelper<Resources.Res>.Get("DashboardView.Top10InfectedTitle") + " (" + InfectedDateFrom.GetValueOrDefault().ToShortDateString() + "-"
                + InfectedDateTo.GetValueOrDefault().ToShortDateString() + ")";

            _infectedItems.Clear();
            // Returns before the busy flag is set. The check counts all selected items, while the
            // query below sends only the agents.
            if (!_currentTreeItem.SelectedClientTreeItems.Any())
                return;

            IsBusyInfected = true;
            // Asks for the top Count clients in the range. A null or empty result leaves the list
            // empty once the busy flag is cleared.
            _adminService.InvokeAsync<StatisticParam, System.Collections.Generic.List<InfectionInfo>>(a => a.BeginGetToplistInfectedClients, a => a.EndGetToplistInfectedClients,
                new StatisticParam(_currentTreeItem.SelectedClientTreeItems.Where(item => item.Type.IsAgent()).ToList().ToIDsParam(), InfectedDateFrom, InfectedDateTo, Count), r =>
                    {
                        IsBusyInfected = false;
                        if (r != null && r.Count > 0)
                        {
                            _infectedItems.ReplaceRange(
                                r.Select(item => new InfectionItem
                                    {
                                        Count = item.Count,
                                        Description = item.Name,
                                        NetgroupId = item.NetgroupId,
                                    }));
                        }
                    });
        }
        

        /// <summary>
        /// Reloads the report chart for the chosen range and the selected agents.
        /// </summary>
        public void OnRefreshReports(object obj)
        {
            // Raising these first makes the bindings re-read the date getters. For preset ranges
            // that re-read recomputes and stores the dates, and it also updates LabelInterval
            // before the query uses the same dates.
            NotifyPropertyChanged(() => ReportDateFrom, () => ReportDateTo, () => LabelInterval);

            if (ReportDateFrom.HasValue && ReportDateTo.HasValue && ReportDateFrom.Value > ReportDateTo.Value)
            {
                var temp = ReportDateFrom;
                ReportDateFrom = ReportDateTo;
                ReportDateTo = temp;
            }

            ReportStatusTitle = ResHelper<Resources.Res>.Get("DashboardView.ReportStatusTitle") + " (" + ReportDateFrom.GetValueOrDefault().ToShortDateString() + "-"
                         + ReportDateTo.GetValueOrDefault().ToShortDateString() + ")";

            _reports.Clear();
            IsBusyReports = true;

            _adminService.InvokeAsync<GetReportStatisticParam, System.Collections.Generic.List<ReportStatisticItem>>(a=> a.BeginGetReportStatistic, a => a.EndGetReportStatistic, new GetReportStatisticParam
                                      {
                                          NetgroupIDs = _currentTreeItem.SelectedClientTreeItems.Where(item => item.Type.IsAgent()).ToList().ToIDsParam(),
                                          DateFrom = ReportDateFrom,
                                          DateTo = ReportDateTo
                                      }, r =>
                                      {
                                          IsBusyReports = false;
                                          if (r == null)
                                              return;

                                          // Groups the returned points by report type. Each group
                                          // becomes one series of date and count points, kept in
                                          // the order the service returned them.
                                          _reports.AddRange(r.GroupBy(item => item.Type)
                                                            .Select(item => new ReportSeries
                                                                          {
                                                                              Type = item.Key,
                                                                              Data =
                                                                                  new ObservableCollection<DateChartItem>(
                                                                                      item.Select(rep => new DateChartItem
                                                                                                         {
                                                                                                             Date = rep.Date,
                                                                                                             Count = rep.Value
                                                                                                         }))
                                                                          }));

                                      // Fills gaps so every day of the range has a point. Days are
                                      // matched by calendar date only. Example: a range from the
                                      // 1st to the 5th with data on the 1st, 2nd and 5th adds zero
                                      // points for the 3rd and 4th.
                                      if (_reports.Any())
                                      {
                                          //check if every day is present else add with value 0
                                          var differentDays = new System.Collections.Generic.HashSet<DateTime>(_reports.SelectMany(item => item.Data).Select(item => item.Date),
                                              new GenericComparer<DateTime>((a, b) => a.Date == b.Date));

                                          var i = ReportDateFrom.GetValueOrDefault().Date;
                                          // Both ends are inclusive and compared by date alone, so
                                          // the padded 23:59:59.999 end still covers its own day.
                                          for (; i <= ReportDateTo.GetValueOrDefault().Date; i = i.AddDays(1))
                                          {
                                              if (!differentDays.Contains(i))
                                              {
                                                  // Missing days go only into the first series and are
                                                  // appended after its existing points, not inserted
                                                  // in date order.
                                                  _reports.First().Data.Add(new DateChartItem
                                                                          {
                                                                              Date = i,
                                                                              Count = 0
                                                                          });
                                              }
                                          }
                                      }
                                  });
        }

        /// <summary>
        /// Expects the clicked client's name as the command parameter. It returns without action
        /// when the list is empty or the name is null or empty.
        /// </summary>
        public void OnGoToClientReportView(object obj)
        {
            var clientName = obj as string;

            if(!InfectedItems.Any() || string.IsNullOrEmpty(clientName))
                return;

            // Switches to the reports module and requests the clients tree before selecting the
            // client there.
            _messenger.Publish(new ModuleChangedEvent(ModuleType.Reports), false);
            _messenger.Publish(new RequestTreeSelectEvent(NotificationBarRequestType.Clients), false);

            // First throws InvalidOperationException if no row has this exact description. When
            // names repeat, the first matching row wins.
            var selectedClient = InfectedItems.First(n => n.Description.Equals(clientName));

            // The server name is taken from the first selected tree item with the same id as the
            // row. First throws if the current selection has no such item.
            _messenger.Publish(new SelectClientTreeItemEvent(new IDParam{ ID = selectedClient.NetgroupId, ServerName = _currentTreeItem.SelectedClientTreeItems.First(n => n.ID == selectedClient.NetgroupId).ServerName }), false);
        }
        #endregion


        #region Members from Datacontext

        /// <summary>
        /// Null until the first non-null tree selection event. Every refresh handler reads it.
        /// </summary>
        private ClientTreeSelectEventParam _currentTreeItem;


        /// <summary>
        /// Runs all four refreshes in order. Only the status refresh is not shown as asynchronous
        /// here; the other three each start their own service call.
        /// </summary>
        private void RefreshView()
        {
            OnRefreshStatus(null);
            OnRefreshConnections(null);
            OnRefreshInfected(null);
            OnRefreshReports(null);
        }
        #endregion
    }
}
