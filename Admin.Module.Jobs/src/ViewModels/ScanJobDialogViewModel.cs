/*
 * Backs the dialog for creating or editing a scan job. MEF exports it, and its constructor builds
 * the view with itself as the data context. Init must run before the dialog is used. It records
 * the client-tree selection, derives the Linux and light-agent flags, and fills the action lists,
 * which depend on those flags. It also seeds the weekday from the job's interval. Finally it asks
 * the admin service whether the selected clients contain CloseGap clients and, if they do, drops
 * the OnlyB engine option. The properties translate between combo-box values and the job's
 * ScanParam, Interval and date fields. IsValid writes the chosen weekday back before checking the
 * name and folders.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Client;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Netgroups;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Events;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Extensions;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Module.Jobs.Dialogs;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabJob;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabNetgroup;
using CommonRes = Dalnolio.AntiVirus.Business.Admin.Controls.Resources.Res;
using JobsRes = Dalnolio.AntiVirus.Business.Admin.Module.Jobs.Resources.Res;
using UIVisualizerService = Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services.UIVisualizerService;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Jobs.ViewModels
{
    /// <summary>
    /// NonShared means every import creates a new instance, so per-dialog state such as
    /// _engineTypeCollection, the flags and the selected tree item belongs to one dialog only.
    /// </summary>
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [Export(typeof(IScanJobDialogViewModel))]
    public sealed class ScanJobDialogViewModel : ViewDialogModelBase, IScanJobDialogViewModel
    {
        /// <summary>
        /// This static table maps enum values to localized combo-box texts. It is filled once when
        /// the type is initialized and is never modified afterwards.
        /// </summary>
        private static readonly Dictionary<ScanParamActionOnVirusRemovalFailed, string> _actionOnVirusRemovalFailedTypeCollection = new Dictionary
            <ScanParamActionOnVirusRemovalFailed, string>
        {
            {ScanParamActionOnVirusRemovalFailed.Protocol, ResHelper<CommonRes>.Get("Common.cmbxItemProtocol")},
            {ScanParamActionOnVirusRemovalFailed.Quarantine, ResHelper<CommonRes>.Get("Common.cmbxItemQuarantine")},
            {ScanParamActionOnVirusRemovalFailed.Delete, ResHelper<CommonRes>.Get("Common.cmbxItemDelete")}
        };

        private static readonly Dictionary<ScanParamFileType, string> _defFileTypeCollection = new Dictionary
            <ScanParamFileType, string>
        {
            {ScanParamFileType.AllFiles, ResHelper<CommonRes>.Get("Common.cmbxItemAllFiles")},
            {ScanParamFileType.OnlyExecs, ResHelper<CommonRes>.Get("Common.cmbxItemOnlyExecs")}
        };

        private static readonly Dictionary<Priority, string> _priorityCollection = new Dictionary<Priority, string>
        {
            {Priority.High, ResHelper<JobsRes>.Get("ScanJobDialog.cmbxItemHigh")},
            {Priority.Medium, ResHelper<JobsRes>.Get("ScanJobDialog.cmbxItemMedium")},
            {Priority.Low, ResHelper<JobsRes>.Get("ScanJobDialog.cmbxItemLow")}
        };

        /// <summary>
        /// The engine table is an instance field, not static, because the Init callback may remove
        /// OnlyB for this dialog alone while other dialogs keep all three engines.
        /// </summary>
        private readonly Dictionary<ScanParamEngines, string> _engineTypeCollection = new Dictionary
            <ScanParamEngines, string>
        {
            {ScanParamEngines.Both, ResHelper<CommonRes>.Get("Common.cmbxItemBothEngines")},
            {ScanParamEngines.OnlyA, ResHelper<CommonRes>.Get("Common.cmbxItemEngineA")},
            {ScanParamEngines.OnlyB, ResHelper<CommonRes>.Get("Common.cmbxItemEngineB")}
        };

        public Dictionary<ScanParamEngines, string> EngineTypeCollection => _engineTypeCollection;

        /// <summary>
        /// Rebuilds the list of actions for an infected object. Entries are added in the order
        /// Protocol, DesinfectQuarantine, Quarantine, Delete, and DesinfectQuarantine is skipped
        /// for light-agent jobs. Init calls this only after setting _isLightAgentJob; called
        /// earlier, the flag is still false and the disinfect entry is always included.
        /// </summary>
        private void PopulateActionTypeCollection(bool isGroupJob)
        {
            _actionTypeCollection = new Dictionary<ScanParamActionOnInfectedArchive, string>
            {
                {
                    ScanParamActionOnInfectedArchive.Protocol,
                    ResHelper<CommonRes>.Get(
                        "Common.cmbxItemProtocol")
                }
            };

            if (!_isLightAgentJob)
            {
                // Group jobs get the label variant that marks the option as unavailable for light
                // agents, since a group may mix agent types; a single client gets the plain label.
                _actionTypeCollection.Add(ScanParamActionOnInfectedArchive.DesinfectQuarantine, isGroupJob
                        ? ResHelper<CommonRes>.Get("Common.cmbxItemDesinfectQuarantineNewNotForLightAgent")
                        : ResHelper<CommonRes>.Get("Common.cmbxItemDesinfectQuarantineNew"));
            }
            _actionTypeCollection.Add(ScanParamActionOnInfectedArchive.Quarantine,
                ResHelper<CommonRes>.Get(
                    "Common.cmbxItemQuarantine"));
            _actionTypeCollection.Add(ScanParamActionOnInfectedArchive.Delete,
                ResHelper<CommonRes>.Get(
                    "Common.cmbxItemDelete"));
        }

        private Dictionary<ScanParamActionOnInfectedArchive, string> _actionTypeCollection;

        public Dictionary<ScanParamActionOnInfectedArchive, string> ActionTypeCollection => _actionTypeCollection;

        /// <summary>
        /// Builds the same entries as PopulateActionTypeCollection. It stores them in a static
        /// field, so each call replaces what every instance exposes through the static
        /// ActionArchiveTypeCollection.
        /// </summary>
        private void PopulateActionArchiveTypeCollection(bool isGroupJob)
        {
            _actionArchiveTypeCollection = new Dictionary<ScanParamActionOnInfectedArchive, string>
            {
                {
                    ScanParamActionOnInfectedArchive.Protocol,
                    ResHelper<CommonRes>.Get(
                        "Common.cmbxItemProtocol")
                }
            };

            if (!_isLightAgentJob)
            {
                _actionArchiveTypeCollection.Add(ScanParamActionOnInfectedArchive.DesinfectQuarantine, isGroupJob
                        ? ResHelper<CommonRes>.Get("Common.cmbxItemDesinfectQuarantineNewNotForLightAgent")
                        : ResHelper<CommonRes>.Get("Common.cmbxItemDesinfectQuarantineNew"));
            }
            _actionArchiveTypeCollection.Add(ScanParamActionOnInfectedArchive.Quarantine,
                ResHelper<CommonRes>.Get(
                    "Common.cmbxItemQuarantine"));
            _actionArchiveTypeCollection.Add(ScanParamActionOnInfectedArchive.Delete,
                ResHelper<CommonRes>.Get(
                    "Common.cmbxItemDelete"));
        }

        private static Dictionary<ScanParamActionOnInfectedArchive, string> _actionArchiveTypeCollection;

        public static Dictionary<ScanParamActionOnInfectedArchive, string> ActionArchiveTypeCollection => _actionArchiveTypeCollection;

        public static Dictionary<ScanParamActionOnVirusRemovalFailed, string> ActionOnVirusRemovalFailedTypeCollection
        {
            get { return _actionOnVirusRemovalFailedTypeCollection; }
        }

        public static Dictionary<ScanParamFileType, string> DefFileTypeCollection
        {
            get { return _defFileTypeCollection; }
        }

        public static Dictionary<Priority, string> PriorityCollection
        {
            get { return _priorityCollection; }
        }

        /// <summary>
        /// Set only in Init. It is true when the current node can have children and at least one
        /// selected client is a LimaAgent.
        /// </summary>
        public bool IsLinuxClientSelected
        {
            get { return GetValue(() => IsLinuxClientSelected); }
            private set { SetValue(() => IsLinuxClientSelected, value); }
        }

        /// <summary>
        /// Set only in Init. It is true only for exactly one selected client that is a LimaAgent
        /// other than LinuxServer, and only when the current node cannot have children.
        /// </summary>
        public bool IsOnlyLinuxClientSelected
        {
            get { return GetValue(() => IsOnlyLinuxClientSelected); }
            private set { SetValue(() => IsOnlyLinuxClientSelected, value); }
        }


        /// <summary>
        /// Set only in Init. It is true when the current tree node is neither an RSS node nor a
        /// light agent.
        /// </summary>
        public bool IsNotLightAgentOrRssClientSelected
        {
            get { return GetValue("IsLightAgentOrRssClientSelected", false); }
            private set { SetValue("IsLightAgentOrRssClientSelected", value); }
        }

        /// <summary>
        /// Each read builds a new dictionary starting at Monday. The selected key is turned into an
        /// IntervalDays value by ConvertIntervalDays when IsValid runs.
        /// </summary>
        public Dictionary<DayOfWeek, string> WeekDays
        {
            get
            {
                return new Dictionary<DayOfWeek, string>
                {
                        {DayOfWeek.Monday, ResHelper<CommonRes>.Get("Common.Monday")},
                        {DayOfWeek.Tuesday, ResHelper<CommonRes>.Get("Common.Tuesday")},
                        {DayOfWeek.Wednesday, ResHelper<CommonRes>.Get("Common.Wednesday")},
                        {DayOfWeek.Thursday, ResHelper<CommonRes>.Get("Common.Thursday")},
                        {DayOfWeek.Friday, ResHelper<CommonRes>.Get("Common.Friday")},
                        {DayOfWeek.Saturday, ResHelper<CommonRes>.Get("Common.Saturday")},
                        {DayOfWeek.Sunday, ResHelper<CommonRes>.Get("Common.Sunday")}
                };
            }
        }

        /// <summary>
        /// Each read returns a new list of the days 1 through 31, which are the values MonthDay
        /// accepts.
        /// </summary>
        public List<int> MonthDays
        {
            get
            {
                return new List<int>
                {
                    1,
                    2,
                    3,
                    4,
                    5,
                    6,
                    7,
                    8,
                    9,
                    10,
                    11,
                    12,
                    13,
                    14,
                    15,
                    16,
                    17,
                    18,
                    19,
                    20,
                    21,
                    22,
                    23,
                    24,
                    25,
                    26,
                    27,
                    28,
                    29,
                    30,
                    31
                };
            }
        }

        /// <summary>
        /// Holds the weekday picked in the combo box. Init seeds it from the job's interval. It
        /// reaches NewJob.Interval.DaysOfWeek only in IsValid, and only when the interval is
        /// Weekly.
        /// </summary>
        DayOfWeek _weekDay = DayOfWeek.Monday;

        public DayOfWeek WeekDay
        {
            get { return _weekDay; }
            set
            {
                _weekDay = value;
            }
        }

        /// <summary>
        /// The getter derives the flag from whether StartDate has a value, not from _useStartTime.
        /// Setting true with no date fills in DateTime.Now. Setting false clears an existing date.
        /// Setting true when a date already exists keeps that date.
        /// </summary>
        public bool UseStartTime
        {
            get
            {
                return NewJob.StartDate.HasValue;
            }
            set
            {
                _useStartTime = value;
                if (NewJob.StartDate == null && value)
                {
                    NewJob.StartDate = DateTime.Now;
                }
                if (NewJob.StartDate != null && !value)
                {
                    NewJob.StartDate = null;
                }
            }
        }

        /// <summary>
        /// Maps each System.DayOfWeek to the IntervalDays value of the same name. The default
        /// branch returns Monday for anything outside the seven defined days.
        /// </summary>
        private IntervalDays ConvertIntervalDays(DayOfWeek day)
        {
            switch (day)
            {
                case DayOfWeek.Monday:
                    return IntervalDays.Monday;
                case DayOfWeek.Tuesday:
                    return IntervalDays.Tuesday;
                case DayOfWeek.Wednesday:
                    return IntervalDays.Wednesday;
                case DayOfWeek.Thursday:
                    return IntervalDays.Thursday;
                case DayOfWeek.Friday:
                    return IntervalDays.Friday;
                case DayOfWeek.Saturday:
                    return IntervalDays.Saturday;
                case DayOfWeek.Sunday:
                    return IntervalDays.Sunday;
                default:
                    return IntervalDays.Monday;
            }
        }

        /// <summary>
        /// When Periodic is null, the getter reads the day of default(DateTime), which is 1. The
        /// setter needs Periodic to have a value, because .Value throws otherwise. It moves
        /// Periodic forward one day at a time, keeping the time of day, until the day of month
        /// matches. For example, from the 28th with value 3 it steps through the end of the month
        /// to the 3rd of the next month.
        /// </summary>
        public int MonthDay
        {
            get { return NewJob.Periodic.GetValueOrDefault().Day; }
            set
            {
                while (NewJob.Periodic.Value.Day != value)
                {
                    NewJob.Periodic = NewJob.Periodic.Value.AddDays(1);
                }
            }
        }

        public Control View { get; private set; }

        public bool IsWriteMode
        {
            get { return GetValue(() => IsWriteMode); }
            set { SetValue(() => IsWriteMode, value); }
        }

        public bool IsBusy
        {
            get { return GetValue(() => IsBusy); }
            set { SetValue(() => IsBusy, value); }
        }

        public string TargetLabel
        {
            get { return GetValue(() => TargetLabel, ResHelper<CommonRes>.Get("Common.lblGroup")); }
            set { SetValue(() => TargetLabel, value); }
        }

        /// <summary>
        /// Setting the target to any value whose underlying number is not zero clears the chosen
        /// folders; the zero value keeps them. The setter then re-queries SelectFoldersCommand,
        /// because that command is enabled only for Target.Folders.
        /// </summary>
        public Target Target
        {
            get { return NewJob.Target; }
            set
            {
                if (NewJob.Target != value)
                {
                    NewJob.Target = value;

                    NotifyPropertyChanged(() => Target);

                    if (value != 0 && NewJob.JobFolders != null)
                    {
                        NewJob.JobFolders.Clear();
                    }

                    SelectFoldersCommand.RaiseCanExecuteChanged();
                }
            }
        }

        public ICommand SelectFoldersCommand { get; private set; }

        private readonly UIVisualizerService.IUIVisualizerService _uiVisualizer;
        private readonly IAdminServiceSettings _serviceSettings;
        private readonly IAdminSettings _settings;
        private readonly IAdminServiceProvider _adminService;

        /// <summary>
        /// The constructor creates the command that opens the folder picker. That command can run
        /// only in write mode with a Folders target. The view is created here, once per instance,
        /// and bound to this view model.
        /// </summary>
        [ImportingConstructor]
        public ScanJobDialogViewModel(UIVisualizerService.IUIVisualizerService uiVisualizer, IAdminServiceProvider adminService, IAdminServiceSettings serviceSettings, IAdminSettings settings)
        {
            _uiVisualizer = uiVisualizer;
            _serviceSettings = serviceSettings;
            _settings = settings;
            _adminService = adminService;
            SelectFoldersCommand =
                new Infrastructure.UiComposition.DelegateCommand(OnSelectFolders,
                    o => IsWriteMode && NewJob.Target == Target.Folders);

            View = new ScanJobDialog { DataContext = this };
        }

        private bool _isLightAgentJob;
        private bool _useStartTime;
        private NetgroupType _currentNodeType;
        private ClientTreeSelectEventParam _currentTreeItem;

        /// <summary>
        /// Order matters in Init. The selection flags and _isLightAgentJob must be set before the
        /// action lists are populated, and IsBusy stays true until the asynchronous CloseGap query
        /// reports back.
        /// </summary>
        public void Init(ScanJobViewModel job, bool isWriteMode, string target, bool isGroupJob, ClientTreeSelectEventParam currentTreeItem)
        {
            _currentTreeItem = currentTreeItem;
            _currentNodeType = currentTreeItem.Current.Type;
            IsLinuxClientSelected = currentTreeItem.SelectedClientTreeItems
                .Any(client => client.Type.IsLimaAgent()) && currentTreeItem.Current.Type.CanHaveChildren();
            IsOnlyLinuxClientSelected =
                !currentTreeItem.Current.Type.CanHaveChildren() &&
                currentTreeItem.SelectedClientTreeItems.All(client => client.Type.IsLimaAgent() && client.Type != NetgroupType.LinuxServer) &&
                currentTreeItem.SelectedClientTreeItems.Count == 1;

            IsNotLightAgentOrRssClientSelected = !currentTreeItem.Current.Type.IsRssNode() && !currentTreeItem.Current.Type.IsLightAgent();
            // The job counts as a light-agent job if either the job's own netgroup type or the
            // current tree node is a light agent.
            _isLightAgentJob = job.JobItem.NetgroupType.IsLightAgent() || _currentNodeType.IsLightAgent();

            PopulateActionTypeCollection(isGroupJob);
            PopulateActionArchiveTypeCollection(isGroupJob);

            // IsBusy is cleared only in the service callback below, so the dialog shows as busy
            // while that query is pending.
            IsBusy = true;
            this.NewJob = job;
            IsWriteMode = isWriteMode;
            GroupName = target;
            TargetLabel = isGroupJob ? ResHelper<CommonRes>.Get("Common.lblGroup") : ResHelper<JobsRes>.Get("ScanJobDialog.Client");

            // Only a single-day flag maps to a weekday. Any other value, such as several days
            // combined or none, falls to the default branch and uses today's weekday.
            switch (NewJob.Interval.DaysOfWeek)
            {
                case (IntervalDays.Monday):
                    _weekDay = DayOfWeek.Monday;
                    break;
                case (IntervalDays.Tuesday):
                    _weekDay = DayOfWeek.Tuesday;
                    break;
                case (IntervalDays.Wednesday):
                    _weekDay = DayOfWeek.Wednesday;
                    break;
                case (IntervalDays.Thursday):
                    _weekDay = DayOfWeek.Thursday;
                    break;
                case (IntervalDays.Friday):
                    _weekDay = DayOfWeek.Friday;
                    break;
                case (IntervalDays.Saturday):
                    _weekDay = DayOfWeek.Saturday;
                    break;
                case (IntervalDays.Sunday):
                    _weekDay = DayOfWeek.Sunday;
                    break;
                default:
                    _weekDay = DateTime.Today.DayOfWeek;
                    break;
            }
            // Asks the admin service, for the selected clients, whether any of them contain
            // CloseGap clients. If they do, OnlyB is removed from the engine choices and a job set
            // to OnlyB is switched to Both, so the saved job never keeps an engine that is no
            // longer offered.
            _adminService.InvokeAsync<IDsParam, bool>(x => x.BeginContainsCloseGapAvClients, x => x.EndContainsCloseGapAvClients, currentTreeItem.SelectedClientTreeItems.ToIDsParam(), containsCloseGap =>
            {
                IsBusy = false;
                if (containsCloseGap)
                {
                    _engineTypeCollection.Remove(ScanParamEngines.OnlyB);
                    if (job.ScanParam.Engines == ScanParamEngines.OnlyB)
                        job.ScanParam.Engines = ScanParamEngines.Both;
                }
            });
        }

        public int SelectedTabIndex
        {
            get { return GetValue(() => SelectedTabIndex); }
            set { SetValue(() => SelectedTabIndex, value); }
        }

        /// <summary>
        /// When no job has been set, GetValue receives a new ScanJobViewModel over an empty JobItem
        /// as the default. Init replaces it with the job being edited.
        /// </summary>
        public ScanJobViewModel NewJob
        {
            get { return GetValue(() => NewJob, new ScanJobViewModel(_settings, new JobItem())); }
            set
            {
                SetValue(() => NewJob, value);

            }
        }

        public string GroupName
        {
            get { return GetValue(() => GroupName, string.Empty); }
            set { SetValue(() => GroupName, value); }
        }

        /// <summary>
        /// Light-agent jobs have no DesinfectQuarantine entry in the action list. A stored Patch
        /// action is therefore shown as Quarantine so that the combo box matches an available item.
        /// The stored value stays Patch until the user picks something.
        /// </summary>
        public ScanParamActionOnInfectedArchive? ActionOnVirusDisplayValue
        {
            get
            {
                var actionOnVirus = ActionOnVirus;
                if (_isLightAgentJob && actionOnVirus == ScanParamActionOnInfectedArchive.DesinfectQuarantine)
                {
                    return ScanParamActionOnInfectedArchive.Quarantine;
                }
                return actionOnVirus;
            }
            set
            {
                // Writing goes through ActionOnVirus, which converts the value into the job's
                // ScanParam. The change notification is raised for the display property because
                // the private property has none.
                ActionOnVirus = value;
                NotifyPropertyChanged(() => ActionOnVirusDisplayValue);
            }
        }

        /// <summary>
        /// Converts between the job's ScanParamActionOnVirus and the
        /// ScanParamActionOnInfectedArchive values used by the combo box. Patch reads back as
        /// DesinfectQuarantine, and an unknown or null stored value reads as null.
        /// </summary>
        private ScanParamActionOnInfectedArchive? ActionOnVirus
        {
            get
            {
                var actionOnVirus = NewJob.ScanParam.ActionOnVirus;
                if (actionOnVirus != null)
                {
                    switch (actionOnVirus.Value)
                    {
                        case ScanParamActionOnVirus.Delete:
                            return ScanParamActionOnInfectedArchive.Delete;
                        case ScanParamActionOnVirus.Quarantine:
                            return ScanParamActionOnInfectedArchive.Quarantine;
                        case ScanParamActionOnVirus.Protocol:
                            return ScanParamActionOnInfectedArchive.Protocol;
                        case ScanParamActionOnVirus.Patch:
                            return ScanParamActionOnInfectedArchive.DesinfectQuarantine;
                        default:
                            return null;
                    }
                }
                return null;
            }
            set
            {
                var param = NewJob.ScanParam;

                // A null value leaves ActionOnVirus unchanged. Selecting Desinfect,
                // DesinfectQuarantine or DesinfectDelete stores Patch and also sets the
                // removal-failed action to Quarantine, overriding any earlier choice.
                if (value != null)
                {
                    switch (value.Value)
                    {
                        case ScanParamActionOnInfectedArchive.Protocol:
                            param.ActionOnVirus = ScanParamActionOnVirus.Protocol;
                            break;
                        case ScanParamActionOnInfectedArchive.Quarantine:
                            param.ActionOnVirus = ScanParamActionOnVirus.Quarantine;
                            break;
                        case ScanParamActionOnInfectedArchive.Desinfect:
                        case ScanParamActionOnInfectedArchive.DesinfectQuarantine:
                        case ScanParamActionOnInfectedArchive.DesinfectDelete:
                            param.ActionOnVirus = ScanParamActionOnVirus.Patch;
                            param.ActionOnVirusRemovalFailed = ScanParamActionOnVirusRemovalFailed.Quarantine;
                            break;
                        case ScanParamActionOnInfectedArchive.Delete:
                            param.ActionOnVirus = ScanParamActionOnVirus.Delete;
                            break;
                    }
                }
                // The edited ScanParam is assigned back to NewJob after the switch. Every path
                // goes through this assignment, including a null value.
                NewJob.ScanParam = param;
            }
        }

        /// <summary>
        /// Opens the folder picker and seeds it with the job's current folders, the selected
        /// Windows clients and the tenants read from the tree item. The last argument tells the
        /// picker whether the current node uses Windows paths.
        /// </summary>
        private void OnSelectFolders(object obj)
        {
            _uiVisualizer.ShowDialogModel<ISelectFoldersDialogViewModel>(this, new UIVisualizerService.DialogOptions
            {
                IsGlobalScrollViewerEnabled = false,
                AllowResize = true,
                Title = ResHelper<JobsRes>.Get("ScanJobDialog.ScanExtend"),
                Init = o => (o as ISelectFoldersDialogViewModel)?.InitView(
                    NewJob.JobFolders,
                    _currentTreeItem.SelectedWindowsClients,
                    _currentTreeItem.ReadTenants(), true, QueryType.ScanJobFolder, false, _currentNodeType.IsOnWindowsPath()),
                Click = (o, b) =>
                {
                    // The folder list is replaced only when the dialog is committed. Returning
                    // true in both cases lets the dialog close either way.
                    if (b.IsCommit())
                    {
                        NewJob.JobFolders.ReplaceRange((o as SelectFoldersDialogViewModel)?.Folders);
                    }
                    return true;
                }
            });
        }


        /// <summary>
        /// IsValid has a side effect: for a weekly interval it first copies the chosen weekday into
        /// the job, and it does this even if validation then fails. The name is checked before the
        /// folders. A job with both faults therefore switches to tab 0, and only a folders fault
        /// switches to tab 4.
        /// </summary>
        public bool IsValid()
        {
            if (NewJob.Interval.Interval == IntervalParamExecuteMode.Weekly) NewJob.Interval.DaysOfWeek = ConvertIntervalDays(WeekDay);
            if (!NewJob.IsNameValid())
            {
                SelectedTabIndex = 0;
                return false;
            }
            if (!NewJob.IsFoldersValid())
            {
                SelectedTabIndex = 4;
                return false;
            }
            return true;
        }
    }
}
