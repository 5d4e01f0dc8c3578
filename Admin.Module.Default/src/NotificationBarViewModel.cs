/*
 * Backs the notification bar: it fetches per-type notification counts from the connected servers
 * for a chosen time range, decides from server capabilities which sections to show, and sums up
 * server connectivity into one ConnectionState. StartTimer subscribes to messenger refresh events,
 * runs one refresh and one connectivity check at once, then starts a three-minute timer that
 * repeats both. StopTimer stops that timer and removes the subscriptions. OnRefresh merges only
 * the requested counts into the one shared Data object. A one-minute retry timer rechecks
 * connectivity once when the state is not Ok. Clicks on the bar publish navigation events and
 * store the chosen request type in settings.
 */
using System;
using System.ComponentModel.Composition;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Input;
using System.Windows.Threading;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Dashboard;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Events;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Modules;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services.UIVisualizerService;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Module.Default.Resources;
using Dalnolio.AntiVirus.Business.Admin.Module.Default.Services;
using Dalnolio.AntiVirus.Business.Admin.Module.Default.Views;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Default.ViewModels
{
  /// <summary>
  /// Shared creation policy means every import of INotificationBarViewModel from the same container
  /// gets this one instance, and with it the same timers and Data.
  /// </summary>
  [Export(typeof(INotificationBarViewModel))]
  [PartCreationPolicy(CreationPolicy.Shared)]
  public sealed class NotificationBarViewModel : ViewModel, INotificationBarViewModel
  {
    private readonly IAdminServiceProvider _adminService;
    private readonly IMessenger _messenger;
    private readonly IAdminServiceSettings _serviceSettings;
    private readonly IAdminSettings _settings;
    private readonly IConnectivityService _connectivityService;

    /// <summary>
    /// Periodic timer for counts and connectivity, interval set in the constructor; a
    /// DispatcherTimer raises Tick on the dispatcher of the thread that created it, so handlers may
    /// touch bound properties.
    /// </summary>
    private readonly DispatcherTimer _timer = new DispatcherTimer();
    /// <summary>
    /// One-shot retry timer: OnRetry stops it on its first tick, and CheckConnectivityRetry
    /// restarts it when needed.
    /// </summary>
    private readonly DispatcherTimer _retryTimer = new DispatcherTimer();
    private readonly IUIVisualizerService _uiVisualizer;
    private ServerConnectionState _connectionState;

    [ImportingConstructor]
    public NotificationBarViewModel(IAdminServiceProvider adminService,
      IUIVisualizerService uiVisualizer,
      IAdminServiceSettings serviceSettings, IMessenger messenger, IAdminSettings settings, IConnectivityService connectivityService)
    {
      // Created once and only mutated afterwards, so the view keeps binding to the same instance
      // across refreshes.
      Data = new Database.Infrastructure.NotificationBarData();
      // The integer value of each item is used by OnRefresh as a number of days to look back.
      TimeRangeItems = new ObservableCollectionEx<TimeRangeItem>
      {
        TimeRangeItem.ThreeDays,
        TimeRangeItem.OneWeek,
        TimeRangeItem.TwoWeeks,
        TimeRangeItem.ThreeWeeks,
        TimeRangeItem.FourWeeks,
        TimeRangeItem.TwoMonths,
        TimeRangeItem.ThreeMonths,
        TimeRangeItem.SixMonths,
      };
      _adminService = adminService;
      _uiVisualizer = uiVisualizer;
      _serviceSettings = serviceSettings;
      _messenger = messenger;
      _settings = settings;
      _connectivityService = connectivityService;

      _retryTimer.Interval = TimeSpan.FromMinutes(1);
      _retryTimer.Tick += OnRetry;
      _timer.Interval = TimeSpan.FromMinutes(3);
      _timer.Tick += TimerElapsed;

      // Manual refresh does the same work as a timer tick: all notification types plus a
      // connectivity check with a default event.
      RefreshCommand = new DelegateCommand(_ =>
      {
        OnRefresh();
        OnRefreshCheckConnectivity(new RefreshCheckConnectivityEvent());
      });
      NotificationBarRequestCommand = new DelegateCommand(OnNotificationBarRequest);
      UpdateProgramFilesCommand = new DelegateCommand(OnUpdateProgramFiles);
      ConnectivityClickCommand = new DelegateCommand(OnConnectivityClick);

      // The view is created here with this instance as its DataContext, so it lives as long as the
      // shared view model.
      View = new NotificationBar { DataContext = this };
    }

    public ServerConnectionState ConnectionState
    {
      get => _connectionState;
      set
      {
        _connectionState = value;
        NotifyPropertyChanged(nameof(ConnectionState));
      }
    }

    public Database.Infrastructure.NotificationBarData Data { get; }

    public bool IsSuperUserMode => _settings.IsSuperUserMode;

    /// <summary>
    /// Prefers the available version when it has visible text; when it is null or whitespace the
    /// current version is shown instead.
    /// </summary>
    public string MmsVersionToolTip =>
      string.Format(CultureInfo.InvariantCulture, Res.Get("NotificationBar.tooltipMmsVersion"),
        !string.IsNullOrWhiteSpace(Data.AvailableMmsVersion) ? Data.AvailableMmsVersion : Data.CurrentMmsVersion);

    public ICommand NotificationBarRequestCommand { get; }

    public ICommand RefreshCommand { get; }

    public ICommand ConnectivityClickCommand { get; }

    public bool ShowAntiVirus
    {
      get => GetValue<bool>(); 
      set => SetValue(value);
    }

    public bool ShowExchange
    {
      get => GetValue<bool>(); 
      set => SetValue(value);
    }

    public bool ShowPostfix
    {
      get => GetValue<bool>(); 
      set => SetValue(value);
    }

    public bool ShowRequests
    {
      get => GetValue<bool>(); 
      set => SetValue(value);
    }

    public bool ShowSquid
    {
      get => GetValue<bool>(); 
      set => SetValue(value);
    }

    public string SignaturesToolTip
    {
      get
      {
        if (!Data.SignaturesUpToDate)
        {
          return Res.Get("NotificationBar.SigsNotUpToDate");
        }

        return Res.Get("NotificationBar.SigsUpToDate");
      }
    }

    public bool ShowPendingPatches
    {
      get => GetValue<bool>(); 
      set => SetValue(value);
    }

    public TimeRangeItem TimeRange
    {
      // The range is persisted in settings as an int and cast back on every read, so it survives
      // restarts.
      get => (TimeRangeItem)_settings.NotificationBarTimeRange;
      set
      {
        // Skipping equal values avoids a redundant change notification and a server round trip.
        if (_settings.NotificationBarTimeRange == (int)value)
        {
          return;
        }

        _settings.NotificationBarTimeRange = (int)value;
        NotifyPropertyChanged(nameof(TimeRange));
        // A new range changes the start date, so counts are fetched again for all types.
        OnRefresh();
      }
    }

    public ObservableCollectionEx<TimeRangeItem> TimeRangeItems { get; }

    public ICommand UpdateProgramFilesCommand { get; }

    public NotificationBar View { get; }

    public void OnRefresh(RefreshNotificationBarDataEvent ev = null)
    {
      // A call with no event, from the timer, the command or StartTimer, refreshes every
      // notification type.
      var types = ev?.NotificationType ?? NotificationType.All;
      // With no connected servers nothing is requested, and Data and the Show flags keep their
      // previous values.
      if (_serviceSettings.ConnectedServers.Count == 0)
      {
        return;
      }

      // Truncated to midnight below, so a 7-day range at 15:30 starts at 00:00 seven days earlier,
      // not at 15:30.
      var dateFrom = DateTime.Now.AddDays(-1 * (int)TimeRange);
      dateFrom = new DateTime(dateFrom.Year, dateFrom.Month, dateFrom.Day, 0, 0, 0, 0);

      var param = new Database.Infrastructure.GetNotificationBarDataParam
      {
        ServerNames = _serviceSettings.ConnectedServers,
        DateFrom = dateFrom,
        NotificationTypes = types
      };

      // The callback runs when the asynchronous call completes, so the Show flags set after this
      // statement are updated before the new counts arrive.
      _adminService.InvokeAsync<Database.Infrastructure.GetNotificationBarDataParam, Database.Infrastructure.NotificationBarData>(
        b => b.BeginGetNotificationBarData, e => e.EndGetNotificationBarData, param, d =>
      {
        // A null result leaves all previous counts in place.
        if (d is null)
        {
          return;
        }

        // Only the types in the requested flags are copied, so an event that asks for one type
        // does not overwrite the counts of the others with values that were not queried.
        if (types.HasFlag(NotificationType.Exchange))
        {
          Data.ExchangeCount = d.ExchangeCount;
        }

        if (types.HasFlag(NotificationType.Postfix))
        {
          Data.PostfixCount = d.PostfixCount;
        }

        if (types.HasFlag(NotificationType.Squid))
        {
          Data.SquidCount = d.SquidCount;
        }

        if (types.HasFlag(NotificationType.Infection))
        {
          Data.InfectionCount = d.InfectionCount;
        }

        if (types.HasFlag(NotificationType.InfoError))
        {
          Data.InfoErrorCount = d.InfoErrorCount;
        }

        if (types.HasFlag(NotificationType.Logs))
        {
          Data.ServerLogCount = d.ServerLogCount;
          Data.ClientLogCount = d.ClientLogCount;
        }

        if (types.HasFlag(NotificationType.PendingPatches))
        {
          Data.PendingPatchesCount = d.PendingPatchesCount;
        }

        if (types.HasFlag(NotificationType.UnAuthClients))
        {
          Data.UnAuthClientsCount = d.UnAuthClientsCount;
        }

        if (types.HasFlag(NotificationType.UnAuthServers))
        {
          Data.UnAuthServersCount = d.UnAuthServersCount;
        }

        if (types.HasFlag(NotificationType.UnAuthExchange))
        {
          Data.UnAuthExchangeCount = d.UnAuthExchangeCount;
        }

        if (types.HasFlag(NotificationType.ProgramFiles))
        {
          Data.ProgramFilesUpToDate = d.ProgramFilesUpToDate;
          Data.AvailableMmsVersion = d.AvailableMmsVersion;
          Data.CurrentMmsVersion = d.CurrentMmsVersion;
        }

        if (types.HasFlag(NotificationType.Requests))
        {
          Data.RequestCount = d.RequestCount;
        }
        if (types.HasFlag(NotificationType.AntiVirusSignature))
        {
          Data.SignaturesUpToDate = d.SignaturesUpToDate;
        }

        // Data is the same object mutated in place; the notification makes bindings re-read it and
        // the tooltips computed from it.
        NotifyPropertyChanged(nameof(Data), nameof(MmsVersionToolTip), nameof(SignaturesToolTip), nameof(IsSuperUserMode));
        
        // Exchange, Postfix and Squid sections need both a non-null count in this response and at
        // least one connected server with the matching capability. These checks read the response
        // even when that type was not in the requested flags.
        ShowExchange = d.ExchangeCount != null && _serviceSettings.Server.Any(s
          => s.Value.IsConnected && s.Value.Capabilities.HasAnyFlag(Capabilities.Exchange));
        ShowPostfix = d.PostfixCount != null && _serviceSettings.Server.Any(s
          => s.Value.IsConnected && s.Value.Capabilities.HasAnyFlag(Capabilities.PostfixDetailRequests));
        ShowSquid = d.SquidCount != null && _serviceSettings.Server.Any(s
          => s.Value.IsConnected && s.Value.Capabilities.HasAnyFlag(Capabilities.SquidDetailRequests));
      });
      // Requests are shown if any connected server has at least one of these capability bits.
      ShowRequests = _serviceSettings.Server.Any(s => s.Value.IsConnected &&
                                                      s.Value.Capabilities.HasAnyFlag(Capabilities.Web | Capabilities.Mail |
                                                                                          Capabilities.Changed | Capabilities.Integrity | Capabilities.Uac |
                                                                                          Capabilities.Patch));
      // Pending patches also require super-user mode, even when a patch-capable server is
      // connected.
      ShowPendingPatches = _serviceSettings.Server.Any(s => s.Value.IsConnected &&
                                                            s.Value.Capabilities.HasAnyFlag(Capabilities.Patch)) && IsSuperUserMode;
      // HasFlag here requires every bit of PostfixAVDetails, unlike the HasAnyFlag checks above.
      ShowAntiVirus = _serviceSettings.Server.Any(s =>
        s.Value.IsConnected && s.Value.Capabilities.HasFlag(Capabilities.PostfixAVDetails));
    }

    public void StartTimer()
    {
      _messenger.Subscribe<RefreshNotificationBarDataEvent>(OnRefresh);
      _messenger.Subscribe<RefreshCheckConnectivityEvent>(OnRefreshCheckConnectivity);

      OnRefresh();
      OnRefreshCheckConnectivity(new RefreshCheckConnectivityEvent());

      _timer.Start();
    }

    public void StopTimer()
    {
      _timer.Stop();
      _messenger.Unsubscribe<RefreshNotificationBarDataEvent>(OnRefresh);
      _messenger.Unsubscribe<RefreshCheckConnectivityEvent>(OnRefreshCheckConnectivity);
    }

    private void OnRetry(object sender, EventArgs e)
    {
      // Stopping first makes the retry fire only once per start.
      _retryTimer.Stop();
      // Retry is false so this check does not start the retry timer again, which keeps retries
      // from chaining.
      OnRefreshCheckConnectivity(new RefreshCheckConnectivityEvent { Retry = false });
    }

    private void CheckConnectivityRetry()
    {
      // A healthy state needs no recheck; None, Warn and Error all start the retry timer.
      if (ConnectionState == ServerConnectionState.Ok)
      {
        return;
      }

      _retryTimer.Start();
    }

    private void OnNotificationBarRequest(object obj)
    {
      // The command parameter must be a boxed NotificationBarRequestType; anything else, including
      // null, is ignored.
      if (!(obj is NotificationBarRequestType type))
      {
        return;
      }

      // Request types with no case below keep default(ModuleType) and are still published.
      var moduleType = default(ModuleType);
      switch (type)
      {
        case NotificationBarRequestType.AllEvents:
        case NotificationBarRequestType.Exchange:
        case NotificationBarRequestType.Postfix:
        case NotificationBarRequestType.Squid:
        case NotificationBarRequestType.Logs:
        case NotificationBarRequestType.Errors:
        case NotificationBarRequestType.PendingPatches:
          moduleType = ModuleType.Events;
          break;
        case NotificationBarRequestType.Requests:
        case NotificationBarRequestType.RequestErrors:
          moduleType = ModuleType.Requests;
          break;
        case NotificationBarRequestType.Clients:
        case NotificationBarRequestType.UnAuthClients:
          moduleType = ModuleType.Computers;
          break;
        case NotificationBarRequestType.UnAuthServers:
          moduleType = ModuleType.Servers;
          break;
      }

      // The module change is published before the tree selection so the target module is active
      // when the selection event arrives.
      _messenger.Publish(new ModuleChangedEvent(moduleType));
      _messenger.Publish(new RequestTreeSelectEvent(type));

      // The chosen request type is remembered in settings.
      _settings.NotificationBarRequestType = type;
    }

    private void OnRefreshCheckConnectivity(RefreshCheckConnectivityEvent ev)
    {
      // The result comes back through the callback; the event's Retry flag decides whether a
      // failing state schedules a recheck.
      _connectivityService.CheckServerConnectivityStatus(n =>
      {
        HandleResult(n, ev.Retry);
      });
    }

    private void HandleResult(IEnumerable<ServerEndpointConnectivity> result, bool retry)
    {
      // A null result leaves an empty list, which leads to ConnectionState None.
      var conectivityList = new List<ServerConnectivity>();
      if (result != null)
      {
        conectivityList = result.Select(endpoint => new ServerConnectivity(endpoint)).ToList();
      }

      // Reset first so the state comes only from this result, not from a previous one.
      ConnectionState = ServerConnectionState.None;
      // Ordered by severity: the first state held by any server wins. Servers reporting Ok and
      // Warn give Warn, and one Error among many Ok gives Error.
      var states = new[]
      {
        ServerConnectionState.Error,
        ServerConnectionState.Warn,
        ServerConnectionState.Ok
      };
      foreach (var state in states)
      {
        if (conectivityList.Any(server => server.ConnectivityStatus == state))
        {
          ConnectionState = state;
          break;
        }
      }

      if (retry)
      {
        CheckConnectivityRetry();
      }
    }

    /// <summary>
    /// Opens the connectivity dialog; Init runs only when the created model is the concrete
    /// ConnectivityDialogViewModel.
    /// </summary>
    private void OnConnectivityClick(object obj) => _uiVisualizer.ShowDialogModel<IConnectivityDialogViewModel>(this,
      new DialogOptions
      {
        IsGlobalScrollViewerEnabled = true,
        AllowResize = true,
        Title = Res.Get("NotificationBar.UpdateServer"),
        Init = model => { (model as ConnectivityDialogViewModel)?.Init(); },
        Buttons = new DialogButton[] { DialogButton.Close }
      });

    /// <summary>
    /// Which message is shown depends on ProgramFilesUpToDate from the last refresh that included
    /// program files, not on a fresh query.
    /// </summary>
    private void OnUpdateProgramFiles(object obj) => _uiVisualizer.ShowInformation(
      Data.ProgramFilesUpToDate
        ? Res.Get("NotificationBar.InfoProgramFilesUpToDate")
        : Controls.Resources.Res.Get("ServerUpdateDialog.lblInfoUpdateServer1"));

    /// <summary>
    /// Each three-minute tick repeats the full refresh and a connectivity check with a default
    /// event.
    /// </summary>
    private void TimerElapsed(object sender, EventArgs e)
    {
      OnRefresh();
      OnRefreshCheckConnectivity(new RefreshCheckConnectivityEvent());
    }
  }
}
