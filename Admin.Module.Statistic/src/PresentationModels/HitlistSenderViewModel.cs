/*
 * Shows how many virus detections each scanner component reported for the clients selected in a
 * tree, as a table or a pie chart. Attach subscribes to tree selection events. Each selection is
 * deep-cloned and then triggers OnRefresh, which recomputes the time window, clears the rows and
 * sends an asynchronous request with the selected agent IDs and the date range. The callback turns
 * each sender entry into a labelled GridRow through AddSender. Time range type, dates and display
 * mode are read from and written to the injected settings object rather than kept in fields.
 * Dettach unsubscribes and cancels the request identified by _taskId.
 */
using Dalnolio.AntiVirus.Business.Admin.Module.Statistic.Converters;
using Dalnolio.AntiVirus.Business.Admin.Module.Statistic.Views;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows.Controls;

using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Events;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Extensions;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Client;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Statistic.PresentationModels
{
    /// <summary>
    /// NonShared gives every import its own instance, so each one has its own view, subscription
    /// and pending task id.
    /// </summary>
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [Export(typeof(IHitlistSenderViewModel))]
    public class HitlistSenderViewModel : ViewModel, IHitlistSenderViewModel, IAttachable
    {
        /// <summary>
        /// Created once in the constructor with this instance as DataContext; the view is never
        /// replaced.
        /// </summary>
        public Control View { get; private set; }

        private readonly Infrastructure.Services.UIVisualizerService.IUIVisualizerService _uiVisualizer;
        private readonly Infrastructure.Services.IAdminServiceProvider _adminService;
        private readonly IMessenger _messenger;
        private readonly Infrastructure.Services.IAdminSettings _settings;
        /// <summary>
        /// Values stored in settings; the setter drops the time of day, so 15:45 on some day is
        /// stored as 00:00 of that day. TimeRangeText is raised too because it is derived from this
        /// value.
        /// </summary>
        public DateTime? DateFrom
        {
            get
            {
                return _settings.StatisticsDateFrom;
            }
            set
            {
                if (value != null)
                {
                    _settings.StatisticsDateFrom = new DateTime(value.Value.Year, value.Value.Month, value.Value.Day);
                }
                else
                {
                    _settings.StatisticsDateFrom = null;
                }
                NotifyPropertyChanged("TimeRangeText", "DateFrom");
            }
        }

        /// <summary>
        /// The setter moves any date to 23:59:59.999 of the same day, so a range ending on that day
        /// covers the whole day. Null means the range is open at the end.
        /// </summary>
        public DateTime? DateTo
        {
            get
            {
                return _settings.StatisticsDateTo;
            }
            set
            {
                if (value != null)
                {
                    _settings.StatisticsDateTo = new DateTime(value.Value.Year, value.Value.Month, value.Value.Day, 23, 59, 59, 999);
                }
                else
                {
                    _settings.StatisticsDateTo = null;
                }
                NotifyPropertyChanged("TimeRangeText", "DateTo");
            }
        }

        /// <summary>
        /// A null DateFrom falls back to DateTime.MinValue's date, and a null DateTo shows today's
        /// date, since the open end is treated as now.
        /// </summary>
        public String TimeRangeText { get { return DateFrom.GetValueOrDefault().ToShortDateString() + " - " + DateTo.GetValueOrDefault(DateTime.Now).ToShortDateString(); } }

        /// <summary>
        /// Defaults to TimeLast7Days when settings hold nothing. The setter acts only on a change:
        /// Range leaves both dates as they are, NoTime sets DateTo to now (stored as the end of
        /// today), and every other preset takes its start from DateTimeHelper.GetTime and clears
        /// DateTo.
        /// </summary>
        public Infrastructure.Services.TimeRangeItem TimeRangeType
        {
            get { return _settings.StatisticsTimeRangeType.GetValueOrDefault(Infrastructure.Services.TimeRangeItem.TimeLast7Days); }
            set
            {
                if (TimeRangeType != value)
                {
                    _settings.StatisticsTimeRangeType = value;
                    NotifyPropertyChanged("TimeRangeType");

                    switch (value)
                    {
                        case Infrastructure.Services.TimeRangeItem.Range:
                            break;
                        case Infrastructure.Services.TimeRangeItem.NoTime:
                            DateTo = DateTime.Now;
                            break;
                        default:
                            DateFrom = Controls.Helpers.DateTimeHelper.GetTime(value);
                            DateTo = null;
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Repeats the setter's switch for the stored type on every refresh, so a preset's start
        /// date is taken again from the helper at that moment rather than kept from when the preset
        /// was chosen.
        /// </summary>
        private void SetTimes()
        {
            switch (TimeRangeType)
            {
                case Infrastructure.Services.TimeRangeItem.Range:
                    break;
                case Infrastructure.Services.TimeRangeItem.NoTime:
                    DateTo = DateTime.Now;
                    break;
                default:
                    DateFrom = Controls.Helpers.DateTimeHelper.GetTime(TimeRangeType);
                    DateTo = null;
                    break;
            }
        }

        /// <summary>
        /// Only these two modes are offered in the selector; a new array is built on every read.
        /// </summary>
        public System.Collections.Generic.IEnumerable<DisplayMode> VisCmbxItems
        {
            get
            {
                return new DisplayMode[]
                {
                    DisplayMode.Table, DisplayMode.PieChart
                };
            }
        }

        public DisplayMode ChartVisibility
        {
            get
            {
                // The stored value is an int that is cast to DisplayMode. When nothing is stored,
                // PieChart is used.
                return (DisplayMode)_settings.StatisticsHitlistSenderViewMode.GetValueOrDefault((int)DisplayMode.PieChart);
            }
            // Stores the mode as an int so it matches the getter's cast, and raises the change
            // only when the value differs.
            set
            {
                if (ChartVisibility != value)
                {
                    _settings.StatisticsHitlistSenderViewMode = (int)value;
                    NotifyPropertyChanged("ChartVisibility");
                }
            }
        }

        /// <summary>
        /// Exchange mode
        /// </summary>
        private bool _isExchangeMode;

        /// <summary>
        /// Exchange mode
        /// </summary>
        public bool IsExchangeMode
        {
            get { return _isExchangeMode; }
            set
            {
                if (value != _isExchangeMode)
                {
                    _isExchangeMode = value;
                    NotifyPropertyChanged("IsExchangeMode");
                }
            }
        }

        /// <summary>
        /// Exposes the single readonly collection; OnRefresh clears and refills it but never
        /// replaces it, so a bound view keeps working.
        /// </summary>
        public ObservableCollection<GridRow> ChartData
        {
            get
            {
                return _chartData;
            }
        }
        public System.Windows.Input.ICommand SelectTimeRangeCommand { get; private set; }


        /// <summary>
        /// Only stores dependencies and builds the command and view; no events arrive until Attach
        /// is called.
        /// </summary>
        [ImportingConstructor]
        public HitlistSenderViewModel(Infrastructure.Services.UIVisualizerService.IUIVisualizerService uiVisualizer,
            Infrastructure.Services.IAdminServiceProvider adminService,
            IMessenger messenger,
            Infrastructure.Services.IAdminSettings settings)
        {
            _uiVisualizer = uiVisualizer;
            _adminService = adminService;
            _messenger = messenger;
            _settings = settings;

            SelectTimeRangeCommand = new DelegateCommand(OnSelectTimeRange);

            View = new HitlistSenderView { DataContext = this };
        }

        /// <summary>
        /// Opens the time range dialog modally. Init copies the current dates and type into the
        /// dialog, and Click copies them back when the user commits.
        /// </summary>
        private void OnSelectTimeRange(object obj)
        {
            _uiVisualizer.ShowDialogModel<ISelectTimeRangeDialogViewModel>(this, new Infrastructure.Services.UIVisualizerService.DialogOptions
            {
                Title = Controls.Helpers.ResHelper<Controls.Resources.Res>.Get("Common.SelectTimeRange"),
                Buttons = new[] { Infrastructure.Services.UIVisualizerService.DialogButton.Ok, Infrastructure.Services.UIVisualizerService.DialogButton.Cancel },
                Init = (o) =>
                {
                    // Init needs the concrete dialog class; any other object makes it throw.
                    var dlg = o as SelectTimeRangeDialogViewModel;
                    if (dlg == null)
                        throw new ArgumentNullException("o");

                    // A null date is not copied, so the dialog keeps its own value for it.
                    if (DateFrom.HasValue)
                    {
                        dlg.DateFrom = DateFrom.Value;
                    }

                    if (DateTo.HasValue)
                    {
                        dlg.DateTo = DateTo.Value;
                    }

                    dlg.TimeRangeType = TimeRangeType;
                },
                Click = (o, b) =>
                {
                    // Non-commit buttons such as Cancel return true without touching any values.
                    if (!b.IsCommit())
                    { return true; }

                    var dlg = o as SelectTimeRangeDialogViewModel;
                    // Returns false when the object is not the expected dialog class, instead of
                    // applying values.
                    if (dlg == null)
                    { return false; }

                    // The type is set first because its setter may overwrite the dates for
                    // presets. The dialog's dates are then applied over them. OnRefresh runs
                    // SetTimes again, so presets end up with the helper's start and an open end.
                    TimeRangeType = dlg.TimeRangeType;
                    DateFrom = dlg.DateFrom;
                    DateTo = dlg.DateTo;

                    OnRefresh();
                    return true;
                }
            });
        }

        public void Attach()
        {
            _messenger.Subscribe<ClientTreeSelectedEvent>(OnClientTreeSelected);
        }
        /// <summary>
        /// Besides unsubscribing, it asks the admin service to cancel whatever request _taskId
        /// currently refers to.
        /// </summary>
        public void Dettach()
        {
            _messenger.Unsubscribe<ClientTreeSelectedEvent>(OnClientTreeSelected);
            _adminService.Cancel(_taskId);
        }

        /// <summary>
        /// Starts as Guid.Empty and is passed by ref to InvokeAsync, which may assign a new id;
        /// Dettach cancels the id stored here.
        /// </summary>
        private Guid _taskId = Guid.Empty;

        /// <summary>
        /// Deep copy of the last selection, reused when a refresh comes from the time range dialog
        /// rather than from a new tree event.
        /// </summary>
        private ClientTreeSelectEventParam _currentTreeItem;
        /// <summary>
        /// A null event is ignored. Exchange mode depends only on the current node's type, while
        /// the query uses every selected item.
        /// </summary>
        public void OnClientTreeSelected(ClientTreeSelectedEvent e)
        {
            if (e == null)
            {
                return;
            }

            _currentTreeItem = e.Param.DeepClone();

            IsExchangeMode = Admin.Database.Infrastructure.Netgroups.Extensions.IsExchangeNode(e.Param.Current.Type);

            OnRefresh();
        }

        private bool _isBusy;

        public bool IsBusy
        {
            get { return _isBusy; }
            set
            {
                if (value != _isBusy)
                {
                    _isBusy = value;
                    NotifyPropertyChanged("IsBusy");
                }
            }
        }

        /// <summary>
        /// The rows are cleared before the null check, so with no selection yet the chart stays
        /// empty and no request is sent.
        /// </summary>
        private void OnRefresh()
        {
            SetTimes();
            NotifyPropertyChanged("TimeRangeText");
            _chartData.Clear();

            if (_currentTreeItem == null)
                return;

            // IsBusy stays true until the callback runs; the callback resets it before checking
            // for a null result.
            IsBusy = true;

            // Only selected items whose type is an agent contribute IDs. The request carries the
            // current DateFrom and DateTo, after SetTimes has updated them.
            _adminService.InvokeAsync<Admin.Database.Infrastructure.Statistic.StatisticParam, System.Collections.Generic.Dictionary<Server.Infrastructure.Models.TabReport.Sender, int>>(_taskId, client => client.BeginGetToplistSenders, client => client.EndGetToplistSenders,
                new Admin.Database.Infrastructure.Statistic.StatisticParam(_currentTreeItem.SelectedClientTreeItems.Where(item => Admin.Database.Infrastructure.Netgroups.Extensions.IsAgent(item.Type)).ToIDsParam(), DateFrom, DateTo), ref _taskId, items =>
            {
                IsBusy = false;
                // A null result leaves the collection empty, as it was cleared before the request.
                if (items == null)
                {
                    return;
                }

                // The total adds up every returned count, including senders that get no row in the
                // switch below. The percentages therefore compare against all detections: counts 3
                // and 9, with the 9 from an unlisted sender, give one row at 25.00 %.
                int total = items.Sum(item => item.Value);
                // Cleared again inside the callback so the result replaces whatever the collection
                // holds when it arrives.
                _chartData.Clear();
                foreach (var d in items)
                {
                    switch (d.Key)
                    {
                        case Server.Infrastructure.Models.TabReport.Sender.RealtimeMail:
                            AddSender(d.Key, d.Value, total, Controls.Helpers.ResHelper<Resources.Res>.Get("HitlistVirusView.srcAntiVirusEmail"));
                            break;
                        case Server.Infrastructure.Models.TabReport.Sender.ScanOnAccessGuard:
                            AddSender(d.Key, d.Value, total, Controls.Helpers.ResHelper<Controls.Resources.Res>.Get("Common.Guard"));
                            break;
                        case Server.Infrastructure.Models.TabReport.Sender.ExploitProtection:
                            AddSender(d.Key, d.Value, total, Controls.Helpers.ResHelper<Controls.Resources.Res>.Get("Common.Sender_ExploitProtection"));
                            break;
                        case Server.Infrastructure.Models.TabReport.Sender.AntiRansomware:
                            AddSender(d.Key, d.Value, total, Controls.Helpers.ResHelper<Controls.Resources.Res>.Get("Common.Sender_AntiRansomware"));
                            break;
                        case Server.Infrastructure.Models.TabReport.Sender.ScanManuel:
                            AddSender(d.Key, d.Value, total, Controls.Helpers.ResHelper<Resources.Res>.Get("HitlistVirusView.srcScanner"));
                            break;
                        case Server.Infrastructure.Models.TabReport.Sender.ExchangeRealtimeBo:
                            AddSender(d.Key, d.Value, total, Controls.Helpers.ResHelper<Resources.Res>.Get("HitlistVirusView.srcBB"));
                            break;
                        case Server.Infrastructure.Models.TabReport.Sender.ExchangeRealtimeVse:
                            AddSender(d.Key, d.Value, total, Controls.Helpers.ResHelper<Resources.Res>.Get("HitlistVirusView.srcBeast"));
                            break;
                        case Server.Infrastructure.Models.TabReport.Sender.HIPSWeb:
                            AddSender(d.Key, d.Value, total, Controls.Helpers.ResHelper<Resources.Res>.Get("HitlistVirusView.srcWeb"));
                            break;
                        case Server.Infrastructure.Models.TabReport.Sender.HIPSFinancial:
                            AddSender(d.Key, d.Value, total, Controls.Helpers.ResHelper<Resources.Res>.Get("HitlistVirusView.srcBankGuard"));
                            break;
                        case Server.Infrastructure.Models.TabReport.Sender.HIPSMouseGuard:
                            AddSender(d.Key, d.Value, total, Controls.Helpers.ResHelper<Resources.Res>.Get("HitlistVirusView.srcKeyboardGuard"));
                            break;
                        case Server.Infrastructure.Models.TabReport.Sender.ProxyScanner:
                            AddSender(d.Key, d.Value, total, Controls.Helpers.ResHelper<Resources.Res>.Get("HitlistVirusView.srcProxy"));
                            break;
                        // Both senders get the same label, so each can produce its own row with
                        // identical text.
                        case Server.Infrastructure.Models.TabReport.Sender.ExchangeOnDemandScanner:
                        case Server.Infrastructure.Models.TabReport.Sender.ExchangeRealtimePop3:
                            AddSender(d.Key, d.Value, total, Controls.Helpers.ResHelper<Controls.Resources.Res>.Get("Common.Sender_ExchangeOnAccess"));
                            break;
                        case Server.Infrastructure.Models.TabReport.Sender.ExchangeRealtime:
                            AddSender(d.Key, d.Value, total, Controls.Helpers.ResHelper<Controls.Resources.Res>.Get("Common.Sender_ExchangeOnDemand"));
                            break;
                        case Server.Infrastructure.Models.TabReport.Sender.ExchangeBackgroundScanner:
                            AddSender(d.Key, d.Value, total, Controls.Helpers.ResHelper<Controls.Resources.Res>.Get("Common.Sender_ExchangeBackground"));
                            break;
                        case Server.Infrastructure.Models.TabReport.Sender.AntiSpamFilter:
                            AddSender(d.Key, d.Value, total, Controls.Helpers.ResHelper<Controls.Resources.Res>.Get("Common.Sender_ExchangeAntiSpam"));
                            break;
                        case Server.Infrastructure.Models.TabReport.Sender.ExchangeScannerError:
                            AddSender(d.Key, d.Value, total, Controls.Helpers.ResHelper<Controls.Resources.Res>.Get("Common.Sender_ExchangeError"));
                            break;
                        case Server.Infrastructure.Models.TabReport.Sender.ExchangeProActiveScanner:
                            AddSender(d.Key, d.Value, total, Controls.Helpers.ResHelper<Controls.Resources.Res>.Get("Common.Sender_ExchangeProActive"));
                            break;
                        case Server.Infrastructure.Models.TabReport.Sender.AmsiScanner:
                            AddSender(d.Key, d.Value, total, Controls.Helpers.ResHelper<Resources.Res>.Get("HitlistVirusView.srcAmsi"));
                            break;
                        case Server.Infrastructure.Models.TabReport.Sender.CodeIntegrityScanner:
                            AddSender(d.Key, d.Value, total, Controls.Helpers.ResHelper<Resources.Res>.Get("HitlistVirusView.srcDeepRay"));
                            break;
                        case Server.Infrastructure.Models.TabReport.Sender.OutlookScanner:
                            AddSender(d.Key, d.Value, total, Controls.Helpers.ResHelper<Resources.Res>.Get("HitlistVirusView.srcOutlook"));
                            break;
                    }
                }
            });
        }

        /// <summary>
        /// Adds a row only for a positive count; the shared total is stored in every row for the
        /// percentage in LegendLabel.
        /// </summary>
        private void AddSender(Server.Infrastructure.Models.TabReport.Sender sender, int value, int total, string description)
        {
            if (value > 0)
            {
                _chartData.Add(new GridRow
                {
                    Source = description,
                    Count = value,
                    TotalCount = total,
                    Sender = sender
                });
            }
        }

        /// <summary>
        /// Readonly, so ChartData always returns this same instance.
        /// </summary>
        private readonly ObservableCollectionEx<GridRow> _chartData = new ObservableCollectionEx<GridRow>();

        /// <summary>
        /// One table row or chart slice: a localized source label, its count, the total of all
        /// counts in that result, and the sender value it came from.
        /// </summary>
        public class GridRow
        {
            public string Source { get; set; }
            public Int32 Count { get; set; }
            /// <summary>
            /// Tooltip text: label, count, then the localized detection word from resources.
            /// </summary>
            public string ToolTip { get { return String.Format("{0}: {1} {2}", Source, Count, Controls.Helpers.ResHelper<Resources.Res>.Get("HitlistSenderView.VirusDetections")); } }
            public Int32 TotalCount { get; set; }
            /// <summary>
            /// P2 formats the share with two decimals using the current culture, e.g. Count 3 of
            /// TotalCount 12 gives 0.25, shown as "25.00 %" in many cultures.
            /// </summary>
            public string LegendLabel { get { return String.Format("{0}: {1} ({2:P2})", Source, Count, (double)Count / TotalCount); } }
            public Server.Infrastructure.Models.TabReport.Sender Sender { get; set; }
        }
    }
}
