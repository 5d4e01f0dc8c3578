/*
 * A paged grid view model for report items that keeps the filter state shown above the grid: a
 * date range, a preset time range, and switches to hide read or dependent reports. Most of this
 * state is kept in a local field that falls back to the shared admin settings when unset, and the
 * public setters write back to those settings. The preset, the dates and the text built from them
 * are linked, because the date getters recompute their values from the current preset. The tree
 * node selected in the navigation decides which columns are used, the grid settings name, the
 * mail-only columns and extra context menu entries. Attach and Dettach add and remove the
 * messenger subscription for the whole time the view is active.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Text.RegularExpressions;
using Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Events;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services.UIVisualizerService;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Module.Reports.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;
using Res = Dalnolio.AntiVirus.Business.Admin.Controls.Helpers.ResHelper<Dalnolio.AntiVirus.Business.Admin.Module.Reports.Resources.Res>;
using ResCommon = Dalnolio.AntiVirus.Business.Admin.Controls.Helpers.ResHelper<Dalnolio.AntiVirus.Business.Admin.Controls.Resources.Res>;
using Dalnolio.AntiVirus.Business.Admin.Module.Reports.Views;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Netgroups;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using NgObjectType = Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabNetgroup.NetgroupType;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Reports.PresentationModels
{
    [Export(typeof (IReportsViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class ReportsViewModel : PagingGridViewModel<ReportItemViewModel>, IReportsViewModel, IAttachable
    {
        #region Const
        /// <summary>
        /// Matches text that starts with "Android" and ends with a digit, a dash and six word
        /// characters in literal parentheses, for example "Android.Test.X(3-abc123)".
        /// </summary>
        private readonly Regex _isAndroidVirusRegexp = new Regex("^Android.+(.+)\\(\\d-\\w{6}\\)$");
        #endregion
        #region Fields

        /// <summary>
        /// A single instance that the ContextMenu getter clears and refills on every read, so
        /// bindings keep the same collection object.
        /// </summary>
        private readonly ObservableCollectionEx<MenuItemModel> _contextMenu = new ObservableCollectionEx<MenuItemModel>();
        private readonly DispatcherTimer _timer = new DispatcherTimer();
        private NotificationType _notificationType;

        #endregion

        #region Properties

        /// <summary>
        /// Filled by SetColumns; the grid shows only the column keys listed here.
        /// </summary>
        public ObservableCollectionEx<string> UsedColumns { get; } = new ObservableCollectionEx<string>();

        /// <summary>
        /// The view is built here and bound to this instance, so each exported (non-shared) view
        /// model owns its own view.
        /// </summary>
        [ImportingConstructor]
        public ReportsViewModel(
            IUIVisualizerService uiVisualizer,
            IAdminServiceSettings serviceSettings,
            IMessenger messenger,
            IAdminServiceProvider adminService,
            IAdminSettings settings,
            IUISyncContext uiSync
            ) : base(adminService, uiSync, uiVisualizer, messenger, settings, serviceSettings, false)
        {
            InitCommands();

            CreateDefaultMenu();

            _timer.Tick += NotificationTimerElapsed;

            View = new ReportsView();
            View.DataContext = this;
        }

        /// <summary>
        /// Falls back to 1000 rows while the setting is null. The setter acts only on a real
        /// change: it saves the size, returns to page 1 and reloads, so the new query starts from
        /// the first page.
        /// </summary>
        public override int PageSize
        {
            get
            {
                return (_settings.ReportsPageSize ?? 1000);
            }

            set
            {
                if (_settings.ReportsPageSize != value)
                {
                    _settings.ReportsPageSize = value;
                    NotifyPropertyChanged("PageSize");

                    PageIndex = 1;
                    OnRefresh(null);
                }
            }
        }

        private DateTime? _dateFrom;

        public DateTime? DateFrom
        {
            get
            {
                // For every preset except Today and Custom, the start is midnight N days ago,
                // where N is the preset's numeric value. For example, a preset with value 14 read
                // at 15:30 on the 20th gives 00:00 on the 6th. Reading the property can therefore
                // change the field and raise change notifications.
                if (TimeRangeType != TimeRangeItem.Today && TimeRangeType != TimeRangeItem.Custom)
                {
                    DateTime dt = DateTime.Now.Subtract(TimeSpan.FromDays((int) TimeRangeType));
                    dt = new DateTime(dt.Year, dt.Month, dt.Day, 0, 0, 0, 0);
                    if (dt != _dateFrom)
                    {
                        _dateFrom = dt;
                        NotifyPropertyChanged("TimeRangeText", "DateFrom");
                    }
                }

                // When no value is cached, the saved setting is used, and failing that, 14 days
                // before now.
                return _dateFrom ?? _settings.ReportsDateFrom ?? DateTime.Now.AddDays(-14);
            }
            set
            {
                if (value != null)
                {
                    // Only the date part is kept in the field. The settings receive the value
                    // exactly as passed, time included.
                    _dateFrom = new DateTime(value.Value.Year, value.Value.Month, value.Value.Day);
                }
                else
                {
                    _dateFrom = null;
                }

                NotifyPropertyChanged("TimeRangeText", "DateFrom");

                _settings.ReportsDateFrom = value;
            }
        }

        private DateTime? _dateTo;

        public DateTime? DateTo
        {
            get
            {
                // For any preset other than Custom, the end is always today at 23:59:59.999, so
                // the range covers the whole current day.
                if (TimeRangeType != TimeRangeItem.Custom)
                {
                    var dt = DateTime.Now;
                    dt = new DateTime(dt.Year, dt.Month, dt.Day, 23, 59, 59, 999);
                    if (dt != _dateTo)
                    {
                        _dateTo = dt;
                        NotifyPropertyChanged("TimeRangeText", "DateTo");
                    }
                }

                return _dateTo ?? _settings.ReportsDateTo ?? DateTime.Now;
            }
            set
            {
                if (value != null)
                {
                    // Rounds up to the last millisecond of the chosen day, so reports from that
                    // day are included.
                    _dateTo = new DateTime(value.Value.Year, value.Value.Month, value.Value.Day, 23, 59, 59, 999);
                }
                else
                {
                    _dateTo = null;
                }

                NotifyPropertyChanged("TimeRangeText", "DateTo");

                _settings.ReportsDateTo = _dateTo;
            }
        }

        public string TimeRangeText => $"{DateFrom?.ToShortDateString()} - {DateTo?.ToShortDateString()}";

        private TimeRangeItem? _timeRangeType;

        /// <summary>
        /// Defaults to TwoWeeks when neither the field nor the settings hold a value. The setter
        /// updates the dates through SetTempTimeRange, then saves the preset.
        /// </summary>
        public TimeRangeItem TimeRangeType
        {
            get
            {
                return _timeRangeType ?? _settings.ReportsTimeRangeType ?? TimeRangeItem.TwoWeeks;
            }
            set
            {
                SetTempTimeRange(value);

                _settings.ReportsTimeRangeType = value;
            }
        }

        /// <summary>
        /// Gives a separate stored grid layout per node kind. An Exchange node yields
        /// "Reports.ReportsView_Exchange"; Exchange is checked first, so it wins over the
        /// Windows/Linux/Mac/Android check.
        /// </summary>
        public string GridSettingsName
        {
            get
            {
                var prefix = "Shared";
                if (CurrentTreeItem != null && CurrentTreeItem.Current.Type.IsExchangeNode())
                {
                    prefix = "Exchange";
                }
                else if (CurrentTreeItem != null && CurrentTreeItem.Current.Type.IsWindowsLinuxMacAndroidNode())
                {
                    prefix = "WindowsLimaAndroid";
                }

                return $"Reports.ReportsView_{prefix}";
            }
        }

        public ObservableCollection<ReportItemViewModel> Items
        {
            get { return _items; }
        }

        public IList<ReportItemViewModel> SelectedReportItems
        {
            get { return _selectedItems; }
        }

        private ClientTreeSelectEventParam _currentTreeSelectEventParam;

        public ClientTreeSelectEventParam CurrentTreeItem
        {
            get { return _currentTreeSelectEventParam; }
            private set
            {
                _currentTreeSelectEventParam = value;
                NotifyPropertyChanged("CurrentTreeItem");
            }
        }

        /// <summary>
        /// Has no local copy: the value is read from and written to the settings directly, and the
        /// menu checkmark with the same tag is kept in step.
        /// </summary>
        public bool HideDependentReports
        {
            get
            {
                return _settings.ReportFilterHideDependent;
            }
            set
            {
                if (_settings.ReportFilterHideDependent != value)
                {
                    _settings.ReportFilterHideDependent = value;
                    NotifyPropertyChanged("HideDependentReports");

                    DefaultMenu.SetCheckedTag("HideDependentReports", value);
                }
            }
        }

        /// <summary>
        /// Stays null until set, so the getter falls back to the saved setting.
        /// </summary>
        private bool? _hideReadReports;

        public bool HideReadReports
        {
            get
            {
                return _hideReadReports ?? _settings.ReportFilterHideRead;
            }
            set
            {
                // While the field is still null, any value counts as a change, even one equal to
                // the saved setting.
                if (_hideReadReports != value)
                {
                    _hideReadReports = value;
                    _settings.ReportFilterHideRead = value;
                    NotifyPropertyChanged("HideReadReports");

                    DefaultMenu.SetCheckedTag("HideReadReports", value);
                }
            }
        }

        private bool IsMailNode
        {
            get
            {
                return CurrentTreeItem != null &&
                       (CurrentTreeItem.Current.Type.IsExchangeNode() ||
                        CurrentTreeItem.Current.Type.IsPostfixNode() ||
                        CurrentTreeItem.Current.Type == NgObjectType.Server ||
                        CurrentTreeItem.Current.Type == NgObjectType.Client ||
                        CurrentTreeItem.Current.Type == NgObjectType.Group
                        );
            }
        }

        /// <summary>
        /// True only when at least one item is selected and every selected item comes from Spam or
        /// SmartScreening. For example, two spam items out of three selected gives 2 != 3, so
        /// false. An empty selection matches 0 == 0 but is rejected by the count check.
        /// </summary>
        private bool IsAntiSpamReportSelected()
        {
            if (_selectedItems != null)
            {
                if (_selectedItems.Count(n => n.Sender == TabReport.Sender.Spam || n.Sender == TabReport.Sender.SmartScreening) ==
                    _selectedItems.Count)
                {
                    return _selectedItems.Count >= 1;
                }
            }

            return false;
        }

        public bool EmailSenderAddressVisible
        {
            // Both mail columns default to visible, but they are shown only on mail-related nodes.
            get { return GetValue<bool>("EmailSenderAddressVisible", true) && IsMailNode; }
            set { SetValue("EmailSenderAddressVisible", value); }
        }

        public bool SpamProbabilityVisible
        {
            get { return GetValue<bool>("SpamProbabilityVisible", true) && IsMailNode; }
            set { SetValue("SpamProbabilityVisible", value); }
        }

        public MenuItemModel DefaultMenu { get; private set; }

        /// <summary>
        /// Built again on each read, in this order: Refresh, the default menu items, export, print,
        /// read/unread, then details. CurrentTreeItem must be set whenever DefaultMenu has
        /// children.
        /// </summary>
        public ObservableCollectionEx<MenuItemModel> ContextMenu
        {
            get
            {
                _contextMenu.Clear();
                _contextMenu.Add(new MenuItemModel("Id-Common.Refresh", ResCommon.Get("Common.Refresh"),
                    RefreshViewCommand));

                string baseHeader = String.Empty;
                foreach (var menuItem in DefaultMenu.Children)
                {
                    // baseHeader holds the text of the item added just before. So when
                    // Windows/Linux/Mac nodes are selected, the three exception entries go
                    // directly after the delete-file item, but only if another default item
                    // follows it.
                    if (CurrentTreeItem.SelectedWindowsLinuxMacNodes.Any() && 
                        baseHeader == Res.Get("ReportsView.mnuDeleteFile"))
                    {
                        _contextMenu.Add(new MenuItemModel("Id-ReportsView.toolTipDefineAsGuardException", Res.Get("ReportsView.toolTipDefineAsGuardException"), AddGuardExceptionCommand));
                        _contextMenu.Add(new MenuItemModel("Id-ReportsView.toolTipDefineAsExploitException", Res.Get("ReportsView.toolTipDefineAsExploitException"), AddToExploitWhitelistCommand));
                        _contextMenu.Add(new MenuItemModel("Id-ReportsView.toolTipDefineAsRansomwareException", Res.Get("ReportsView.toolTipDefineAsRansomwareException"), AddToRansomwareWhitelistCommand));
                    }

                    _contextMenu.Add(menuItem);
                    baseHeader = menuItem.Text;
                }

                _contextMenu.Add(new MenuItemModel("Id-ReportsView.mnuItemExportReports",
                    Res.Get("ReportsView.mnuItemExportReports"), ExportReportsCommand));
                _contextMenu.Add(new MenuItemModel("Id-Common.Print", ResCommon.Get("Common.Print"), PrintCommand));

                _contextMenu.Add(new MenuItemModel());

                _contextMenu.Add(new MenuItemModel("Id-Common.mnuItemMarkAsRead", ResCommon.Get("Common.mnuItemMarkAsRead"), MarkAsReadCommand));
                _contextMenu.Add(new MenuItemModel("Id-Common.mnuItemMarkAsUnread", ResCommon.Get("Common.mnuItemMarkAsUnread"), MarkAsUnreadCommand));
                _contextMenu.Add(new MenuItemModel());

                _contextMenu.Add(new MenuItemModel("Id-Common.mnuDetails", ResCommon.Get("Common.mnuDetails"),
                    ShowDetailsCommand));

                return _contextMenu;
            }
        }

        #endregion

        #region IAttachable members

        /// <summary>
        /// Undoes the subscription added in Attach, so a detached view no longer reacts to requests
        /// to select a module.
        /// </summary>
        public override void Dettach()
        {
            base.Dettach();

            _messenger.Unsubscribe<RequestModuleSelectEvent>(OnNotificationBarRequestEvent);
        }

        /// <summary>
        /// Subscribes and announces this view's default menu before the base attach runs.
        /// </summary>
        public override void Attach()
        {
            _messenger.Subscribe<RequestModuleSelectEvent>(OnNotificationBarRequestEvent);

            _messenger.Publish(new CustomMenuChangeEvent(CustomMenuType.DefaultMenu, DefaultMenu), false);

            base.Attach();
        }

        #endregion IAttachable members 
        #region Private methods

        /// <summary>
        /// Starts from the shared column list. Mail nodes replace it with a list that adds
        /// SpamLevel and EmailSenderAddress before Comment.
        /// </summary>
        private void SetColumns()
        {
               UsedColumns.ReplaceRange(new List<string>
                       {
                           "ServerName", "Alias", "MachineNameAlias", "Tenant.Name", "Date",
                           "SenderString", "VirusName", "ContentDetails", "Folder", "UserName", "Sha256", "Comment"
                       });
            if (IsMailNode)
            {
                UsedColumns.ReplaceRange(new List<string>
                       {
                           "ServerName", "Alias", "MachineNameAlias", "Tenant.Name", "Date", "SenderString",
                           "VirusName", "ContentDetails", "Folder", "UserName", "Sha256", "SpamLevel", "EmailSenderAddress", "Comment"
                       });

            }
        }

        /// <summary>
        /// Same truncation as the DateFrom setter, but the settings are not written, so the change
        /// lasts only for this instance.
        /// </summary>
        private void SetTempDateFrom(DateTime? value)
        {
            if (value != null)
            {
                _dateFrom = new DateTime(value.Value.Year, value.Value.Month, value.Value.Day);
            }
            else
            {
                _dateFrom = null;
            }

            NotifyPropertyChanged("TimeRangeText", "DateFrom");
        }

        private void SetTempDateTo(DateTime? value)
        {
            if (value != null)
            {
                _dateTo = new DateTime(value.Value.Year, value.Value.Month, value.Value.Day, 23, 59, 59, 999);
            }
            else
            {
                _dateTo = null;
            }

            NotifyPropertyChanged("TimeRangeText", "DateTo");
        }

        /// <summary>
        /// Does nothing if the preset is unchanged and, like the helpers it calls, does not save.
        /// Today sets only the end, leaving the previous start in place. Other presets take the
        /// start from DateTimeHelper and clear the end, which the DateTo getter then refills with
        /// the end of today. Custom leaves both dates as they are.
        /// </summary>
        public void SetTempTimeRange(TimeRangeItem value)
        {
            if (_timeRangeType != value)
            {
                _timeRangeType = value;
                NotifyPropertyChanged("TimeRangeType", "TimeRangeText");

                if (value != TimeRangeItem.Custom)
                {
                    if (value == TimeRangeItem.Today)
                    {
                        SetTempDateTo(DateTime.Now);
                    }
                    else
                    {
                        SetTempDateFrom(DateTimeHelper.GetTime(value));
                        SetTempDateTo(null);
                    }
                }
            }
        }
        /// <summary>
        /// Turns the read filter on for this instance only; the saved setting is not changed.
        /// </summary>
        public void SetHideReadReport()
        {
            _hideReadReports = true;
            NotifyPropertyChanged("HideReadReports");
            DefaultMenu.SetCheckedTag("HideReadReports", true);
        }
    }
        #endregion
}
