/*
 * Shows the most frequent virus names detected on the agents selected in the client tree, as a
 * table or a bar chart, for a chosen time range. After Attach subscribes to tree-selection
 * messages, each selection is deep-cloned and triggers OnRefresh. OnRefresh recomputes the dates
 * from the stored range type, clears the rows and asynchronously requests the top list through the
 * admin service. The dates, range type and display mode are kept in the injected admin settings
 * rather than in fields, so they outlive this instance. The time-range dialog writes back into
 * those settings and refreshes, and Dettach unsubscribes and cancels any pending request.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Globalization;
using System.Linq;
using System.Windows.Controls;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Controls.Resources;
using Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Client;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Netgroups;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Statistic;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Events;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Extensions;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services.UIVisualizerService;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Module.Statistic.Converters;
using Dalnolio.AntiVirus.Business.Admin.Module.Statistic.Views;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Statistic.PresentationModels
{
    /// <summary>
    /// With the NonShared policy, each import gets its own instance and therefore its own view.
    /// </summary>
    [Export(typeof(IHitlistVirusViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class HitlistVirusViewModel : ViewModel, IHitlistVirusViewModel, IAttachable
    {
        private readonly IUIVisualizerService _uiVisualizer;
        private readonly IAdminServiceProvider _adminService;
        private readonly IMessenger _messenger;
        private readonly IAdminSettings _settings;

        // TaskId for open task
        private Guid _taskId = Guid.Empty;

        // Tree item
        private ClientTreeSelectEventParam _currentTreeItem;

        public Control View { get; private set; }

        //------------------------------------------------------------------------------
        //  Chart
        //------------------------------------------------------------------------------
        public double LabelStep
        {
            get { return GetValue("LabelStep", 1.0); }
            set { SetValue("LabelStep", value);  }
        }

        public double MaxValue
        {
            get { return GetValue("MaxValue", 1.0); }
            set { SetValue("MaxValue", value); }
        }

        public double MajorStep
        {
            get { return GetValue("MajorStep", 1.0); }
            // Clamped to at least 1, so an assigned 0.3 is stored as 1.
            set { SetValue("MajorStep", Math.Max(1, value)); }
        }

        public int Count
        {
            get { return GetValue("Count", 10); }
            set { SetValue("Count", value); }
        }

        public DateTime? DateFrom
        {
            get { return _settings.StatisticsDateFrom; }
            // The time of day is dropped, so 14:30 on a day is stored as 00:00 that day; a null
            // clears the stored start.
            set { if (value.HasValue)  _settings.StatisticsDateFrom = new DateTime(value.Value.Year, value.Value.Month, value.Value.Day); else _settings.StatisticsDateFrom = null; NotifyPropertyChanged("TimeRangeText"); }
        }

        public DateTime? DateTo
        {
            get { return _settings.StatisticsDateTo; }
            // The end is pushed to 23:59:59.999 of the chosen day so that the whole last day is
            // included; a null means no upper bound.
            set { if (value.HasValue) _settings.StatisticsDateTo = new DateTime(value.Value.Year, value.Value.Month, value.Value.Day, 23, 59, 59, 999); else _settings.StatisticsDateTo = null; NotifyPropertyChanged("TimeRangeText", "DateTo"); }
        }

        public string TimeRangeText
        {
            get
            {
                // A missing start is formatted as the date of DateTime.MinValue, and a missing end
                // as today's date.
                return string.Format(CultureInfo.CurrentCulture, "{0} - {1}", DateFrom.GetValueOrDefault().ToShortDateString(), DateTo.GetValueOrDefault(DateTime.Now).ToShortDateString());
            }
        }

        public TimeRangeItem TimeRangeType
        {
            get
            {
                // When the settings hold no range type, None is reported.
                return _settings.StatisticsTimeRangeType ?? TimeRangeItem.None;
            }
            set
            {
                if (TimeRangeType != value)
                {
                    _settings.StatisticsTimeRangeType = value;
                    NotifyPropertyChanged("TimeRangeType");
                    // All keeps whatever dates are already stored.
                    if (value == TimeRangeItem.All)
                        return;

                    if (value == TimeRangeItem.From)
                    {
                        // From keeps the stored start and moves the end to the current moment.
                        DateTo = DateTime.Now;
                        return;
                    }

                    // Any other type is a range relative to now: DateTimeHelper supplies the
                    // start, and the end is left open.
                    DateFrom = DateTimeHelper.GetTime(value);
                    DateTo = null;
                }
            }
        }

        /// <summary>
        /// Only these two display modes are offered for selection.
        /// </summary>
        public IEnumerable<DisplayMode> VisCmbxItems { get { return new[] { DisplayMode.Table, DisplayMode.BarChart }; } }

        /// <summary>
        /// The extended collection type is what provides ReplaceRange, used when results arrive.
        /// </summary>
        private readonly ObservableCollectionEx<GridRow> _chartData = new ObservableCollectionEx<GridRow>();
        public ObservableCollection<GridRow> ChartData { get { return _chartData; } }

        public DisplayMode ChartVisibility
        {
            get
            {
                // Stored as an int in the settings; when nothing is stored, BarChart is used.
                return (DisplayMode)(_settings.StatisticsHitlistVirusViewMode ?? (int)DisplayMode.BarChart);
            }
            set
            {
                if (ChartVisibility != value)
                {
                    _settings.StatisticsHitlistVirusViewMode = (int)value;
                    NotifyPropertyChanged("ChartVisibility");
                }
            }
        }

        public bool IsBusy
        {
            get { return GetValue("IsBusy", false); }
            set { SetValue("IsBusy", value); }
        }

        /// <summary>
        /// One row per virus name and its detection count; the tooltip joins both with a localized
        /// label.
        /// </summary>
        public class GridRow
        {
            public string Source { get; set; }
            public int Count { get; set; }

            public string ToolTip
            {
                get
                {
                    return string.Format(CultureInfo.CurrentCulture,
                                         "{0}: {1} {2}", Source, Count,
                                         ResHelper<Admin.Module.Statistic.Resources.Res>.Get("HitlistSenderView.VirusDetections"));
                }
            }
        }

        public DelegateCommand SelectTimeRangeCommand { get; private set; }

        [ImportingConstructor]
        public HitlistVirusViewModel(IUIVisualizerService uiVisualizer, IAdminServiceProvider adminService, IMessenger messenger, IAdminSettings settings)
        {
            // Services
            _uiVisualizer = uiVisualizer;
            _adminService = adminService;
            _messenger = messenger;
            _settings = settings;

            SelectTimeRangeCommand = new DelegateCommand(OnSelectTimeRange);

            // Create View and bind ViewModel 
            View = new HitlistVirusView { DataContext = this };
        }

        private void OnSelectTimeRange(object obj)
        {
            // Init copies the current range into the dialog, and a dialog model of the wrong type
            // throws there.
            _uiVisualizer.ShowDialogModel<ISelectTimeRangeDialogViewModel>(this, new DialogOptions
            {
                Title = ResHelper<Res>.Get("Common.SelectTimeRange"),
                Buttons = new[] { DialogButton.Ok, DialogButton.Cancel },
                Init = o =>
                {
                    var nvm = o as SelectTimeRangeDialogViewModel;
                    if (nvm == null)
                    {
                        throw new ArgumentNullException("o");
                    }

                    if (DateFrom != null)
                        nvm.DateFrom = DateFrom.Value;

                    if (DateTo != null)
                        nvm.DateTo = DateTo.Value;

                    nvm.TimeRangeType = TimeRangeType;
                },
                Click = (o, b) =>
                {
                    // A non-commit button closes without changing anything.
                    if (!b.IsCommit())
                        return true;
                    var nvm = o as SelectTimeRangeDialogViewModel;
                    // A dialog model of the wrong type returns false instead of applying values.
                    if (nvm == null)
                        return false;

                    // The type is assigned first because its setter rewrites the dates; the
                    // dialog's own dates then overwrite them, and OnRefresh's SetTimes
                    // recalculates them again for relative and From ranges.
                    TimeRangeType = nvm.TimeRangeType;
                    DateFrom = nvm.DateFrom;
                    DateTo = nvm.DateTo;

                    OnRefresh();
                    return true;
                }
            });
        }

        public void Attach()
        {
            // Must run before tree selections reach this view model; Dettach reverses it.
            _messenger.Subscribe<ClientTreeSelectedEvent>(OnClientTreeSelected);
        }

        public void Dettach()
        {
            _messenger.Unsubscribe<ClientTreeSelectedEvent>(OnClientTreeSelected);
            // Cancels the request started by the last OnRefresh, so its callback does not refill
            // the rows.
            _adminService.Cancel(_taskId);
        }

        public void OnClientTreeSelected(ClientTreeSelectedEvent e)
        {
            // A null event is ignored and leaves the current rows untouched.
            if (e == null)
            {
                return;
            }

            // A deep copy is kept so later changes to the event's parameter cannot alter the
            // selection used by refreshes.
            _currentTreeItem = e.Param.DeepClone();
            OnRefresh();
        }

        private void OnRefresh()
        {
            // Recalculated on every refresh so that relative ranges and the From end follow the
            // current time.
            SetTimes();

            NotifyPropertyChanged("TimeRangeText");

            // Rows are cleared before the selection check, so with no selected tree item the chart
            // ends up empty.
            _chartData.Clear();

            if (_currentTreeItem == null)
                return;
            IsBusy = true;
            // Only agent items are sent as IDs, Count caps the number of entries (10 unless
            // changed), and _taskId is passed by ref so the service can track and later cancel
            // this request.
            _adminService.InvokeAsync<StatisticParam, List<ItemPair<string, int>>>(_taskId, a => a.BeginGetToplistVirusNames, a => a.EndGetToplistVirusNames,
                new StatisticParam(
                    _currentTreeItem.SelectedClientTreeItems.Where(item => item.Type.IsAgent())
                                    .ToIDsParam(),
                    DateFrom,
                    DateTo,
                    Count),
                    ref _taskId,
                    a =>
                    {
                        // Busy is cleared before the null check, so a null result still ends the
                        // busy state.
                        IsBusy = false;
                        if (a == null)
                            return;

                        // Rows are ordered by ascending count before replacing the contents.
                        _chartData.ReplaceRange(
                            a.Select(item => new GridRow
                                             {
                                                 Source = item.Key,
                                                 Count = item.Value,
                                             }).OrderBy(item => item.Count));

                        // The check guards Max, which throws on an empty sequence; with no rows,
                        // MaxValue and LabelStep keep their previous values.
                        if (_chartData.Count > 0)
                        {
                            // The axis maximum is the largest count; for example, counts 3, 7 and
                            // 12 give MaxValue 12 and a label step derived from 12.
                            MaxValue = _chartData.Max(s => s.Count);
                            LabelStep = StepHelper.CalcStep(MaxValue);
                        }
                    });
        }

        private void SetTimes()
        {
            // Applies the same rules as the TimeRangeType setter, but does so even when the type
            // has not changed.
            switch (TimeRangeType)
            {
                case TimeRangeItem.All:
                    break;
                case TimeRangeItem.From:
                    DateTo = DateTime.Now;
                    break;
                default:

                    DateFrom = DateTimeHelper.GetTime(TimeRangeType);
                    DateTo = null;
                    break;
            }
        }
    }
}
