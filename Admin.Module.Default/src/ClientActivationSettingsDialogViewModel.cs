/*
 * View model for a dialog that edits the rules and schedule by which a selected server moves
 * clients, and that can run those rules at once. MEF creates it; the constructor binds the main
 * server manager's view to it and swaps in the dialog content. Init registers it as the server
 * manager's callback target, and MmsSelectionChanged then fetches the chosen server's settings
 * asynchronously into Rules and the schedule properties. Commands edit Rules and _selectedRules in
 * memory only. Save, OnMoveNow and OnExport each build a MoveClientSettings from the current
 * values, and OnImport loads one from a JSON file.
 */
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Controls.TriggerActions;
using Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Server;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Events;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Extensions;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services.UIVisualizerService;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;
using Dalnolio.AntiVirus.Business.Admin.Module.Default.Dialogs;
using Dalnolio.AntiVirus.Business.Admin.Module.Default.Resources;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.IO;
using ControlsRes = Dalnolio.AntiVirus.Business.Admin.Controls.Resources.Res;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Default.ViewModels
{
    /// <summary>
    /// NonShared creation gives every import its own instance, so each dialog keeps its own rule
    /// list, selection and server name.
    /// </summary>
    [Export(typeof(IClientActivationSettingsDialogViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class ClientActivationSettingsDialogViewModel : ViewDialogModelBase, IClientActivationSettingsDialogViewModel, IMainServerManager
    {
        /// <summary>
        /// Set only by MmsSelectionChanged, and null until then or when no server is selected;
        /// every load, save, write-mode check and rule dialog uses it.
        /// </summary>
        string _serverName;
        readonly IAdminServiceProvider _adminService;
        readonly IAdminServiceSettings _serviceSettings;
        readonly IUIVisualizerService _uiVisualizer;
        readonly IMainServerDialogManagerViewModel _mainServerManager;
        readonly IMessenger _messenger;

        public Control View { get; private set; }

        public ICommand AddRuleCommand { get; private set; }

        public ICommand DeleteRuleCommand { get; private set; }

        public ICommand EditRuleCommand { get; private set; }

        public ICommand SelectionChangedCommand { get; private set; }

        public ICommand PriorityUpCommand { get; private set; }

        public ICommand PriorityDownCommand { get; private set; }

        public ICommand MoveNowCommand { get; private set; }

        public ICommand CheckedCommand { get; private set; }

        public ICommand ImportCommand { get; private set; }

        public ICommand ExportCommand { get; private set; }

        public bool IsBusy
        {
            get => GetValue(nameof(IsBusy), false);
            set => SetValue(nameof(IsBusy), value);
        }

        /// <summary>
        /// Computed from Rules with no stored value: true when every rule is enabled, false when
        /// none are or the list is empty, null when mixed. For example, three rules with two
        /// enabled give null. The setter ignores null and pushes a bool to every rule. Views learn
        /// of changes only through the explicit notifications in OnChecked, OnImport and
        /// MmsSelectionChanged.
        /// </summary>
        public bool? AllChecked
        {
            get
            {
                if (Rules.Any())
                {
                    if (Rules.All(r => r.Enabled))
                    {
                        return true;
                    }
                    else if (Rules.All(r => !r.Enabled))
                    {
                        return false;
                    }
                    else
                    {
                        return null;
                    }
                }
                else
                {
                    return false;
                }
            }
            set
            {
                if (value is bool v)
                {
                    foreach (var rule in Rules)
                    {
                        rule.Enabled = v;
                    }
                }
            }
        }

        public bool IsMasterAdmin
        {
            get => GetValue(nameof(IsMasterAdmin), false);
            set => SetValue(nameof(IsMasterAdmin), value);
        }

        public bool UseDefaultSettings
        {
            get => GetValue(nameof(UseDefaultSettings), true);
            set => SetValue(nameof(UseDefaultSettings), value);
        }

        /// <summary>
        /// Derived from DateTime. The setter steps forward one day at a time until the weekday
        /// matches, so it takes at most six steps and keeps the time of day. For example, Wednesday
        /// 10:30 set to Monday adds five days, giving the next Monday 10:30. Setting the current
        /// day changes nothing.
        /// </summary>
        public DayOfWeek WeekDay
        {
            get => DateTime.DayOfWeek;
            set
            {
                while (DateTime.DayOfWeek != value)
                {
                    DateTime = DateTime.AddDays(1);
                }
            }
        }

        public ClientAutoMoveInterval Interval
        {
            get => GetValue(nameof(Interval), ClientAutoMoveInterval.Daily);
            set => SetValue(nameof(Interval), value);
        }

        public DateTime DateTime
        {
            // The default handed to GetValue is DateTime.Now, evaluated at the moment of each
            // read.
            get => GetValue(nameof(DateTime), DateTime.Now);
            set => SetValue(nameof(DateTime), value);
        }

        /// <summary>
        /// The setter keeps the date and hour, replaces the minute and sets seconds to zero, so
        /// sub-minute parts are dropped. A value outside 0–59 makes the DateTime constructor throw
        /// ArgumentOutOfRangeException.
        /// </summary>
        public int Minutes
        {
            get => DateTime.Minute;
            set
            {
                DateTime = new DateTime(DateTime.Year, DateTime.Month, DateTime.Day, DateTime.Hour, value, 0);
            }
        }

        public bool MoveOnlySelfActivated
        {
            get => GetValue(nameof(MoveOnlySelfActivated), true);
            set => SetValue(nameof(MoveOnlySelfActivated), value);
        }

        /// <summary>
        /// Evaluated afresh on every read against the current _serverName. The CanExecute
        /// predicates of Add, Edit, Delete, Import and Export depend on it, which is why
        /// MmsSelectionChanged re-raises them.
        /// </summary>
        public bool IsWriteMode => _serviceSettings.HasWriteMode(_serverName);

        /// <summary>
        /// All seven enum values in numeric order, Sunday first.
        /// </summary>
        public IEnumerable<DayOfWeek> DaysOfWeek { get; } = ((DayOfWeek[])Enum.GetValues(typeof(DayOfWeek))).Cast<DayOfWeek>();

        /// <summary>
        /// Rules is ordered by Priority whenever it is loaded or imported. _selectedRules mirrors
        /// the view's current selection and is replaced only in OnSelectionChanged.
        /// </summary>
        public ObservableCollectionEx<MoveClientRuleViewModel> Rules { get; } = new ObservableCollectionEx<MoveClientRuleViewModel>();
        readonly ObservableCollectionEx<MoveClientRuleViewModel> _selectedRules = new ObservableCollectionEx<MoveClientRuleViewModel>();

        /// <summary>
        /// Edit needs exactly one selected rule, Delete at least one, and Export at least one rule,
        /// all in write mode. Priority, MoveNow, Checked and SelectionChanged have no predicate.
        /// The shared view from mainServerManager gets this instance as its DataContext before its
        /// content is replaced with a new ClientActivationSettingsDialog.
        /// </summary>
        [ImportingConstructor]
        public ClientActivationSettingsDialogViewModel(
            IMessenger messenger,
            IAdminServiceProvider adminService,
            IUIVisualizerService uiVisualizer,
            IAdminServiceSettings serviceSettings,
            IMainServerDialogManagerViewModel mainServerManager)
        {
            _adminService = adminService;
            _mainServerManager = mainServerManager;
            _serviceSettings = serviceSettings;
            _uiVisualizer = uiVisualizer;
            _messenger = messenger;
            AddRuleCommand = new DelegateCommand(OnAddRule, _ => IsWriteMode);
            EditRuleCommand = new DelegateCommand(OnEditRule, _ => IsWriteMode && _selectedRules.Count == 1);
            DeleteRuleCommand = new DelegateCommand(OnDeleteRule, _ => IsWriteMode && _selectedRules.Any());
            SelectionChangedCommand = new DelegateCommand(OnSelectionChanged);
            PriorityDownCommand = new DelegateCommand(OnPriorityDown);
            PriorityUpCommand = new DelegateCommand(OnPriorityUp);
            MoveNowCommand = new DelegateCommand(OnMoveNow);
            CheckedCommand = new DelegateCommand(OnChecked);
            ImportCommand = new DelegateCommand(OnImport, _ => IsWriteMode);
            ExportCommand = new DelegateCommand(OnExport, _ => IsWriteMode && Rules.Any());

            View = mainServerManager.View;
            View.DataContext = this;
            mainServerManager.SetContentView(new ClientActivationSettingsDialog());
        }

        /// <summary>
        /// Writes the current settings as JSON to the stream chosen in the save dialog. A non-empty
        /// error is shown and nothing is written. A null stream with no error writes nothing.
        /// </summary>
        void OnExport(object obj)
        {
            _uiVisualizer.ShowSaveFileDialog(this, new FileDialogOptions
            {
                Title = ResHelper<ControlsRes>.Get("Common.Export"),
                DefaultExt = ".json",
                Filter = "(.json)|*.json",
            }, (stream, filename, error) =>
            {
                if (!string.IsNullOrEmpty(error))
                {
                    _uiVisualizer.ShowError(error, null);
                    return;
                }
                if (stream != null)
                {
                    var ms = new MoveClientSettings
                    {
                        Rules = Rules.Select(rule => new MoveClientRule(rule.Rule)).ToList(),
                        UseDefaultSettings = UseDefaultSettings,
                        MoveOnlySelfActivated = MoveOnlySelfActivated,
                        DateTime = DateTime,
                        Interval = Interval
                    };
                    // Disposing the StreamWriter also closes the stream it wraps.
                    using (var sw = new StreamWriter(stream))
                    {
                        new JsonSerializer().Serialize(sw, ms);
                    }
                }
            });
        }

        /// <summary>
        /// Reads a MoveClientSettings from a chosen JSON file and replaces all settings and rules
        /// with it, ordering rules by Priority. Any exception during open, read or apply is caught
        /// and its message stored in error. A stored error, or a null file info, shows only the
        /// generic import-error text and not the message.
        /// </summary>
        void OnImport(object obj)
        {
            _uiVisualizer.ShowOpenFileDialog(this, new FileDialogOptions
            {
                Title = ResHelper<ControlsRes>.Get("Common.Import"),
                DefaultExt = ".json",
                Filter = "(.json)|*.json",
            }, (fi, error) =>
            {
                if (fi != null)
                {
                    FileStream fs = null;
                    try
                    {
                        fs = fi.OpenRead();
                        using (var sr = new StreamReader(fs))
                        {
                            // The StreamReader now owns the file, so fs is cleared and the finally
                            // block disposes the file only if it was opened but the reader was
                            // never created.
                            fs = null;
                            // A result that isn't a MoveClientSettings, such as a file holding
                            // JSON null, returns here silently and skips the error check below.
                            if (!(new JsonSerializer().Deserialize(sr, typeof(MoveClientSettings)) is MoveClientSettings ms))
                            {
                                return;
                            }
                            Rules.ReplaceRange(ms.Rules.Select(rule => new MoveClientRuleViewModel(rule)).OrderBy(rule => rule.Priority));
                            UseDefaultSettings = ms.UseDefaultSettings;
                            MoveOnlySelfActivated = ms.MoveOnlySelfActivated;
                            DateTime = ms.DateTime;
                            Interval = ms.Interval;
                            // WeekDay and AllChecked are computed from DateTime and Rules, so
                            // their change must be announced explicitly.
                            NotifyPropertyChanged(nameof(WeekDay), nameof(AllChecked));
                        }
                    }
                    catch (Exception ex)
                    {
                        error = ex.Message;
                    }
                    finally
                    {
                        fs?.Dispose();
                    }
                }
                if (fi == null || !string.IsNullOrEmpty(error))
                {
                    _uiVisualizer.ShowError(ResHelper<ControlsRes>.Get("Common.ImportError"), null);
                }
            });
        }

        /// <summary>
        /// Sends the dialog's current in-memory settings, whether or not Save was called, to the
        /// server's move-by-rules call. On completion it clears IsBusy and publishes
        /// ClientTreeReloadEvent(true).
        /// </summary>
        void OnMoveNow(object obj)
        {
            IsBusy = true;
            _adminService.InvokeAsync(a => a.BeginMoveClientsByRules, a => a.EndMoveClientsByRules, new SetMoveClientSettingsParam
            {
                Settings = new MoveClientSettings
                {
                    Rules = Rules.Select(rule => new MoveClientRule(rule.Rule)).ToList(),
                    UseDefaultSettings = UseDefaultSettings,
                    MoveOnlySelfActivated = MoveOnlySelfActivated,
                    DateTime = DateTime,
                    Interval = Interval
                },
                ServerName = _serverName
            }, () =>
            {
                IsBusy = false;
                _messenger.Publish(new ClientTreeReloadEvent(true));
            });
        }

        void OnChecked(object obj)
        {
            NotifyPropertyChanged(nameof(AllChecked));
        }

        /// <summary>
        /// Handles the selected rules from the highest Priority value down, so that a selected
        /// block moves as one. With priorities 1–4 and 2 and 3 selected, 3 first swaps with 4, and
        /// then 2 swaps with the unselected rule that now holds 3, which leaves the selection at 3
        /// and 4. With 3 and 4 selected, nothing moves: 4 has no higher neighbour, and 3's
        /// neighbour is selected.
        /// </summary>
        void OnPriorityDown(object obj)
        {
            foreach (var rule in _selectedRules.OrderByDescending(item => item.Priority))
            {
                var rule2 = Rules.OrderBy(item => item.Priority).FirstOrDefault(item => item.Priority > rule.Priority);
                if (rule2 != null && !_selectedRules.Contains(rule2))
                {
                    // The two priority values are exchanged: 3 and 4 become 4 and 3. Only
                    // Priority values change; the Rules collection keeps its order.
                    var priority = rule2.Priority;
                    rule2.Priority = rule.Priority;
                    rule.Priority = priority;
                }
            }
        }

        /// <summary>
        /// Mirror of OnPriorityDown. It walks the selection from the lowest value up and swaps each
        /// rule with the nearest lower value, unless that rule is itself selected.
        /// </summary>
        void OnPriorityUp(object obj)
        {
            foreach (var rule in _selectedRules.OrderBy(item => item.Priority))
            {
                var rule2 = Rules.OrderByDescending(item => item.Priority).FirstOrDefault(item => item.Priority < rule.Priority);
                if (rule2 != null && !_selectedRules.Contains(rule2))
                {
                    var priority = rule2.Priority;
                    rule2.Priority = rule.Priority;
                    rule.Priority = priority;
                }
            }
        }

        /// <summary>
        /// Only MapSelectorEventArgs replace the selection. Any other argument just refreshes the
        /// Delete and Edit enablement.
        /// </summary>
        void OnSelectionChanged(object obj)
        {
            if (obj is MapSelectorEventArgs args)
            {
                _selectedRules.ReplaceRange(args.SelectedItems.Cast<MoveClientRuleViewModel>());
            }
            DeleteRuleCommand.RaiseCanExecuteChanged();
            EditRuleCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Opens the rule details dialog on the first selected rule. On a commit with a valid item,
        /// it copies six fields into that same view model, so its place in Rules and _selectedRules
        /// is kept. The entered Priority is applied as is, and Rules is not re-sorted here. Click
        /// returns true for non-commit buttons, false when the model has the wrong type or the item
        /// fails IsValid.
        /// </summary>
        void OnEditRule(object obj)
        {
            _uiVisualizer.ShowDialogModel<IRuleDetailsDialogViewModel>(this, new DialogOptions()
            {
                AllowResize = true,
                Title = ResHelper<Resources.Res>.Get("ClientActivationSettingsDialog.Title"),
                Init = o => (o as IRuleDetailsDialogViewModel)?.Init(_serverName, _selectedRules.First()),
                Click = delegate (object o, DialogButton b)
                {
                    if (!b.IsCommit())
                    {
                        return true;
                    }
                    if (!(o is RuleDetailsDialogViewModel rdd))
                    {
                        return false;
                    }
                    if (!rdd.Item.IsValid())
                    {
                        return false;
                    }
                    _selectedRules.First().ClientType = rdd.Item.ClientType;
                    _selectedRules.First().GroupPattern = rdd.Item.GroupPattern;
                    _selectedRules.First().RuleType = rdd.Item.RuleType;
                    _selectedRules.First().ClientPattern = rdd.Item.ClientPattern;
                    _selectedRules.First().Priority = rdd.Item.Priority;
                    _selectedRules.First().Enabled = rdd.Item.Enabled;
                    return true;
                }
            });
        }

        void OnDeleteRule(object obj)
        {
            // The command is fed both keyboard events and ordinary invocations. Keyboard events
            // for any key other than Delete are ignored, and every other parameter goes on to the
            // confirmation.
            if (obj is MapKeyboardEventArgs args && args.Key != Key.Delete)
            {
                return;
            }
            _uiVisualizer.ShowYesNo(ResHelper<ControlsRes>.Get("Common.ConfirmDelete"), CustomDialogIcons.Question, r =>
            {
                if (r == CustomDialogResults.Yes)
                {
                    // Removes every selected rule. The remaining priorities are not renumbered, so
                    // gaps can stay.
                    Rules.RemoveRange(_selectedRules);
                }
            });
        }

        /// <summary>
        /// Opens the rule details dialog on a new enabled rule whose Priority is one above the
        /// current maximum, or 1 when Rules is empty. For example, existing priorities 1, 2 and 5
        /// give 6. A committed, valid item is appended to the end of Rules.
        /// </summary>
        void OnAddRule(object obj)
        {
            _uiVisualizer.ShowDialogModel<IRuleDetailsDialogViewModel>(this, new DialogOptions()
            {
                AllowResize = true,
                Title = ResHelper<Resources.Res>.Get("ClientActivationSettingsDialog.Title"),
                Init = o =>
                (o as IRuleDetailsDialogViewModel)?.Init(_serverName, new MoveClientRuleViewModel(new MoveClientRule
                {
                    ClientType = 15,
                    RuleType = 1,
                    GroupPattern = string.Empty,
                    Priority = Rules.Any() ? Rules.Max(item => item.Priority) + 1 : 1,
                    Enabled = true
                })),
                Click = delegate (object o, DialogButton b)
                {
                    if (!b.IsCommit())
                    {
                        return true;
                    }
                    if (!(o is RuleDetailsDialogViewModel rdd))
                    {
                        return false;
                    }
                    if (!rdd.Item.IsValid())
                    {
                        return false;
                    }
                    Rules.Add(rdd.Item);
                    return true;
                }
            });
        }

        /// <summary>
        /// Registers this instance with the main server manager as its IMainServerManager.
        /// </summary>
        public void Init()
        {
            _mainServerManager.SetIMainServerManagerInterface(this, true, null);
        }

        /// <summary>
        /// Only the first server name is used. A null or empty list sets _serverName to null. The
        /// asynchronous load replaces rules and schedule and clears IsBusy in its callback. The
        /// command and IsWriteMode refreshes below run at once, without waiting for the load,
        /// because write mode depends only on _serverName.
        /// </summary>
        public void MmsSelectionChanged(IList<string> mmsNames)
        {
            _serverName = mmsNames?.Count > 0 ? mmsNames[0] : null;
            IsBusy = true;
            _adminService.InvokeAsync<string, MoveClientSettings>(a => a.BeginGetMoveClientSettings, a => a.EndGetMoveClientSettings, _serverName, r =>
            {
                Rules.ReplaceRange(r.Rules.Select(rule => new MoveClientRuleViewModel(rule)).OrderBy(rule => rule.Priority));
                UseDefaultSettings = r.UseDefaultSettings;
                MoveOnlySelfActivated = r.MoveOnlySelfActivated;
                DateTime = r.DateTime;
                Interval = r.Interval;
                NotifyPropertyChanged(nameof(WeekDay), nameof(AllChecked));
                IsBusy = false;
            }
            );
            DeleteRuleCommand.RaiseCanExecuteChanged();
            EditRuleCommand.RaiseCanExecuteChanged();
            AddRuleCommand.RaiseCanExecuteChanged();
            ImportCommand.RaiseCanExecuteChanged();
            ExportCommand.RaiseCanExecuteChanged();
            NotifyPropertyChanged(nameof(IsWriteMode));
        }

        /// <summary>
        /// Sends the same kind of snapshot as OnMoveNow, made from Rules and the schedule
        /// properties, to the server's set-settings call. Its completion callback only clears
        /// IsBusy.
        /// </summary>
        public void Save()
        {
            IsBusy = true;
            _adminService.InvokeAsync(a => a.BeginSetMoveClientSettings, a => a.EndSetMoveClientSettings, new SetMoveClientSettingsParam
            {
                Settings = new MoveClientSettings
                {
                    Rules = Rules.Select(rule => new MoveClientRule(rule.Rule)).ToList(),
                    UseDefaultSettings = UseDefaultSettings,
                    MoveOnlySelfActivated = MoveOnlySelfActivated,
                    DateTime = DateTime,
                    Interval = Interval
                },
                ServerName = _serverName
            }, () =>
            {
                IsBusy = false;
            }
            );
        }
    }
}
