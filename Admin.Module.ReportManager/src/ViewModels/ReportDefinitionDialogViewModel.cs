/*
 * Backs the dialog for creating or editing a report definition, covering title, tenant,
 * recipients, modules and the run schedule. One of the two Init overloads must run before use: the
 * first starts a blank definition and loads mail groups and languages asynchronously, and the
 * second fills every field from a definition already loaded. The tenant choice drives the mail
 * group list, because each change rebuilds the group view models from _mailGroupItems, and ticking
 * any group revalidates the recipient rules. Module and mail option edits run through child
 * dialogs shown by the visualizer service. GetNewScheduleItem and Preview turn the current state
 * back into a schedule item or a server-rendered preview.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Dalnolio.AntiVirus.Business.Admin.Controls.Converters;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Controls.Resources;
using Dalnolio.AntiVirus.Business.Admin.Controls.TriggerActions;
using Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Reportschedule;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Tenant;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Extensions;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services.UIVisualizerService;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Module.ReportManager.Dialogs;
using Dalnolio.AntiVirus.Business.Admin.Module.ReportManager.Resources;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;
using ControlsRes = Dalnolio.AntiVirus.Business.Admin.Controls.Resources.Res;
using Res = Dalnolio.AntiVirus.Business.Admin.Module.ReportManager.Resources.Res;

namespace Dalnolio.AntiVirus.Business.Admin.Module.ReportManager.ViewModels
{
    [Export(typeof (IReportDefinitionDialogViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class ReportDefinitionDialogViewModel : ValidationViewModel, IReportDefinitionDialogViewModel, IDialogViewModel
    {
        private readonly IAdminServiceProvider _adminService;
        private readonly IUIVisualizerService _uiVisualizer;
        private readonly IAdminServiceSettings _serviceSettings;
        private readonly IAdminSettings _settings;
        /// <summary>
        /// Pseudo id for the standard tenant, which exists only in super-user mode. Preview sends
        /// it to the server as null, and a definition loaded with a null TenantId is mapped back to
        /// it.
        /// </summary>
        private const long IdForStandardTenant = -1;
        /// <summary>
        /// Set by each Init overload and passed to the module dialogs and to the mail group
        /// refetch. The editing overload narrows it to the definition's own server.
        /// </summary>
        private List<string> _serverNames;

        /// <summary>
        /// The dialog view, created once in the constructor with this instance as its DataContext.
        /// </summary>
        public Control View { get; private set; }

        public ICommand AddModuleCommand { get; private set; }
        public ICommand RemoveModuleCommand { get; private set; }
        public ICommand EditModuleCommand { get; private set; }
        public ICommand EditMailGroupsCommand { get; private set; }


        [Rule(typeof (Res), "ReportDefinitionDialog.ProvideRecipient")]
        public ObservableCollectionEx<MailGroupItemViewModel> MailGroups
        {
            // Exposes MailGroupsItemSource under the name the recipient rule is registered for.
            get { return MailGroupsItemSource; }
        }

        [Rule(typeof (Res), "ReportDefinitionDialog.ProvideRecipient")]
        public string AdditionalRecipients
        {
            get { return GetValue<string>(); }
            set
            {
                // Both properties are validated and notified, because they share one rule: either
                // typed addresses or a ticked group satisfies it.
                SetValue(value);
                Validate("AdditionalRecipients", "MailGroups");
                NotifyPropertyChanged("AdditionalRecipients", "MailGroups");
            }
        }

        [Rule(typeof (Res), "ReportDefinitionDialog.ProvideModule")]
        public ObservableCollectionEx<ReportModuleDefinitionViewModel> Modules
        {
            // Reads through to the current ReportItem, so after ReportItem is replaced the
            // bindings need a "Modules" notification to pick up the new collection.
            get { return ReportItem.Modules; }
        }

        public ReportDefinitionViewModel ReportItem
        {
            get
            {
                // When no value has been stored yet, a default definition in the UI language is
                // supplied.
                return GetValue(new ReportDefinitionViewModel(ReportDefinition.GetDefault(_settings.UiLanguage)));
            }
            set { SetValue(value); }
        }

        public bool MailGroupsEnabled
        {
            get { return GetValue(false); }
            set
            {
                // The edit command's can-execute depends on this flag, so it is re-queried only
                // when SetValue returns true.
                if (SetValue(value))
                    EditMailGroupsCommand.RaiseCanExecuteChanged();
            }
        }

        [LocalizableRequired(typeof(Res), "ReportDefinitionDialog.msgProvideTitle")]
        public string Title
        {
            get { return ReportItem.Title; }
            set
            {
                // Writes through to ReportItem, and notifies only when the text really differs.
                if (value != ReportItem.Title)
                {
                    ReportItem.Title = value;
                    NotifyPropertyChanged("Title");
                }
            }
        }

        public bool IsEditable
        {
            get { return !ReportItem.IsReadOnly; }
        }

        public Dictionary<DayOfWeek, string> WeekDays
        {
            get
            {
                // A new dictionary with localized names is built on each read, ordered Monday
                // through Sunday.
                return new Dictionary<DayOfWeek, string>
                {
                    {DayOfWeek.Monday, ResHelper<ControlsRes>.Get("Common.Monday")},
                    {DayOfWeek.Tuesday, ResHelper<ControlsRes>.Get("Common.Tuesday")},
                    {DayOfWeek.Wednesday, ResHelper<ControlsRes>.Get("Common.Wednesday")},
                    {DayOfWeek.Thursday, ResHelper<ControlsRes>.Get("Common.Thursday")},
                    {DayOfWeek.Friday, ResHelper<ControlsRes>.Get("Common.Friday")},
                    {DayOfWeek.Saturday, ResHelper<ControlsRes>.Get("Common.Saturday")},
                    {DayOfWeek.Sunday, ResHelper<ControlsRes>.Get("Common.Sunday")}
                };
            }
        }

        public DayOfWeek WeekDay { get; set; } = DayOfWeek.Monday;

        /// <summary>
        /// Day-of-month choices 1 to 31. MonthDay starts at 1.
        /// </summary>
        public List<int> MonthDays { get; } = Enumerable.Range(1, 31).ToList();

        private int _monthDay = 1;
        public int MonthDay
        {
            get { return _monthDay; }
            set
            {
                if (value != _monthDay)
                {
                    _monthDay = value;
                    NotifyPropertyChanged("MonthDay");
                }
            }
        }

        public int SelectedTabIndex
        {
            get { return GetValue(0); }
            set
            {
                SetValue(value);
            }
        }

        public DateTime SelectedDate
        {
            get { return GetValue(DateTime.Now); }
            // SelectedDay and SelectedTime are both derived from this value, so they are notified
            // with it.
            set { SetValue(value); NotifyPropertyChanged("SelectedDay", "SelectedTime"); }
        }

        /// <summary>
        /// The date part of SelectedDate, as the date picker sets it; the time of day is kept.
        /// </summary>
        public DateTime SelectedDay
        {
            get { return SelectedDate.Date; }
            set { SelectedDate = value.Date + SelectedDate.TimeOfDay; }
        }

        /// <summary>
        /// The time of day of SelectedDate, which gives the schedule its hour and minute; the date
        /// is kept.
        /// </summary>
        public DateTime SelectedTime
        {
            get { return SelectedDate; }
            set { SelectedDate = SelectedDate.Date + value.TimeOfDay; }
        }

        public string MinDate
        {
            get
            {
                return GetMinDate();
            }
        }

        public bool IsBusy
        {
            get { return GetValue(false); }
            set { SetValue(value); }
        }

        public bool UIEnabled
        {
            get { return GetValue(true); }
            set { SetValue(value); }
        }

        public Days DaysOfWeek
        {
            // When no value has been stored yet, the flags cast from 0x7F are the default.
            get { return GetValue((Days) 0x7F); }
            // Each day check box reads from these flags, so all seven are notified on any change.
            set { SetValue(value); NotifyPropertyChanged("IsMonday", "IsTuesday", "IsWednesday", "IsThursday", "IsFriday", "IsSaturday", "IsSunday"); }
        }

        /// <summary>
        /// One check box per day of DaysOfWeek, the days a weekly schedule runs on.
        /// </summary>
        public bool IsMonday { get { return IsDay(Days.Monday); } set { SetDay(Days.Monday, value); } }
        public bool IsTuesday { get { return IsDay(Days.Tuesday); } set { SetDay(Days.Tuesday, value); } }
        public bool IsWednesday { get { return IsDay(Days.Wednesday); } set { SetDay(Days.Wednesday, value); } }
        public bool IsThursday { get { return IsDay(Days.Thursday); } set { SetDay(Days.Thursday, value); } }
        public bool IsFriday { get { return IsDay(Days.Friday); } set { SetDay(Days.Friday, value); } }
        public bool IsSaturday { get { return IsDay(Days.Saturday); } set { SetDay(Days.Saturday, value); } }
        public bool IsSunday { get { return IsDay(Days.Sunday); } set { SetDay(Days.Sunday, value); } }

        private bool IsDay(Days day) => (DaysOfWeek & day) != 0;

        /// <summary>
        /// Sets or clears one flag and goes through the DaysOfWeek setter, so every check box
        /// refreshes. Unticking Monday, for example, computes DaysOfWeek &amp; ~Days.Monday.
        /// </summary>
        private void SetDay(Days day, bool value) => DaysOfWeek = value ? DaysOfWeek | day : DaysOfWeek & ~day;

        /// <summary>
        /// The value must be IdForStandardTenant or the id of an entry in Tenants, otherwise First
        /// throws. Setting it also renames the tenant and rebuilds the mail group list for that
        /// tenant.
        /// </summary>
        public long? SelectedTenantId
        {
            get
            {
                return ReportItem.TenantId;
            }

            set
            {
                ReportItem.TenantId = value;
                NotifyPropertyChanged("SelectedTenantId");

                SelectedTenantName = value == IdForStandardTenant
                    ? ResHelper<ControlsRes>.Get("Common.DefaultTenant")
                    : Tenants.First(t => t.Id == value).Name;

                OnRefreshMailGroups();
            }
        }

        public string SelectedTenantName
        {
            get
            {
                return ReportItem.SelectedTenantName;
            }
            set
            {
                ReportItem.SelectedTenantName = value;
                NotifyPropertyChanged("SelectedTenantName");
            }
        }

        public bool IsMoreThanOneTenantAvailable
        {
            // In super-user mode the standard tenant counts too, so one real tenant plus the
            // pseudo tenant already gives 2.
            get { return Tenants.Count > 1; }
        }

        public bool IsSuperUserMode
        {
            get { return _settings.IsSuperUserMode; }
        }

        /// <summary>
        /// Every mail group received from the server. OnRefreshMailGroups filters this list into
        /// MailGroupsItemSource for the selected tenant.
        /// </summary>
        private List<MailGroupItem> _mailGroupItems = new List<MailGroupItem>();

        public ObservableCollectionEx<TenantItem> Tenants { get; } = new ObservableCollectionEx<TenantItem>();

        public ObservableCollectionEx<ComboBoxEntry> LanguageItems { get; } = new ObservableCollectionEx<ComboBoxEntry>();
        public ObservableCollectionEx<MailGroupItemViewModel> MailGroupsItemSource { get; } = new ObservableCollectionEx<MailGroupItemViewModel>();
        public ObservableCollectionEx<ComboBoxEntry> FormatItems { get; } = new ObservableCollectionEx<ComboBoxEntry>();
        public ObservableCollectionEx<ReportModuleDefinitionViewModel> SelectedModules { get; } = new ObservableCollectionEx<ReportModuleDefinitionViewModel>();

        [ImportingConstructor]
        public ReportDefinitionDialogViewModel(IAdminServiceProvider adminService, IUIVisualizerService uiVisualizer, IAdminSettings settings, IAdminServiceSettings serviceSettings)
        {
            this._adminService = adminService;
            this._uiVisualizer = uiVisualizer;
            this._settings = settings;
            this._serviceSettings = serviceSettings;
            AddModuleCommand = new DelegateCommand(OnAddModule);
            // Remove needs at least one selected module. Edit needs exactly one, and the edition
            // must allow it.
            RemoveModuleCommand = new DelegateCommand(OnRemoveModule, _ => SelectedModules.Any());
            EditModuleCommand = new DelegateCommand(OnEditModule, _ => SelectedModules.Count == 1 && SelectedModules.First().AllowedDueToEdition);
            EditMailGroupsCommand = new DelegateCommand(OnEditMailOptions, _ => MailGroupsEnabled);

            // At least one module is required.
            AddRule("Modules", new ValidateRule(() => Modules.Count > 0));

            // Valid when the recipient text, split on whitespace, commas and semicolons, has any
            // token containing '@', or when any group is ticked. Text such as " ;, " gives no
            // tokens, so it passes only with a ticked group.
            AddRule("MailGroups", new ValidateRule(() => (AdditionalRecipients ?? string.Empty).
                Split(new[] {'\r', '\n', '\t', ',', ';', ' '}, StringSplitOptions.RemoveEmptyEntries).
                Count(s => s.Contains('@')) > 0 || MailGroupsItemSource.Any(item => item.IsSelected)));
            // The same check is registered under the recipient text so that both fields show the
            // same error state.
            AddRule("AdditionalRecipients", new ValidateRule(() => (AdditionalRecipients ?? string.Empty).
                Split(new[] {'\r', '\n', '\t', ',', ';', ' '}, StringSplitOptions.RemoveEmptyEntries).
                Count(s => s.Contains('@')) > 0 || MailGroupsItemSource.Any(item => item.IsSelected)));


            View = new ReportDefinitionDialog { DataContext = this };
        }

        private void OnAddModule(object obj)
        {
            // Opens the module dialog with no module to edit, and the dialog starts from the
            // current servers and tenant.
            _uiVisualizer.ShowDialogModel<IReportModuleDialogViewModel>(this, new DialogOptions
            {
                IsGlobalScrollViewerEnabled = false,
                AllowResize = true,
                Title = ResHelper<Res>.Get("ReportModuleDialog.TitleNew"),
                Init = o => (o as ReportModuleDialogViewModel)?.Init(_serverNames, SelectedTenantId, null),
                Buttons = new[] {DialogButton.OK, DialogButton.Cancel},
                Click = (o, b) =>
                {
                    // Cancel closes the dialog with no change. An invalid module returns false and
                    // nothing is added.
                    if (!b.IsCommit()) return true;
                    var vm = o as ReportModuleDialogViewModel;
                    if (!vm.SelectedModule.IsValid())
                        return false;
                    ReportItem.Modules.Add(new ReportModuleDefinitionViewModel(
                        new ReportModuleDefinition
                        {
                            ModuleInfo = vm.SelectedModule.GetReportModuleInfo(),
                            ModuleSettings = vm.SelectedModule.GetReportModuleSettings()
                        }));
                    // Adding a module can clear the "no modules" error, so the rule is rerun.
                    Validate("Modules");
                    NotifyPropertyChanged("Modules");
                    return true;
                }
            });
        }

        private void OnRemoveModule(object args)
        {
            var kea = args as MapKeyboardEventArgs;
            // Keyboard events other than Delete are ignored. Any other argument, such as from a
            // button, goes straight to the confirmation.
            if (kea != null && kea.Key != Key.Delete)
                return;

            _uiVisualizer.ShowYesNo(ResHelper<ControlsRes>.Get("Common.ConfirmDelete"), CustomDialogIcons.Question, a =>
                {
                    if (a == CustomDialogResults.Yes)
                    {
                        // Removes every selected module, but only after the user answers Yes.
                        ReportItem.Modules.RemoveRange(SelectedModules);
                    }
                });

            Validate("Modules");
            NotifyPropertyChanged("Modules");
        }

        private void OnEditModule(object obj)
        {
            _uiVisualizer.ShowDialogModel<IReportModuleDialogViewModel>(this, new DialogOptions
            {
                IsGlobalScrollViewerEnabled = false,
                AllowResize = true,
                Title = ResHelper<Res>.Get("ReportModuleDialog.TitleEdit"),
                Init = o => (o as ReportModuleDialogViewModel)?.Init(_serverNames, SelectedTenantId, SelectedModules.First()),
                Buttons = new[] {DialogButton.OK, DialogButton.Cancel},
                Click = (o, b) =>
                {
                    if (!b.IsCommit()) return true;
                    var vm = o as ReportModuleDialogViewModel;
                    if (!vm.SelectedModule.IsValid())
                        return false;
                    SelectedModules.First().ReportModuleDefinition.ModuleInfo = vm.SelectedModule.GetReportModuleInfo();
                    // The settings are stored as a deep clone, while the module info is assigned
                    // as returned.
                    SelectedModules.First().ReportModuleDefinition.ModuleSettings = vm.SelectedModule.GetReportModuleSettings().DeepClone();
                    // The entry's own change notification lets the module list redraw the edited
                    // entry.
                    SelectedModules.First().NotifyChange();
                    Validate("Modules");
                    NotifyPropertyChanged("Modules");
                    return true;
                }
            });
        }

        public bool IsValid
        {
            get
            {
                // Both groups are validated before any early return, so the errors on both tabs
                // are refreshed.
                var parameterValid = Validate("Title", "MailGroups", "AdditionalRecipients");
                var reportValid = Validate("Modules");
                
                // The getter switches tabs as a side effect. On tab 0 with valid parameters but no
                // modules, it moves to tab 1 and returns false. On tab 1 the same happens the
                // other way round. Any other tab index skips the checks and returns true.
                switch (SelectedTabIndex)
                {
                    case 0:
                    if (!parameterValid)
                        return false;
                    if (!reportValid)
                    {
                        SelectedTabIndex = 1;
                        return false;
                    }

                    break;

                    case 1:
                    if (!reportValid)
                        return false;

                    if (!parameterValid)
                    {
                        SelectedTabIndex = 0;
                        return false;
                    }

                    break;
                }
                return true;

            }
        }

        public void Init(List<string> serverNames, ObservableCollectionEx<TenantItem> tenants)
        {
            // The pseudo tenant is added before the sorted real tenants, so in super-user mode it
            // is first and becomes the initial selection.
            if (IsSuperUserMode)
                AddStandardTenant();

            Tenants.AddRange(SortTenants(tenants));

            // The callback fills _mailGroupItems and languages later. It rebuilds the group list
            // for whichever tenant is selected by then, and then clears IsBusy.
            _adminService.InvokeAsync<List<string>, GetNewReportDefinitionDataResult>(c => c.BeginGetNewReportDefinitionData, c => c.EndGetNewReportDefinitionData,
                serverNames, (r =>
                {
                    _mailGroupItems = r.MailGroupItems;
                    OnRefreshMailGroups();

                    foreach (var l in r.AvailableLanguages)
                        LanguageItems.Add(new ComboBoxEntry(l, LanguageCodeConverter.Convert(l)));

                    IsBusy = false;
                }));

            // ReportItem is replaced before SelectedTenantId is set, because that setter writes
            // the tenant into the current ReportItem.
            ReportItem = new ReportDefinitionViewModel(ReportDefinition.GetDefault(_settings.UiLanguage));
            IsDirtyValidation = false;
            // Mail group editing is enabled only when exactly one server is targeted.
            MailGroupsEnabled = serverNames.Count == 1;
            _serverNames = serverNames;

            // Tenants must not be empty here, otherwise First throws.
            SelectedTenantId = Tenants.First().Id; // Necessary for the MailGroup list management
        }

        private void OnMailGroupItemPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only the tick state matters for the recipient rules. Other property changes are
            // ignored.
            if (e.PropertyName == "IsSelected")
            {
                Validate("MailGroups", "AdditionalRecipients");
                NotifyPropertyChanged("MailGroups", "AdditionalRecipients");
            }
        }

        public void Init(List<string> serverNames, ObservableCollectionEx<TenantItem> tenants, GetReportDefinitionResult p)
        {
            if (IsSuperUserMode)
                AddStandardTenant();

            Tenants.AddRange(SortTenants(tenants));

            IsBusy = true;
            _mailGroupItems = p.AvailableMailGroups;
            // Fields stay enabled only if the definition's server is in write mode.
            UIEnabled = _serviceSettings.HasWriteMode(p.ReportDefinition.ServerName);

            // A definition without a tenant is shown as the standard tenant.
            var tenantId = p.ReportDefinition.TenantId ?? IdForStandardTenant;


            foreach (var l in p.AvailableLanguages)
                LanguageItems.Add(new ComboBoxEntry(l, LanguageCodeConverter.Convert(l)));

            // The definition replaces ReportItem before the tenant and recipients are applied,
            // since their setters write into it.
            ReportItem = new ReportDefinitionViewModel(p.ReportDefinition);
            SelectedTenantId = tenantId;
            AdditionalRecipients = p.AdditionalRecipients;

            var usedMailGroups = p.UsedMailGroups;
            // The items were subscribed when SelectedTenantId rebuilt them, so each one set here
            // revalidates the recipients.
            foreach (var item in MailGroupsItemSource)
            {
                if (usedMailGroups.Contains(item.ID))
                {
                    item.IsSelected = true;
                }
                else
                {
                    item.IsSelected = false;
                }
            }


            // Title and Modules read through ReportItem, so they are notified once it has been
            // replaced.
            NotifyPropertyChanged("Title", "Modules");
            ReportScheduleItemParam r = default(ReportScheduleItemParam);
            // Parsing according to the definition's schedule type fills only some of the values.
            // Each one below is applied only if it is present, and the rest keep their defaults.
            p.Schedule.Parse(ReportItem.ScheduleType, out r);

            if (r.Date.HasValue)
                SelectedDate = r.Date.Value;
            if (r.Days.HasValue)
                DaysOfWeek = r.Days.Value;
            if (r.DayOfWeek.HasValue)
                WeekDay = r.DayOfWeek.Value;
            
            if (r.DayOfMonth.HasValue)
                MonthDay = r.DayOfMonth.Value;

            IsBusy = false;
            IsDirtyValidation = false;
            // From now on, module dialogs and mail group refetches use only the definition's own
            // server.
            _serverNames = new List<string> {p.ReportDefinition.ServerName};
            MailGroupsEnabled = true;
        }

        public ReportScheduleItem GetNewScheduleItem()
        {
            var item = new ReportScheduleItem();
            // All four schedule values are passed together with the schedule type, whatever that
            // type is.
            item.Update(ReportItem.ScheduleType, new ReportScheduleItemParam
            {
                Date = SelectedDate,
                DayOfMonth = MonthDay,
                DayOfWeek = WeekDay,
                Days = DaysOfWeek
            });
            return item;
        }

        private void OnEditMailOptions(object obj)
        {
            _uiVisualizer.ShowDialogModel<IMailOptionsDialogViewModel>(this, new DialogOptions
            {
                Buttons = new[] {DialogButton.OK, DialogButton.Cancel},
                Title = ResHelper<ControlsRes>.Get("MailOptionsDialog.Title"),
                Init = o => (o as MailOptionsDialogViewModel)?.Init(
                    Tenants.Where(t => (t.Id != IdForStandardTenant) &&
                                       (t.Id == SelectedTenantId || SelectedTenantId == IdForStandardTenant)).ToArray()),
                Click = (o, b) =>
                {
                    if (!b.IsCommit()) return true;
                    var vm = o as MailOptionsDialogViewModel;
                    // Invalid settings return false and nothing is saved.
                    if (!vm.Settings.IsValid)
                        return false;
                        
                    // After saving, the groups are fetched again for the current servers. The
                    // ticks are carried over by IDParam, and the list is rebuilt for the selected
                    // tenant.
                    vm.Save(() =>
                    {
                        _adminService.InvokeAsync<List<string>, List<MailGroupItem>>(c => c.BeginGetMailGroupItems, c => c.EndGetMailGroupItems,
                            _serverNames,
                            (r =>
                            {
                                // The ticked ids are collected before ReplaceRange discards the
                                // old view models.
                                var selected = MailGroupsItemSource.Where(m => m.IsSelected).Select(m => m.IDParam).ToList();
                                MailGroupsItemSource.ReplaceRange(r.Select(item => new MailGroupItemViewModel(item)));
                                _mailGroupItems.ReplaceRange(r);
                                foreach (var m in MailGroupsItemSource)
                                {
                                    if (selected.Contains(m.IDParam))
                                        m.IsSelected = true;
                                    m.PropertyChanged += OnMailGroupItemPropertyChanged;
                                }

                                OnRefreshMailGroups();
                            }));
                    });
                    // The recipient rules are rerun as soon as the dialog is committed, whether or
                    // not the refetch has finished.
                    Validate("MailGroups", "AdditionalRecipients");
                    NotifyPropertyChanged("MailGroups", "AdditionalRecipients");
                    return true;
                }
            });
        }

        internal void Preview(List<string> selectedServers)
        {
            // Calling IsValid may switch the tab to the one holding the errors. An invalid
            // definition sends nothing.
            if (IsValid)
            {
                // The pseudo id is sent as null in a copy, so the dialog keeps the standard
                // tenant selected.
                var reportDefinition = ReportItem.ReportDefinition.DeepClone();
                if (reportDefinition.TenantId == IdForStandardTenant)
                    reportDefinition.TenantId = null;

                IsBusy = true;
                _adminService.InvokeAsync<GetReportDefinitionPreviewParam, string>(c => c.BeginGetReportDefinitionPreview, c => c.EndGetReportDefinitionPreview,
                    new GetReportDefinitionPreviewParam
                    {
                        ReportDefinition = reportDefinition,
                        ServerNames =
                            string.IsNullOrEmpty(ReportItem.ReportDefinition.ServerName)
                                ? selectedServers
                                : new List<string> {ReportItem.ReportDefinition.ServerName }
                    },
                    (html =>
                    {
                        _uiVisualizer.ShowDialogModel<IHtmlPreviewDialogViewModel>(this, new DialogOptions
                        {
                            AllowResize = true,
                            Buttons = new[] {DialogButton.Out},
                            Init = m => (m as IHtmlPreviewDialogViewModel)?.Init(html),
                            Title = ResHelper<ControlsRes>.Get("Common.Preview")
                        });
                        // IsBusy is cleared only in the reply callback, after the preview dialog
                        // has been shown.
                        IsBusy = false;
                    }));
            }
        }

        private void AddStandardTenant()
        {
            Tenants.Add(new TenantItem { Id = IdForStandardTenant, Name = ResHelper<ControlsRes>.Get("Common.DefaultTenant") });
            // Tenants.Count has changed, so this computed flag needs its own notification.
            NotifyPropertyChanged("IsMoreThanOneTenantAvailable");
        }

        private IOrderedEnumerable<TenantItem> SortTenants(ObservableCollectionEx<TenantItem> tenants)
        {
            // The ordering is deferred and runs when AddRange enumerates the result, sorting by
            // Name.
            return tenants.OrderBy(x => x.Name);
        }

        /// <summary>
        /// With no tenant selected (null), only groups whose TenantId is null match the first
        /// clause.
        /// </summary>
        private void OnRefreshMailGroups()
        {
            // For a concrete tenant only its own groups are listed; for the standard tenant every
            // group with a non-null TenantId is listed. The list is rebuilt with new view models
            // each time, each watched so that ticking it revalidates the recipients.
            MailGroupsItemSource.ReplaceRange(
                _mailGroupItems.Where(e => e.TenantId == SelectedTenantId || (e.TenantId != null && SelectedTenantId == IdForStandardTenant)).Select(item => CreateMailGroupItemViewModel(item))
            );
        }

        private string GetMinDate()
        {
            // The current month, day and year are joined as two-digit month, two-digit day and
            // four-digit year with "/" between them, in that order regardless of culture. Day 5 of
            // month 3, for example, starts "03/05/".
            var month = DateTime.Now.ToString("MM");          
            var day = DateTime.Now.ToString("dd");
            var year = DateTime.Now.ToString("yyyy");

            return month + "/" + day + "/" + year;
        }

        private MailGroupItemViewModel CreateMailGroupItemViewModel(MailGroupItem item)
        {
            var converter = new TenantNameConverter();
            var vm = new MailGroupItemViewModel(item);
            // In super-user mode, groups that belong to a real tenant get the tenant's name added
            // in parentheses, since groups of several tenants can be listed together.
            if (IsSuperUserMode && item != null && item.TenantId != null && item.TenantId != IdForStandardTenant)
                vm.MailGroupName = vm.MailGroupName + " (" + converter.GetNameFromTenants(item.TenantId, Tenants) + ")";
            // Every view model is subscribed when created, so ticking any listed group revalidates
            // the recipient rules.
            vm.PropertyChanged += OnMailGroupItemPropertyChanged;
            return vm;
        }
    }
}
