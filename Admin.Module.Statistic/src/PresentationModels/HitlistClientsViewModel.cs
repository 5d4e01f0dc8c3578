/*
 * Shows the clients with the most infections among the agents picked in the client tree, for a
 * chosen time range, as a table or bar chart. The time range type, its dates and the display mode
 * live in the admin settings, so they persist beyond this view model. Attach subscribes to tree
 * selections. Each selection stores a deep copy of the event parameter and calls OnRefresh.
 * OnRefresh recalculates the dates, clears the rows and starts an asynchronous service call. The
 * callback fills ChartData and sets the chart scale. The time range dialog commits its values and
 * refreshes the same way. Dettach unsubscribes and cancels the pending request.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows.Input;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Controls.Resources;
using Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Client;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Statistic;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Tenant;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Netgroups;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Events;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Extensions;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services.UIVisualizerService;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Module.Statistic.Converters;
using Dalnolio.AntiVirus.Business.Admin.Module.Statistic.Resources;
using Dalnolio.AntiVirus.Business.Admin.Module.Statistic.Views;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Statistic.PresentationModels
{
   [Export(typeof (IHitlistClientsViewModel))]
   [PartCreationPolicy(CreationPolicy.NonShared)]
   public class HitlistClientsViewModel : ViewModel, IHitlistClientsViewModel, IAttachable
   {
      private readonly IUIVisualizerService _uiVisualizer;
      private readonly IAdminServiceProvider _adminService;
      private readonly IMessenger _messenger;
      private readonly IAdminSettings _settings;

      /// <summary>
      /// This identifies the pending service request. It is passed by ref to InvokeAsync, which may
      /// write a new id into it, and Dettach cancels whatever id it holds.
      /// </summary>
      private Guid _taskId = Guid.Empty;

      /// <summary>
      /// This stays null until the first tree selection, and OnRefresh stops early while it is
      /// null.
      /// </summary>
      private ClientTreeSelectEventParam _currentTreeSelectEventParam;

      public ClientTreeSelectEventParam CurrentTreeItem
      {
         get { return _currentTreeSelectEventParam; }
         private set { _currentTreeSelectEventParam = value; NotifyPropertyChanged(() => CurrentTreeItem); }
      }

      public System.Windows.Controls.Control View { get; private set; }

      /// <summary>
      /// This is the number of entries requested, 10 unless set. It is sent as the last
      /// StatisticParam argument.
      /// </summary>
      public int Count
      {
         get { return GetValue<int>(() => Count, 10); }
         set { SetValue(() => Count, value); }
      }

      public double LabelStep
      {
         get { return GetValue<double>(() => LabelStep, 1); }
         set { SetValue(() => LabelStep, value); }
      }

      /// <summary>
      /// Both scale values start at 1. They change only when a result has rows, so an empty result
      /// leaves the previous scale.
      /// </summary>
      public double MaxValue
      {
         get { return GetValue<double>(() => MaxValue, 1); }
         set { SetValue(() => MaxValue, value); }
      }

      public DateTime? DateFrom
      {
         get { return _settings.StatisticsDateFrom; }
         set
         {
            // The start is cut to midnight. For example, 14:30 on a day becomes 00:00 that day.
            _settings.StatisticsDateFrom = value.HasValue ? new DateTime(value.Value.Year, value.Value.Month, value.Value.Day) : (DateTime?) null;
            NotifyPropertyChanged(() => TimeRangeText);
         }
      }

      public DateTime? DateTo
      {
         get { return _settings.StatisticsDateTo; }
         set
         {
            // The end is moved to 23:59:59.999 of its day so the whole last day is included. For
            // example, 08:00 becomes 23:59:59.999 the same day.
            _settings.StatisticsDateTo = value.HasValue ? new DateTime(value.Value.Year, value.Value.Month, value.Value.Day, 23, 59, 59, 999) : (DateTime?) null;
            NotifyPropertyChanged(() => TimeRangeText);
         }
      }

      public string TimeRangeText
      {
         // A missing start prints the date of default(DateTime), and a missing end prints today's
         // date.
         get { return (DateFrom.GetValueOrDefault()).ToShortDateString() + " - " + (DateTo.GetValueOrDefault(DateTime.Now)).ToShortDateString(); }
      }

      public TimeRangeItem TimeRangeType
      {
         get { return _settings.StatisticsTimeRangeType.GetValueOrDefault(TimeRangeItem.This_Week); }
         set
         {
            if (TimeRangeType != value)
            {
               _settings.StatisticsTimeRangeType = value;
               NotifyPropertyChanged(() => TimeRangeType);
               if (value != TimeRangeItem.Custom)
               {
                  // History changes only the end, which the DateTo setter moves to the end of
                  // today, and keeps the existing start. Other non-Custom types take a start from
                  // DateTimeHelper and leave the end open. Custom leaves both dates untouched.
                  if (value == TimeRangeItem.History)
                  {
                     DateTo = DateTime.Now;
                  }
                  else
                  {
                     DateFrom = DateTimeHelper.GetTime(value);
                     DateTo = null;
                  }
               }
            }
         }
      }

      /// <summary>
      /// A new array is returned on every read. The combo box offers only these two modes.
      /// </summary>
      public IEnumerable<DisplayMode> VisCmbxItems { get { return new[] { DisplayMode.Table, DisplayMode.BarChart }; } }

      public DisplayMode ChartVisibility
      {
         // With no stored view mode, the display falls back to BarChart.
         // The mode is persisted as an int.
         get { return (DisplayMode) _settings.StatisticsHitlistClientsViewMode.GetValueOrDefault((int)DisplayMode.BarChart); }
         set
         {
            if (ChartVisibility != value)
            {
               // The mode is stored as its int value, which the getter casts back.
               _settings.StatisticsHitlistClientsViewMode = (int) value;
               NotifyPropertyChanged(() => ChartVisibility);
            }
         }
      }

      public bool IsBusy
      {
         get { return GetValue<bool>(() => IsBusy); }
         set { SetValue(() => IsBusy, value); }
      }

      public ICommand SelectTimeRangeCommand { get; private set; }

      /// <summary>
      /// This readonly instance is the one ChartData returns. Refreshes clear it or replace its
      /// contents, so bindings keep the same collection.
      /// </summary>
      private readonly ObservableCollectionEx<GridRow> _chartData = new ObservableCollectionEx<GridRow>();

      [ImportingConstructor]
      public HitlistClientsViewModel(IUIVisualizerService uiVisualizer,
                                     IAdminServiceProvider adminService,
                                     IMessenger messenger,
                                     IAdminSettings settings)
      {
         _uiVisualizer = uiVisualizer;
         _adminService = adminService;
         _messenger = messenger;
         _settings = settings;
         SelectTimeRangeCommand = new DelegateCommand(OnSelectTimeRange);
         View = new HitlistClientsView {DataContext = this};
      }

      private void OnSelectTimeRange(object obj)
      {
         // Init copies only the dates that have values, so a null date leaves the dialog's own
         // value. Click returns true without any change for non-commit buttons. On commit it sets
         // the type first, then the dates, and then refreshes. In that refresh SetTimes
         // recalculates the dates for any type except Custom, so the dialog's dates survive in
         // full only for Custom. For History, only its start date survives.
         _uiVisualizer.ShowDialogModel<ISelectTimeRangeDialogViewModel>(this, new DialogOptions
         {
            Title = ResHelper<Admin.Controls.Resources.Res>.Get("Common.SelectTimeRange"),
            Buttons = new[]
            {DialogButton.Ok, DialogButton.Cancel},
            Init = o =>
            {
               var dialog = o as SelectTimeRangeDialogViewModel;
               // Init throws if the dialog model is not a SelectTimeRangeDialogViewModel.
               if (dialog == null) throw new ArgumentNullException("o");
               if (DateFrom.HasValue)
                  dialog.DateFrom = DateFrom.Value;
               if (DateTo.HasValue)
                  dialog.DateTo = DateTo.Value;
               dialog.TimeRangeType = TimeRangeType;
            },
            Click = (vm, b) =>
            {
               if (!b.IsCommit()) return true;
               var dialog = vm as SelectTimeRangeDialogViewModel;
               if (dialog == null) return false;
               TimeRangeType = dialog.TimeRangeType;
               DateFrom = dialog.DateFrom;
               DateTo = dialog.DateTo;
               OnRefresh();
               return true;
            }
         });
      }

      /// <summary>
      /// No refresh happens here, so data appears only after the next tree selection event.
      /// </summary>
      public void Attach()
      {
         _messenger.Subscribe<ClientTreeSelectedEvent>(OnClientTreeSelected);
      }

      public void Dettach()
      {
         _messenger.Unsubscribe<ClientTreeSelectedEvent>(OnClientTreeSelected);
         // Any request still pending under the current id is cancelled along with the unsubscribe.
         _adminService.Cancel(_taskId);
      }

      public void OnClientTreeSelected(ClientTreeSelectedEvent e)
      {
         if (e == null) return;
         // The deep copy keeps the stored selection separate from the event's object.
         CurrentTreeItem = (ClientTreeSelectEventParam) e.Param.DeepClone();
         OnRefresh();
      }

      public ObservableCollection<GridRow> ChartData
      {
         get { return _chartData; }
      }

      private void OnRefresh()
      {
         // Relative ranges such as This_Week are recomputed on every refresh, and TimeRangeText is
         // notified because the dates may have moved.
         SetTimes();
         NotifyPropertyChanged(() => TimeRangeText);
         // Rows are cleared before the null check, so stale rows vanish even when no tree item is
         // selected.
         _chartData.Clear();
         if (CurrentTreeItem == null) return;

         IsBusy = true;
         // Only items whose type is an agent contribute IDs. Dates and Count are sent as they
         // stand after SetTimes.
         _adminService.InvokeAsync<StatisticParam, List<InfectionInfo>>(_taskId,
                                   serviceAsync => serviceAsync.BeginGetToplistInfectedClients,
                                   serviceAsync => serviceAsync.EndGetToplistInfectedClients,
                                   new StatisticParam(CurrentTreeItem.SelectedClientTreeItems.Where(item => item.Type.IsAgent()).ToIDsParam(), DateFrom, DateTo, Count),
                                   ref _taskId,
                                   results =>
                                   {
                                      // Busy is cleared before the null check, so a null result
                                      // does not leave the view busy.
                                      IsBusy = false;
                                      if (results == null) return;
                                      // Rows are sorted ascending by count. For example, counts 5,
                                      // 2 and 9 become 2, 5 and 9.
                                      _chartData.ReplaceRange(results
                                                                 .Select(infection => new GridRow
                                                                 {
                                                                    Client = infection.Name,
                                                                    Value = infection.Count,
                                                                    Tenant = infection.Tenant,
                                                                    ServerName = infection.ServerName,
                                                                    ServerAlias = _settings.GetServerAlias(infection.ServerName)
                                                                 })
                                                                 .OrderBy(item => item.Value));
                                      NotifyPropertyChanged(() => ChartData);
                                      // Max throws on an empty sequence, so the scale is updated
                                      // only when rows exist, and LabelStep is derived from the
                                      // new MaxValue.
                                      if (_chartData.Count > 0)
                                      {
                                         MaxValue = _chartData.Max(s => s.Value);
                                         LabelStep = StepHelper.CalcStep(MaxValue);
                                      }
                                   });
      }

      /// <summary>
      /// This applies the same rules as the TimeRangeType setter but runs on every refresh even
      /// when the type is unchanged, so History's end and relative starts follow the current time.
      /// </summary>
      private void SetTimes()
      {
         switch (TimeRangeType)
         {
            case TimeRangeItem.Custom:
               break;
            case TimeRangeItem.History:
               DateTo = DateTime.Now;
               break;
            default:
               DateFrom = DateTimeHelper.GetTime(TimeRangeType);
               DateTo = null;
               break;
         }
      }

      #region Nested type: GridRow

      /// <summary>
      /// Holds one InfectionInfo result, with the server alias looked up from the settings.
      /// </summary>
      public class GridRow
      {
         public string ServerName { get; set; }

         public string ServerAlias { get; set; }

         public string Client { get; set; }

         public int Value { get; set; }

         public TenantItem Tenant { get; set; }

         public string ToolTip
         {
            // This reads as the client name, its count and a localized label. For example, a
            // client PC1 with a count of 3 gives "PC1: 3" followed by that label.
            get { return string.Format("{0}: {1} {2}", Client, Value, ResHelper<Admin.Module.Statistic.Resources.Res>.Get("HitlistSenderView.VirusDetections")); }
         }
      }

      #endregion
   }
}
