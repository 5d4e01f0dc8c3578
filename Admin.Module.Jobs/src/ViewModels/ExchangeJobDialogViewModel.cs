/*
 * Backs the dialog that edits an Exchange mailbox scan job: it wraps a ScanJobViewModel and
 * translates between the dialog's controls and the job's fields. The host calls Init with the
 * target IDs and the job. Init loads the mailbox selection from the job's folder string and, for a
 * single target, asks the server asynchronously whether engine B must be hidden. While the dialog
 * is open, the add, delete and selection commands edit private mailbox lists, and MbxType decides
 * which list MbxItems shows. IsValid must run before the job is used: it writes the chosen weekday
 * into the interval and runs the MbxItems rule, which serializes the mailbox lists back into the
 * job's JobFolders.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Dalnolio.AntiVirus.Business.Admin.Module.Jobs.Dialogs;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services.UIVisualizerService;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using System.Windows.Controls;
using System.ComponentModel.Composition;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using Dalnolio.AntiVirus.Business.Admin.Controls.TriggerActions;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Controls.Resources;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Extensions;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Jobs.ViewModels
{
    /// <summary>
    /// Exported for MEF with a non-shared policy, so each import gets its own instance, and with it
    /// its own view and engine list.
    /// </summary>
    [Export(typeof(IExchangeJobDialogViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class ExchangeJobDialogViewModel : ValidationViewModel, IExchangeJobDialogViewModel, IDialogViewModel
    {
        #region Presentation Interface

        /// <summary>
        /// Created in the constructor, one per instance, with this view model as its DataContext.
        /// </summary>
        public Control View { get; private set; }

        /// <summary>
        /// Set while the init query for a single target runs and cleared in that query's callback.
        /// </summary>
        public bool IsBusy
        {
            get { return GetValue<bool>("IsBusy"); }
            set { SetValue<bool>("IsBusy", value); }
        }

        public Dictionary<ScanParamEngines, string> EngineTypeCollection { get { return _engineTypeCollection; } }

        public static Dictionary<ExchangeScanParamAction, string> ActionTypeCollection { get { return _actionTypeCollection; } }

        public static Dictionary<ScanParamFileType, string> DefFileTypeCollection { get { return _defFileTypeCollection; } }

        /// <summary>
        /// A new dictionary with localized names is built on every read, Monday first; its keys are
        /// the values WeekDay takes.
        /// </summary>
        public Dictionary<DayOfWeek, string> WeekDays
        {
            get
            {
                return new Dictionary<DayOfWeek, string>
                {
                    {DayOfWeek.Monday, ResHelper<Res>.Get("Common.Monday")},
                    {DayOfWeek.Tuesday, ResHelper<Res>.Get("Common.Tuesday")},
                    {DayOfWeek.Wednesday, ResHelper<Res>.Get("Common.Wednesday")},
                    {DayOfWeek.Thursday, ResHelper<Res>.Get("Common.Thursday")},
                    {DayOfWeek.Friday, ResHelper<Res>.Get("Common.Friday")},
                    {DayOfWeek.Saturday, ResHelper<Res>.Get("Common.Saturday")},
                    {DayOfWeek.Sunday, ResHelper<Res>.Get("Common.Sunday")},
                };
            }
        }

        /// <summary>
        /// Day numbers 1 to 31 for the monthly day picker, rebuilt on every read; MonthDay accepts
        /// these values.
        /// </summary>
        public List<int> MonthDays
        {
            get
            {
                return new List<int>
                {
                    1,2,3,4,5,6,7,8,9,10,11,12,13,14,15,16,17,18,19,20,21,22,23,24,25,26,27,28,29,30,31
                };
            }
        }

        /// <summary>
        /// Plain field, so changes raise no notification; Init seeds it from the job's interval and
        /// IsValid writes it back only for weekly jobs.
        /// </summary>
        private DayOfWeek _weekDay = DayOfWeek.Monday;
        public DayOfWeek WeekDay
        {
            get
            {
                return _weekDay;
            }

            set
            {
                _weekDay = value;
            }
        }

        /// <summary>
        /// Maps a DayOfWeek onto the Days enum one to one; any value outside the seven named days
        /// falls back to Monday.
        /// </summary>
        private Days ConvertDays(DayOfWeek day)
        {
            switch (day)
            {
                case DayOfWeek.Monday:
                    return Days.Monday;
                case DayOfWeek.Tuesday:
                    return Days.Tuesday;
                case DayOfWeek.Wednesday:
                    return Days.Wednesday;
                case DayOfWeek.Thursday:
                    return Days.Thursday;
                case DayOfWeek.Friday:
                    return Days.Friday;
                case DayOfWeek.Saturday:
                    return Days.Saturday;
                case DayOfWeek.Sunday:
                    return Days.Sunday;
                default:
                    return Days.Monday;
            }
        }

        /// <summary>
        /// Same mapping onto IntervalDays, used by IsValid to store the weekly day; any value
        /// outside the seven named days becomes Monday.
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
        /// Reads the day of month of NewJob.Periodic; when Periodic is null this gives 1, the day
        /// of the default DateTime.
        /// </summary>
        public int MonthDay
        {
            get
            {
                return NewJob.Periodic.GetValueOrDefault().Day;
            }
            set
            {
                // Moves the Periodic date forward one day at a time until its day of month equals
                // value, keeping the time of day. For example, from day 28 of a 30-day month,
                // setting 2 steps through 29, 30 and 1 and lands on 2. Periodic must have a value
                // here, since .Value throws InvalidOperationException when it is null.
                while (NewJob.Periodic.Value.Day != value)
                {
                    NewJob.Periodic = NewJob.Periodic.Value.AddDays(1);
                }
            }
        }


        /// <summary>
        /// True when Init finds at least one target server with write mode enabled in the service
        /// settings.
        /// </summary>
        public bool IsWriteMode { get; private set; }

        #region Model Binding

        public ScanJobViewModel NewJob
        {
            // Until Init assigns the real job, reads fall back to a ScanJobViewModel over an empty
            // JobItem; that default is constructed on every get, because the argument is evaluated
            // each time.
            get { return GetValue("NewJob", new ScanJobViewModel(_settings, new JobItem())); }
            set { SetValue("NewJob", value); }
        }

        /// <summary>
        /// Init passes this field by ref to the folder parser, so the parsed value lands here
        /// without going through the setter.
        /// </summary>
        private bool _checkPublicFolders;
        /// <summary>
        /// Chooses the trailing flag in the folder row that the MbxItems rule builds: 3 when
        /// checked, 2 when not. When checked, an empty include list also passes validation.
        /// </summary>
        public bool CheckPublicFolders
        {
            get
            {
                return _checkPublicFolders;
            }
            set
            {
                if (value!=_checkPublicFolders)
                {
                    _checkPublicFolders = value;
                    NotifyPropertyChanged("CheckPublicFolders");
                }
            }
        }
        /// <summary>
        /// Forwards to the job's name and raises a change only when the value differs.
        /// </summary>
        public string Name
        {
            get { return NewJob.Name; }
            set
            {
                if (value != NewJob.Name)
                {
                    NewJob.Name = value;
                    NotifyPropertyChanged("Name");
                }
            }
        }

        /// <summary>
        /// Nullable, matching the interval's UseStartTime; it writes through to the interval and
        /// notifies only on a real change.
        /// </summary>
        public bool? UseStartTime
        {
            get { return NewJob.Interval.UseStartTime; }
            set
            {
                if (NewJob.Interval.UseStartTime != value)
                {
                    NewJob.Interval.UseStartTime = value;
                    NotifyPropertyChanged("UseStartTime");
                }
            }
        } 

        /// <summary>
        /// Projects the three action fields of ScanParam onto one dialog choice. Any ActionOnVirus
        /// not handled below reads as null. Repair reads as null when its removal-failed action is
        /// other than Delete, Quarantine or Protocoll.
        /// </summary>
        public ExchangeScanParamAction? ActionOnVirus
        {
            get
            {
                var p = NewJob.ScanParam;
                switch (p.ActionOnVirus)
                {
                    case ScanParamActionOnVirus.Delete:
                        // Delete splits into two choices on the archive action. Archive Delete
                        // reads as DeleteAttachment, anything else as DeleteMessage. The
                        // setter writes these same pairs, so the round trip holds.
                        if (p.ActionOnInfectedArchive == ScanParamActionOnInfectedArchive.Delete)
                        {
                            return ExchangeScanParamAction.DeleteAttachment;
                        }

                        return ExchangeScanParamAction.DeleteMessage;
                    case ScanParamActionOnVirus.Quarantine:
                        return ExchangeScanParamAction.Quarantine;
                    case ScanParamActionOnVirus.Protocoll:
                        return ExchangeScanParamAction.Protocol;
                    case ScanParamActionOnVirus.Repair:
                        // Repair is split by what happens when repair fails: Delete, Quarantine
                        // and Protocoll map to the three Disinfect choices.
                        switch (p.ActionOnVirusRemovalFailed)
                        {
                            case ScanParamActionOnVirusRemovalFailed.Delete:
                                return ExchangeScanParamAction.DisinfectDeleteMessage;
                            case ScanParamActionOnVirusRemovalFailed.Quarantine:
                                return ExchangeScanParamAction.DisinfectQuarantineMessage;
                            case ScanParamActionOnVirusRemovalFailed.Protocoll:
                                return ExchangeScanParamAction.DisinfectProtocol;
                        }

                        return null;
                }

                return null;
            }

            set
            {
                // Each choice writes all three fields, so a choice made here reads back as the
                // same choice through the getter.
                var p = NewJob.ScanParam;
                if (value.HasValue)
                {
                    switch (value.Value)
                    {
                        case ExchangeScanParamAction.Quarantine:
                            p.ActionOnVirus = ScanParamActionOnVirus.Quarantine;
                            p.ActionOnInfectedArchive = ScanParamActionOnInfectedArchive.Protocoll;
                            p.ActionOnVirusRemovalFailed = ScanParamActionOnVirusRemovalFailed.Protocoll;
                            break;
                        case ExchangeScanParamAction.DeleteAttachment:
                            p.ActionOnVirus = ScanParamActionOnVirus.Delete;
                            p.ActionOnInfectedArchive = ScanParamActionOnInfectedArchive.Delete;
                            p.ActionOnVirusRemovalFailed = ScanParamActionOnVirusRemovalFailed.Protocoll;
                            break;
                        case ExchangeScanParamAction.Protocol:
                            p.ActionOnVirus = ScanParamActionOnVirus.Protocoll;
                            p.ActionOnInfectedArchive = ScanParamActionOnInfectedArchive.Protocoll;
                            p.ActionOnVirusRemovalFailed = ScanParamActionOnVirusRemovalFailed.Protocoll;
                            break;
                        case ExchangeScanParamAction.DeleteMessage:
                            p.ActionOnVirus = ScanParamActionOnVirus.Delete;
                            p.ActionOnInfectedArchive = ScanParamActionOnInfectedArchive.Protocoll;
                            p.ActionOnVirusRemovalFailed = ScanParamActionOnVirusRemovalFailed.Protocoll;
                            break;
                        // For the Disinfect choices the removal-failed action carries the choice,
                        // and the archive action is reset to Protocoll.
                        case ExchangeScanParamAction.DisinfectProtocol:
                            p.ActionOnVirus = ScanParamActionOnVirus.Repair;
                            p.ActionOnVirusRemovalFailed = ScanParamActionOnVirusRemovalFailed.Protocoll;
                            p.ActionOnInfectedArchive = ScanParamActionOnInfectedArchive.Protocoll;
                            break;
                        case ExchangeScanParamAction.DisinfectQuarantineMessage:
                            p.ActionOnVirus = ScanParamActionOnVirus.Repair;
                            p.ActionOnVirusRemovalFailed = ScanParamActionOnVirusRemovalFailed.Quarantine;
                            p.ActionOnInfectedArchive = ScanParamActionOnInfectedArchive.Protocoll;
                            break;
                        case ExchangeScanParamAction.DisinfectDeleteMessage:
                            p.ActionOnVirus = ScanParamActionOnVirus.Repair;
                            p.ActionOnVirusRemovalFailed = ScanParamActionOnVirusRemovalFailed.Delete;
                            p.ActionOnInfectedArchive = ScanParamActionOnInfectedArchive.Protocoll;
                            break;
                    }
                }

                // The parameters are assigned back to the job and a change is raised even when
                // value is null; in that case none of the three fields change.
                NewJob.ScanParam = p;
                NotifyPropertyChanged("ActionOnVirus");
            }
        }
        #endregion

        /// <summary>
        /// The target IDs from Init; used for the single-target server query and handed to the
        /// folder selection dialog.
        /// </summary>
        private IDsParam IdsParam { get; set; }

        /// <summary>
        /// Built per dialog, because the Init callback can remove engine B for this dialog only.
        /// Entry order is the order the combo shows.
        /// </summary>
        private readonly Dictionary<ScanParamEngines, string> _engineTypeCollection = new Dictionary
            <ScanParamEngines, string>
        {
            {
                ScanParamEngines.Both,
                ResHelper<Res>.Get("Common.cmbxItemBothEngines")
            },
            {ScanParamEngines.A, ResHelper<Res>.Get("Common.cmbxItemEngineA")},
            {ScanParamEngines.B, ResHelper<Res>.Get("Common.cmbxItemEngineB")}
        };
        /// <summary>
        /// Static, so one list serves every dialog, and its localized labels are looked up once. It
        /// holds each of the seven values the ActionOnVirus getter can return.
        /// </summary>
        private static readonly Dictionary<ExchangeScanParamAction, string> _actionTypeCollection = new Dictionary
            <ExchangeScanParamAction, string>
        {
            {ExchangeScanParamAction.Protocol, ResHelper<Res>.Get("Common.cmbxItemProtocol")},
            {ExchangeScanParamAction.DisinfectProtocol, ResHelper<Res>.Get("Common.cmbxItemDesinfectProtocoll")},
            {ExchangeScanParamAction.DisinfectQuarantineMessage, ResHelper<Res>.Get("Common.cmbxItemDesinfectQuarantine")},
            {ExchangeScanParamAction.DisinfectDeleteMessage, ResHelper<Res>.Get("Common.cmbxItemDesinfectDeleteMessage")},
            {ExchangeScanParamAction.DeleteAttachment, ResHelper<Res>.Get("Common.cmbxItemDeleteAttachment")},
            {ExchangeScanParamAction.Quarantine, ResHelper<Res>.Get("Common.cmbxQuarantineMessage")},
            {ExchangeScanParamAction.DeleteMessage, ResHelper<Res>.Get("Common.cmbxDeleteMessage")},
        };
        /// <summary>
        /// Static file type choices: all files or executables only.
        /// </summary>
        private static readonly Dictionary<ScanParamFileType, string> _defFileTypeCollection = new Dictionary
            <ScanParamFileType, string>
        {
            {ScanParamFileType.AllFiles, ResHelper<Res>.Get("Common.cmbxItemAllFiles")},
            {ScanParamFileType.ExecFiles, ResHelper<Res>.Get("Common.cmbxItemOnlyExecs")},
        };

        #endregion

        #region ctor./init.

        private readonly IUIVisualizerService _uiVisualizer;
        private readonly IAdminServiceProvider _adminService;
        private readonly IUISyncContext _uiSync;
        private readonly IAdminServiceSettings _serviceSettings;
        /// <summary>
        /// Also passed into the default ScanJobViewModel that NewJob builds before Init runs.
        /// </summary>
        private readonly IAdminSettings _settings;

        /// <summary>
        /// Imported by MEF; it wires the commands, registers the MbxItems validation rule and
        /// builds the view.
        /// </summary>
        [ImportingConstructor]
        public ExchangeJobDialogViewModel(
            IUIVisualizerService uiVisualizer,
            IAdminServiceProvider adminService,
            IUISyncContext uiSync,
            IAdminServiceSettings serviceSettings,
            IAdminSettings settings
            )
        {
            _uiVisualizer = uiVisualizer;
            _adminService = adminService;
            _serviceSettings = serviceSettings;
            _uiSync = uiSync;
            _settings = settings;

            OnAddMailboxCommand = new DelegateCommand(OnAddMailbox);
            OnDelMailboxCommand = new DelegateCommand(OnDelMailbox);

            // The MbxItems rule does two things: it rebuilds NewJob.JobFolders from the mailbox
            // state as a single row, then reports whether that state is acceptable. It fails only
            // for an include list that is empty while public folders are unchecked.
            AddRule("MbxItems", new ValidateRule(() =>
            {
                var includes = string.Empty;
                var excludes = string.Empty;
                // Cleared first, so each validation leaves exactly one row.
                NewJob.JobFolders.Clear();
                // The stored folders go in the include slot for Includes and in the exclude slot
                // for any other type, All included; the other slot stays empty.
                if (_mbxType == FolderType.Includes)
                {
                    includes = _mbxItems.Select(item => item.Folder).Join("|");
                }
                else
                {
                    excludes = _mbxItems.Select(item => item.Folder).Join("|");
                }
                // Row layout is the type as int, includes, excludes and the public folder flag,
                // followed by empty fields. For example, an Includes type with folders A and B and
                // public folders off gives the Includes number followed by ||A|B||||2||||||.
                var row = String.Format("{0}||{1}||{2}||{3}||||||",
                    (int) _mbxType,
                    includes,
                    excludes,
                    (CheckPublicFolders ? 3 : 2));
                NewJob.JobFolders.Add(row); 
                // MbxItems returns _mbxItems for Includes, so this checks the stored list.
                if (MbxItems.Count == 0 && MbxType == FolderType.Includes && !CheckPublicFolders)
                {
                    return false;
                }
                return true;
            }));

            SelMbxItemsCommand = new DelegateCommand(SelMbxItems);

            // The view is created here, so each instance owns one dialog view bound to itself.
            View = new ExchangeJobDialog();
            View.DataContext = this;
        }

        /// <summary>
        /// Loads the dialog from the job and the targets. The mailbox fields are reset to All, with
        /// public folders on and fresh lists, before the parser reads JobFolders. Anything the
        /// parser does not set keeps these defaults.
        /// </summary>
        public void Init(IDsParam netgroupIds, ScanJobViewModel job, string target, bool isGroupJob)
        {
            IsWriteMode = netgroupIds.Any(m => _serviceSettings.HasWriteMode(m.ServerName));

            GroupName = target;
            // Group jobs show the group label and client jobs the client label; GroupName holds
            // the target text either way.
            TargetLabel = isGroupJob ? ResHelper<Res>.Get("Common.lblGroup") : ResHelper<Resources.Res>.Get("ScanJobDialog.Client");

            NewJob = job;
            // Seeds the weekday picker from the stored interval days; GetWeekday decides what
            // values other than single days become.
            _weekDay = GetWeekday(NewJob.Interval.DaysOfWeek);
            IdsParam = netgroupIds;

            _mbxType = FolderType.All;
            CheckPublicFolders = true;
            _selMbxItems = new ObservableCollection<ExchangeFolderItemViewModel>();
            _mbxAll = new ObservableCollection<ExchangeFolderItemViewModel>();
            _mbxItems = new ObservableCollection<ExchangeFolderItemViewModel>();

            // The All list holds one placeholder entry with the localized all-mailboxes text and
            // an empty machine name; MbxItems shows it when the type is All.
            _mbxAll.Add(new ExchangeFolderItemViewModel
            {
                MachineName = "",
                Folder = ResHelper<Resources.Res>.Get("ExchangeJobDialog.AllMailboxes")
            });
            // Fills _mbxItems and may overwrite the type and the public folder flag from the
            // stored row.
            ExchangeFolderHelper.GetFromString(NewJob.JobFolders, _mbxItems, ref _mbxType, ref _checkPublicFolders);

            // Raised by hand because the fields were written directly, not through their setters.
            NotifyPropertyChanged("MbxItems", "MbxType", "IsDelMbxPossible", "IsAddMbxPossible");

            // The engine query runs only when there is exactly one server entry holding exactly
            // one ID, and it asks about that single ID.
            if (netgroupIds.IDs.Count == 1)
            {
                if (netgroupIds.IDs.FirstOrDefault().IDs.Count == 1)
                {
                    IsBusy = true;
                    _adminService.InvokeAsync<IDParam, Database.Infrastructure.Job.InitExchangeScanJobData>(p => p.BeginGetInitExchangeScanJobData, p => p.EndGetInitExchangeScanJobData,
                        new IDParam(IdsParam.IDs.First().ServerName, IdsParam.IDs.First().IDs.First()),
                        (res) =>
                        {
                            // When the server reports close-gap-only, a job that used engine B
                            // alone is moved to both engines, so its value stays among the offered
                            // choices.
                            if (res.IsCloseGapOnly)
                            {
                                // Engine B is removed from this dialog's list only.
                                _engineTypeCollection.Remove(ScanParamEngines.B);

                                if (job.ScanParam.Engines == ScanParamEngines.B)
                                {
                                    job.ScanParam.Engines = ScanParamEngines.Both;
                                }
                            }

                            // Cleared inside the callback, so IsBusy stays set until the server
                            // answers.
                            IsBusy = false;
                        });
                }
            }
        }

        /// <summary>
        /// Reverse of ConvertIntervalDays for the seven single days; any other IntervalDays value
        /// falls back to today's weekday.
        /// </summary>
        private DayOfWeek GetWeekday(IntervalDays intervalDaysOfWeek)
        {
            switch (intervalDaysOfWeek)
            {
                case IntervalDays.Monday:
                    return DayOfWeek.Monday;
                case IntervalDays.Tuesday:
                    return DayOfWeek.Tuesday;
                case IntervalDays.Wednesday:
                    return DayOfWeek.Wednesday;
                case IntervalDays.Thursday:
                    return DayOfWeek.Thursday;
                case IntervalDays.Friday:
                    return DayOfWeek.Friday;
                case IntervalDays.Saturday:
                    return DayOfWeek.Saturday;
                case IntervalDays.Sunday:
                    return DayOfWeek.Sunday;
                default:
                    return DateTime.Today.DayOfWeek;
            }
        }

        /// <summary>
        /// Call before saving. For weekly jobs it stores WeekDay into DaysOfWeek, then it runs only
        /// the MbxItems rule, which also rewrites JobFolders. Other interval modes leave DaysOfWeek
        /// as loaded.
        /// </summary>
        public bool IsValid()
        {
            if (NewJob.Interval.Interval == IntervalParamExecuteMode.Weekly)
            {
                NewJob.Interval.DaysOfWeek = ConvertIntervalDays(WeekDay); 
            }

            var ruleResult = Validate(new[] { "MbxItems" });
            // Raised after validation so bindings on MbxItems read it again.
            NotifyPropertyChanged("MbxItems");
            return ruleResult;
        }

        #endregion

        #region GUI Interaction

        /// <summary>
        /// Opens the folder selection dialog seeded with the targets and the current stored list.
        /// </summary>
        private void OnAddMailbox(object obj)
        {
            _uiVisualizer.ShowDialogModel<ISelectExchangeFoldersDialogViewModel>(
                this,
                new DialogOptions
                {
                    AllowResize = true,
                    Title = ResHelper<Resources.Res>.Get("ExchangeJobDialog.AddMailboxes"),
                    Init = o =>
                    {
                        (o as SelectExchangeFoldersDialogViewModel).UpdateView(IdsParam, _mbxItems);
                    },
                    Click = (o, b) =>
                    {
                        // On any button that is not a commit, the list is left as it was.
                        if (!b.IsCommit())
                        {
                            return true;
                        }
                        var dialog = o as SelectExchangeFoldersDialogViewModel;
                        // If the dialog offers no folders at all, the list is kept. Otherwise it
                        // is replaced with copies of the items marked InUse, which can leave it
                        // empty. The copies keep only machine name and folder.
                        if (dialog.FolderItems.Any())
                        {
                            _mbxItems.ReplaceRange(dialog.FolderItems.Where(item => item.InUse)
                                .Select(item => new ExchangeFolderItemViewModel { MachineName = item.MachineName, Folder = item.Folder }));
                            NotifyPropertyChanged("MbxItems");
                        }

                        return true;
                    }
                });
        }

        


        /// <summary>
        /// Removes the selected entries from the stored list. The selection is first copied to a
        /// separate list, so the removals walk a snapshot rather than the field itself. The
        /// selection field is not cleared here.
        /// </summary>
        private void OnDelMailbox(object obj)
        {
            if (_selMbxItems != null && _selMbxItems.Any())
            {
                var toDel = new ObservableCollection<ExchangeFolderItemViewModel>();
                foreach (var item in _selMbxItems)
                {
                    toDel.Add(item);
                }
                foreach (var item in toDel)
                {
                    _mbxItems.Remove(item);
                }

                NotifyPropertyChanged("MbxItems", "IsDelMbxPossible");
            }
        }

        /// <summary>
        /// Updates the delete selection from the map selector event. Any other argument type, null
        /// included, clears the selection, which disables delete.
        /// </summary>
        private void SelMbxItems(object obj)
        {
            IEnumerable<ExchangeFolderItemViewModel> sel = null;
            if (obj is MapSelectorEventArgs)
            {
                sel = (obj as MapSelectorEventArgs).SelectedItems.Cast<ExchangeFolderItemViewModel>();
            }

            if (sel != null)
            {
                _selMbxItems = new ObservableCollection<ExchangeFolderItemViewModel>();
                foreach (var item in sel)
                {
                    _selMbxItems.Add(item);
                }
            }
            else
            {
                _selMbxItems = null;
            }

            NotifyPropertyChanged("IsDelMbxPossible");
        }

        #endregion

        #region Helper

        private FolderType _mbxType;
        /// <summary>
        /// Switching the type swaps which list MbxItems returns, so the list and both button states
        /// are raised too; this happens even when the value is unchanged.
        /// </summary>
        public FolderType MbxType
        {
            get
            {
                return _mbxType;
            }
            set
            {
                _mbxType = value;

                NotifyPropertyChanged("MbxType", "MbxItems", "IsDelMbxPossible",
                    "IsAddMbxPossible"
                    );
            }
        }

        /// <summary>
        /// Current selection in the list, or null when nothing came from the selector; only
        /// OnDelMailbox and IsDelMbxPossible read it.
        /// </summary>
        private ObservableCollection<ExchangeFolderItemViewModel> _selMbxItems;

        /// <summary>
        /// _mbxAll holds the single placeholder shown for All; _mbxItems holds the real include or
        /// exclude folders and keeps them while the type is All.
        /// </summary>
        private ObservableCollection<ExchangeFolderItemViewModel> _mbxAll;
        private ObservableCollection<ExchangeFolderItemViewModel> _mbxItems;

        /// <summary>
        /// Read-only view that returns the placeholder list for All and the stored list for any
        /// other type. The attribute links resource text to this property.
        /// </summary>
        [Rule(typeof(Resources.Res), "ExchangeJobDialog.ProvideMailboxes")]
        public ObservableCollection<ExchangeFolderItemViewModel> MbxItems
        {
            get
            {
                if (_mbxType == FolderType.All)
                {
                    return _mbxAll;
                }
                return _mbxItems;
            }
        }

        /// <summary>
        /// True only when the type is not All and a selection exists with at least one item.
        /// </summary>
        public bool IsDelMbxPossible
        {
            get
            {
                var ret = _mbxType != FolderType.All;
                if (_selMbxItems == null)
                {
                    ret = false;
                }
                if (_selMbxItems!=null && _selMbxItems.Count <= 0)
                {
                    ret = false;
                }
                return ret;
            }
        }

        /// <summary>
        /// Adding is offered for any type except All.
        /// </summary>
        public bool IsAddMbxPossible
        {
            get
            {
                return _mbxType != FolderType.All;
            }
        }


        /// <summary>
        /// Falls back to the group label until Init sets it.
        /// </summary>
        public string TargetLabel
        {
            get { return GetValue("TargetLabel", ResHelper<Res>.Get("Common.Group")); }
            set { SetValue("TargetLabel", value); }
        }

        public string GroupName
        {
            get { return GetValue("GroupName", string.Empty); }
            set { SetValue("GroupName", value); }
        }

        public ICommand OnAddMailboxCommand { get; private set; }

        public ICommand OnDelMailboxCommand { get; private set; }

        public ICommand SelMbxItemsCommand { get; private set; }
        #endregion

    }
}
