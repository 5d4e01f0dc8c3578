/*
 * Backs a firewall rule-set editor. It loads the rule sets for the servers picked in the client
 * tree and the rules of the selected set, and lets the user add, edit, delete, reorder, activate,
 * import and export rules before sending the changes through the admin service. Edits stay local:
 * rules live in _rules, removed rule ids in _deletedIDs, and a baseline of the selected set in
 * _oldRuleSet, and IsModified compares these with the current state. ApplyTask turns that pending
 * state into one apply call, and CheckSaveChanges offers to run it before a reload would throw the
 * edits away. Attach subscribes to messenger and view events, and Dettach removes them and cancels
 * the load tracked by _taskId.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Input;
using Telerik.Windows.Data;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Controls.Resources;
using Dalnolio.AntiVirus.Business.Admin.Controls.TriggerActions;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Firewall;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Tenant;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Events;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Extensions;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Modules;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services.UIVisualizerService;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Module.Firewall.Resources;
using Dalnolio.AntiVirus.Business.Admin.Module.Firewall.ViewModels;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabPolicy;
using Dalnolio.AntiVirus.Business.Admin.Module.Firewall.Views;
using Res = Dalnolio.AntiVirus.Business.Admin.Module.Firewall.Resources.Res;
using ControlsRes = Dalnolio.AntiVirus.Business.Admin.Controls.Resources.Res;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Firewall.PresentationModels
{
    /// <summary>
    /// The NonShared MEF policy gives each import its own instance, so each view holds its own rule
    /// lists, selection and subscriptions.
    /// </summary>
    [Export(typeof(IRuleSetsViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public sealed class RuleSetsViewModel : ViewModel, IRuleSetsViewModel, IViewSave, IAttachable, IDisposable
    {
        private readonly IUIVisualizerService _uiVisualizer;
        private readonly IMessenger _messenger;
        /// <summary>
        /// Wraps the server's Begin/End operation pairs. Its InvokeAsync overloads take either one
        /// operation with a callback, with or without a task id, or an iterator of tasks such as
        /// ApplyTask and NewRuleSetTask.
        /// </summary>
        private readonly IAdminServiceProvider _adminService;
        private readonly IAdminServiceSettings _serviceSettings;
        /// <summary>
        /// Receives this instance in Attach and loses it in Dettach; Save is the IViewSave entry
        /// point it works with.
        /// </summary>
        private readonly IViewSaveProxy _saveProxy;
        private readonly IAdminSettings _settings;

        /// <summary>
        /// Its ChangeModuleMessage holds the text shown before leaving the module;
        /// SetChangeModuleMessage sets it to a warning while there are unsaved edits, and to an
        /// empty string otherwise.
        /// </summary>
        private readonly IModuleContextService _moduleService;

        /// <summary>
        /// Created in the constructor with this instance as its DataContext.
        /// </summary>
        public System.Windows.Controls.Control View { get; private set; }

        public ICommand NewRuleSetCommand { get; private set; }
        public ICommand NewRuleCommand { get; private set; }
        public ICommand EditRuleCommand { get; private set; }
        public ICommand DeleteRuleCommand { get; private set; }
        public ICommand DeleteRuleSetCommand { get; private set; }
        public ICommand AssistantRuleCommand { get; private set; }
        public ICommand SelectionChangedCommand { get; private set; }
        public ICommand UpdatePriorityCommand { get; private set; }
        public ICommand SetRuleActiveCommand { get; private set; }
        public ICommand ApplyCommand { get; private set; }
        public ICommand RejectCommand { get; private set; }
        public ICommand ExportRuleSetCommand { get; private set; }
        public ICommand ImportRuleSetCommand { get; private set; }


        /// <summary>
        /// Working copy of the selected set's rules. All edits happen here and are copied into
        /// SelectedRuleSet.Rules only by export and ApplyTask.
        /// </summary>
        private readonly ObservableCollectionEx<FirewallRuleViewModel> _rules = new ObservableCollectionEx<FirewallRuleViewModel>();
        /// <summary>
        /// Rule sets loaded for the current server selection, each wrapped in a view model.
        /// </summary>
        private readonly ObservableCollectionEx<FirewallRuleSetViewModel> _ruleSets = new ObservableCollectionEx<FirewallRuleSetViewModel>();
        /// <summary>
        /// Mirrors the grid selection and is set only through OnSelectionChanged; the edit, delete
        /// and priority commands act on it.
        /// </summary>
        private readonly ObservableCollectionEx<FirewallRuleViewModel> _selectedRules = new ObservableCollectionEx<FirewallRuleViewModel>();
        /// <summary>
        /// Taken from the last client tree selection and read by the rule, assistant and new-set
        /// dialogs for windows clients and tenants; it is null until the first tree selection
        /// arrives.
        /// </summary>
        private ClientTreeSelectEventParam _currentTreeItem;
        /// <summary>
        /// Null until a tree node is selected. It drives UIEnabled and is sent with the rule-set
        /// load and with new sets.
        /// </summary>
        private List<string> _serverNames;

        /// <summary>
        /// Passed in and written back by ref on each rule and rule-set load, so those loads share
        /// one id, which Dettach cancels.
        /// </summary>
        private Guid _taskId = Guid.Empty;
        /// <summary>
        /// Ids of rules removed locally. They are sent as DeletedPolicyIDs on apply and cleared on
        /// reload, cancel and a successful apply.
        /// </summary>
        private readonly List<IDParam> _deletedIDs = new List<IDParam>();
        /// <summary>
        /// Baseline of the selected set, built when a set is selected and again after a successful
        /// apply, and compared with SelectedRuleSet.RuleSet in IsModified. CancelSettings resets it
        /// to null.
        /// </summary>
        private FirewallRuleSet _oldRuleSet;

        /// <summary>
        /// True only when at least one selected server is in write mode; false before any tree
        /// selection. Most command predicates require it.
        /// </summary>
        public bool UIEnabled => _serverNames != null && _serverNames.Any(server => _serviceSettings.HasWriteMode(server));
        public bool IsMasterAdmin => _settings.IsMasterAdmin;
        public bool IsBusy
        {
            get { return GetValue<bool>("IsBusy"); }
            set { SetValue("IsBusy", value); }
        }

        public bool IsModified
        {
            get
            {
                // _oldRuleSet is non-null only after the setter or ApplyTask has set
                // SelectedRuleSet as well. Any difference from the baseline counts as a change.
                if ((_oldRuleSet != null) && ObjectComparer.CreateDiff(_oldRuleSet, SelectedRuleSet.RuleSet) != null) return true;
                // Otherwise pending deletions or any added or modified rule count. Example: one
                // rule deleted and nothing else touched gives true.
                return _deletedIDs.Any() || _rules.Any(rule => rule.Modified || rule.Added);
            }

        }
        public bool EditEnabled => SelectedRuleSet != null;
        public FirewallRuleSetViewModel SelectedRuleSet
        {
            get { return GetValue<FirewallRuleSetViewModel>("SelectedRuleSet"); }
            set
            {
                // The assignment runs inside CheckSaveChanges. With unsaved edits the user is
                // asked first, and the new value takes effect only after the answer, or after the
                // save completes when Yes is chosen.
                CheckSaveChanges(() =>
                {
                    // The baseline is built from the incoming set with the FirewallRuleSet
                    // constructor, so IsModified has something to compare against from the moment
                    // the set is chosen.
                    if (value != null)
                        _oldRuleSet = new FirewallRuleSet(value.RuleSet);
                    else
                        _oldRuleSet = null;
                    SetValue("SelectedRuleSet", value);
                    // These predicates read SelectedRuleSet, so they are requeried once the new
                    // value is stored.
                    AssistantRuleCommand.RaiseCanExecuteChanged();
                    NewRuleCommand.RaiseCanExecuteChanged();
                    DeleteRuleSetCommand.RaiseCanExecuteChanged();
                    ExportRuleSetCommand.RaiseCanExecuteChanged();
                    NotifyPropertyChanged("EditEnabled");
                    ApplyCommand.RaiseCanExecuteChanged();
                    RejectCommand.RaiseCanExecuteChanged();
                    // Reloads _rules for the new set and drops deletions that belonged to the
                    // previous one.
                    RefreshRules();
                });
            }
        }

        /// <summary>
        /// Wraps _rules for the grid's filtering; its ItemCount after filtering is what
        /// PublishItems reports.
        /// </summary>
        private readonly QueryableCollectionView _itemsSource;
        public QueryableCollectionView ItemsSource => _itemsSource;

        private void RefreshRules()
        {
            // Deletion ids refer to the previous set's rules, so they are cleared before any load.
            _deletedIDs.Clear();
            if (SelectedRuleSet != null)
            {
                IsBusy = true;
                // Loads the rules for the selected set's id asynchronously under the shared
                // _taskId. A null result clears IsBusy but leaves _rules unchanged.
                _adminService.InvokeAsync<IDParam, List<FirewallRule>>(_taskId,
                    s => s.BeginGetFirewallRules,
                    s => s.EndGetFirewallRules, SelectedRuleSet.RuleSet.IDParam, ref _taskId, r =>
                    {
                        IsBusy = false;
                        if (r != null)
                        {
                            // Each server rule is wrapped in a new view model, replacing the whole
                            // list in one step, and the visible count is published.
                            _rules.ReplaceRange(r.Select(item => new FirewallRuleViewModel(item)));
                            PublishItems();
                        }
                    });
            }
            else
            {
                // With no set selected, the grid is emptied and a count is published for the empty
                // list.
                _rules.Clear();
                PublishItems();
            }
        }

        public ObservableCollection<FirewallRuleSetViewModel> RuleSets => _ruleSets;

        /// <summary>
        /// Refilled from each tree selection. When it holds exactly one tenant, that tenant's id
        /// filters the rule-set load.
        /// </summary>
        public Dalnolio.AntiVirus.Business.Admin.Controls.Helpers.ObservableCollectionEx<TenantItem> TenantItems { get;} = new ObservableCollectionEx<TenantItem>();

        [ImportingConstructor]
        public RuleSetsViewModel(IMessenger messenger, IUIVisualizerService uiVisualizer,
            IAdminServiceProvider adminService, IAdminServiceSettings serviceSettings, IViewSaveProxy saveProxy, IAdminSettings settings,
            IUISyncContext uiSync, IModuleContextService moduleService)
        {
            // The collection view over _rules is built first, before the event wiring in Attach
            // uses it.
            _itemsSource = new QueryableCollectionView(_rules);
            _messenger = messenger;
            _uiVisualizer = uiVisualizer;
            _adminService = adminService;
            _serviceSettings = serviceSettings;
            _saveProxy = saveProxy;
            _settings = settings;
            _moduleService = moduleService;

            // Command predicates read UIEnabled, SelectedRuleSet and _selectedRules. They are
            // requeried where RaiseCanExecuteChanged is called: the SelectedRuleSet setter,
            // GetFirewallRuleSets and OnSelectionChanged.
            NewRuleSetCommand = new DelegateCommand(OnNewRuleSet, o => UIEnabled);
            NewRuleCommand = new DelegateCommand(OnNewRule, o => UIEnabled && _ruleSets.Any() && SelectedRuleSet != null);
            // Delete and the priority commands need a non-empty selection in which every rule is
            // editable.
            DeleteRuleCommand = new DelegateCommand(OnDeleteRule, o => UIEnabled && _selectedRules != null && _selectedRules.Count > 0 && _selectedRules.All(item => item.IsEditable));
            AssistantRuleCommand = new DelegateCommand(OnAssistantRule, o => UIEnabled && _ruleSets.Any() && SelectedRuleSet != null);
            DeleteRuleSetCommand = new DelegateCommand(OnDeleteRuleSet, o => UIEnabled && SelectedRuleSet != null);
            SelectionChangedCommand = new DelegateCommand(OnSelectionChanged);

            UpdatePriorityCommand = new DelegateCommand(OnUpdatePriority,
                o => UIEnabled && (_selectedRules != null && _selectedRules.Count > 0 && _selectedRules.All(item => item.IsEditable)));

            // Edit needs exactly one selected rule that is editable, and it does not check
            // UIEnabled.
            EditRuleCommand = new DelegateCommand(OnEditRule,
            o => _selectedRules != null && _selectedRules.Count == 1 && _selectedRules.First().IsEditable);

            SetRuleActiveCommand = new DelegateCommand(OnSetRuleActive, o => UIEnabled);
            RejectCommand = new DelegateCommand(CancelSettings, o => UIEnabled && SelectedRuleSet != null);
            ApplyCommand = new DelegateCommand(ApplySettings, o => UIEnabled && SelectedRuleSet != null);


            // Import has no predicate. Export needs only a selected set.
            ImportRuleSetCommand = new DelegateCommand(OnImportRuleSet);
            ExportRuleSetCommand = new DelegateCommand(OnExportRuleSet, o => SelectedRuleSet != null);

            // The view gets this instance as its DataContext here; events reach the model only
            // after Attach.
            View = new RuleSetsView() { DataContext = this };
        }

        public void Attach()
        {
            // Lets the module switch read whether unsaved rule changes exist before leaving.
            _messenger.Subscribe<RequestModuleChangeEvent>(SetChangeModuleMessage);
            _messenger.Publish(new CustomMenuChangeEvent(CustomMenuType.ShowWindowsClients), false);

            _messenger.Subscribe<ModuleActivateEvent>(OnModuleActivate);
            _messenger.Subscribe<ClientTreeSelectedEvent>(OnClientTreeSelected);
            // Filter additions, filter edits and changes to the view all republish the visible
            // item count.
            _itemsSource.FilterDescriptors.CollectionChanged += CollectionChanged;
            _itemsSource.FilterDescriptors.ItemChanged += FilterDescriptors_ItemChanged;
            _itemsSource.CollectionChanged += CollectionChanged;

            // Registers with the save proxy so the IViewSave Save below can be reached through it.
            _saveProxy.Register(this);
        }

        /// <summary>
        /// Mirrors Attach one for one. It also cancels the load tracked by _taskId and unregisters
        /// from the save proxy.
        /// </summary>
        public void Dettach()
        {
            _messenger.Unsubscribe<RequestModuleChangeEvent>(SetChangeModuleMessage);
            _messenger.Unsubscribe<ModuleActivateEvent>(OnModuleActivate);
            _messenger.Unsubscribe<ClientTreeSelectedEvent>(OnClientTreeSelected);
            _itemsSource.FilterDescriptors.CollectionChanged -= CollectionChanged;
            _itemsSource.FilterDescriptors.ItemChanged -= FilterDescriptors_ItemChanged;
            _itemsSource.CollectionChanged -= CollectionChanged;
            _adminService.Cancel(_taskId);

            _saveProxy.Unregister(this);
        }

        /// <summary>
        /// Shared by the filter-collection and view change events; it only republishes the count.
        /// </summary>
        private void CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            PublishItems();
        }

        private void FilterDescriptors_ItemChanged(object sender, Telerik.Windows.Data.ItemChangedEventArgs<Telerik.Windows.Data.IFilterDescriptor> e)
        {
            PublishItems();
        }
        /// <summary>
        /// Publishes the number of rules left after filtering. The selection count goes out
        /// separately in OnSelectionChanged.
        /// </summary>
        private void PublishItems()
        {
            _messenger.Publish(new ItemsEvent(null, _itemsSource.ItemCount));
        }

        #region Overrides

        /// <summary>
        /// The event argument is not read, which is why OnClientTreeSelected calls this with null.
        /// </summary>
        public void SetChangeModuleMessage(RequestModuleChangeEvent e)
        {
            if (this.IsModified)
                _moduleService.ChangeModuleMessage = ResHelper<Res>.Get("RuleSetsView.msgSaveRulsetSettings");
            else
                _moduleService.ChangeModuleMessage = string.Empty;
        }

        #endregion

        #region Commands

        #region Import/Export

        /// <summary>
        /// Imports an XML file: the file's bytes are read on the client, deserialized by the
        /// server, and the rules found go into a new rule set through the new-set dialog.
        /// </summary>
        private void OnImportRuleSet(object obj)
        {
            _uiVisualizer.ShowOpenFileDialog(this, new FileDialogOptions()
            {
                Title = ResHelper<Res>.Get("RuleSetsView.ImportRuleSet"),
                DefaultExt = ".xml",
                Filter = "(.xml)|*.xml"
            },
            (fi, error) =>
            {
                // Stays null when no file was chosen, so nothing further happens unless there is
                // an error to show.
                byte[] data = null;
                try
                {
                    if (fi != null)
                    {
                        using (var fs = fi.OpenRead())
                        {
                            // The buffer is sized from the stream length, and the whole file is
                            // read in one Read call.
                            data = new byte[fs.Length];
                            fs.Read(data, 0, data.Length);
                        }
                    }
                }
                catch (Exception exc)
                {
                    // Read failures go through the same error display as errors reported by the
                    // dialog itself.
                    error = exc.Message;
                }

                if (!string.IsNullOrEmpty(error))
                {
                    _uiVisualizer.ShowError(error);
                    return;
                }

                // A null deserialization result means the file could not be turned into a rule
                // set, and a generic import error is shown.
                if (data != null)
                    _adminService.InvokeAsync<byte[], FirewallRuleSet>(
                        s => s.BeginDeserializeFirewallRuleSet,
                        s => s.EndDeserializeFirewallRuleSet,
                        data,
                        result =>
                        {
                            if (result != null)
                            {
                                // Only the imported rules are kept; name, comment, stealth mode
                                // and tenant come from the new-set dialog.
                                SaveImportedRuleSet(result.Rules);
                            }
                            else
                            {
                                _uiVisualizer.ShowError(ResHelper<ControlsRes>.Get("Common.ImportError"));
                            }
                        });
            });
        }

        /// <summary>
        /// Each imported rule is wrapped in a view model and paired with true, the same shape as
        /// the defaults passed in OnNewRuleSet, and the new-set flow then runs with IsBusy held
        /// until it ends.
        /// </summary>
        private void SaveImportedRuleSet(List<FirewallRule> rules)
        {
            IsBusy = true;
            _adminService.InvokeAsync(
                NewRuleSetTask(rules.Select(rule => new ItemPair<FirewallRuleViewModel, bool>(new FirewallRuleViewModel(rule), true)).ToList()),
                () => IsBusy = false);
        }

        /// <summary>
        /// Copies the working _rules into SelectedRuleSet.Rules before SelectedRuleSet.RuleSet is
        /// sent to the server for serialization.
        /// </summary>
        private void OnExportRuleSet(object obj)
        {
            SelectedRuleSet.Rules.ReplaceRange(_rules);
            _uiVisualizer.ShowSaveFileDialog(this, new FileDialogOptions()
            {
                Title = ResHelper<Res>.Get("RuleSetsView.ExportRuleSet"),
                DefaultExt = ".xml",
                Filter = "(.xml)|*.xml"
            },
            (stream, file, error) =>
            {
                if (!string.IsNullOrEmpty(error))
                {
                    _uiVisualizer.ShowError(error);
                    return;
                }

                // Serialization happens on the server. Its bytes are written to the stream chosen
                // in the dialog, and the stream is disposed after the write.
                if (stream != null)
                    _adminService.InvokeAsync<FirewallRuleSet, byte[]>(
                        s => s.BeginSerializeFirewallRuleSet,
                        s => s.EndSerializeFirewallRuleSet,
                        SelectedRuleSet.RuleSet,
                        result =>
                        {

                            try
                            {
                                using (stream)
                                {
                                    stream.Write(result, 0, result.Length);
                                }
                            }
                            catch (Exception exc)
                            {
                                // Write failures are shown through the same error path as dialog
                                // errors.
                                error = exc.Message;
                            }

                            if (!string.IsNullOrEmpty(error))
                            {
                                _uiVisualizer.ShowError(error);
                            }
                        });
            });
        }

        #endregion


        /// <summary>
        /// 客户端树节点选中时触发该方法。重新加载规则集。
        /// </summary>
        public void OnClientTreeSelected(ClientTreeSelectedEvent e)
        {
            // A null event is ignored.
            if (e == null) return;
            // Stores a DeepClone of the selection; dialogs later read windows clients and tenants
            // from it.
            _currentTreeItem = e.Param.DeepClone();
            // Tenants and the leave-module message are updated at once, before any save prompt,
            // while the server list changes only after the prompt.
            TenantItems.ReplaceRange(_currentTreeItem.ReadTenants());
            SetChangeModuleMessage(null);

            CheckSaveChanges(() =>
            {
                // Server names come from the event's own param. The reload runs only after
                // CheckSaveChanges, so a chosen save finishes before the lists are cleared.
                _serverNames = e.Param.ServerNames.ToList();
                NotifyPropertyChanged("UIEnabled");
                GetFirewallRuleSets();
            });
        }

        public void OnModuleActivate(ModuleActivateEvent e)
        {
            // Reacts only to the firewall module's own activation, compared by caption.
            if (e == null) return;
            if (!FirewallModule.CaptionUI.Equals(e.Module)) return;
            // Example: IsActive true with Tag true starts the new-rule-set flow; a Tag of false,
            // null or any non-bool value does nothing.
            if (e.IsActive && e.Tag is bool && (bool)e.Tag)
            {
                OnNewRuleSet(null);
            }
        }

        /// <summary>
        /// Reloads the rule sets for _serverNames. The optional select callback picks the set to
        /// show after loading; without it the first set is selected.
        /// </summary>
        private void GetFirewallRuleSets(Action select = null)
        {
            _ruleSets.Clear();
            // Goes through the setter, which runs RefreshRules and so clears _rules while no set
            // is selected.
            SelectedRuleSet = null;

            IsBusy = true;
            if (_serverNames != null && _serverNames.Count > 0)
            {
                // Only a single tenant filters the load, and a tenant id of 0 counts as no filter.
                // Example: one tenant with id 5 gives 5; one with id 0, or two tenants, gives
                // null.
                long? tenantId = TenantItems.Count == 1 ? TenantItems.First().Id : (long?)null;
                _adminService.InvokeAsync<GetFirewallRulesetParam, List<FirewallRuleSet>>(_taskId,
                    s => s.BeginGetFirewallRuleSets,
                    s => s.EndGetFirewallRuleSets, new GetFirewallRulesetParam { ServerNames = _serverNames, TenantId = tenantId == 0L ? null : tenantId }, ref _taskId, r =>
                {
                    IsBusy = false;
                    if (r != null)
                    {
                        _ruleSets.AddRange(r.Select(item => new FirewallRuleSetViewModel(item)));
                        // NewRuleSetTask passes a callback that selects the set it just created.
                        if (select != null)
                            select();
                        else if (_ruleSets.Any()) SelectedRuleSet = _ruleSets.First();
                    }
                    // Raised even when the result is null, since the set list was cleared at the
                    // start.
                    NewRuleCommand.RaiseCanExecuteChanged();
                    AssistantRuleCommand.RaiseCanExecuteChanged();
                });
            }
            else IsBusy = false;
        }

        /// <summary>
        /// Reached both from the command and from a keyboard map; keyboard events for keys other
        /// than Delete are ignored.
        /// </summary>
        private void OnDeleteRule(object obj)
        {
            if (obj is MapKeyboardEventArgs)
            {
                if ((obj as MapKeyboardEventArgs).Key != System.Windows.Input.Key.Delete) return;
            }
            _uiVisualizer.ShowYesNo(ResHelper<Res>.Get("RuleSetsView.ConfirmDeleteRules"), CustomDialogIcons.Exclamation,
                r =>
                {
                    if (r != CustomDialogResults.Yes) return;
                    // The selected ids are recorded for the server before the rules are removed
                    // locally.
                    _deletedIDs.AddRange(_selectedRules.Select(rule => rule.IDParam));
                    _rules.RemoveRange(_selectedRules);
                    _selectedRules.Clear();
                    // Closes the gap left by the removal. Example: priorities 1, 2, 3, 4 with 2
                    // deleted become 1, 2, 3, and the two moved rules are marked Modified.
                    ReIndexPolicyPriority();

                }, ResHelper<Res>.Get("RuleSetsView.ConfirmDeleteTitle"));
        }

        private void OnNewRule(object obj)
        {
            // The new rule starts one past the highest current priority, so it lands last.
            // Example: a highest priority of 7 gives 8, and an empty list gives 1. Added is set up
            // front so ApplyTask sends it.
            _uiVisualizer.ShowDialogModel<INewRuleDialogViewModel>(this, new DialogOptions
            {
                Title = ResHelper<Res>.Get("NewRuleDialog.lblTitleNew"),
                Init = o => (o as NewRuleDialogViewModel).Init(
                     new FirewallRule
                                       {
                                           Active = true,
                                           Name = ResHelper<Res>.Get("NewRuleDialog.NewRule"),
                                           Access = Access.Deny,
                                           Direction = Direction.Out,
                                           Protocol = Protocol.TCP,
                                           UseCase = UseCase.ApplicationControl,
                                           Priority = _rules.Any() ? _rules.Max(r => r.Priority) + 1 : 1, Added = true
                                       },_currentTreeItem.SelectedWindowsClients,_currentTreeItem.ReadTenants()),
                Click = (o, b) =>
                {
                    // A non-commit button returns true without touching the rules.
                    if (!b.IsCommit()) return true;
                    var vm = o as NewRuleDialogViewModel;

                    // Invalid input returns false, so the click is not accepted.
                    if (!vm.IsValid()) return false;
                    vm.ApplyChanges();
                    // After ApplyChanges, the dialog's rule is wrapped and appended, and the
                    // visible count is republished.
                    var result = new FirewallRuleViewModel(vm.FirewallRule);
                    _rules.Add(result);
                    PublishItems();
                    return true;
                }
            });
        }

        private void OnEditRule(object obj)
        {
            // The dialog is initialised with a new FirewallRule built from the single selected
            // rule. The selected rule is replaced only on a valid commit of an editable dialog.
            _uiVisualizer.ShowDialogModel<INewRuleDialogViewModel>(this, new DialogOptions
            {
                Title = ResHelper<Res>.Get("NewRuleDialog.lblTitleChange"),
                Init = o => (o as NewRuleDialogViewModel).Init(
                    new FirewallRule(_selectedRules.First().FirewallRule),_currentTreeItem.SelectedWindowsClients,_currentTreeItem.ReadTenants()),
                Click = (o, b) =>
                {
                    if (!b.IsCommit()) return true;
                    var vm = o as NewRuleDialogViewModel;

                    if (!vm.IsValid()) return false;
                    // When the dialog reports the rule as not editable, a commit leaves the rule
                    // unchanged.
                    if (vm.IsEditable)
                    {
                        vm.ApplyChanges();
                        _selectedRules.First().FirewallRule = vm.FirewallRule;
                        // A rule without an ID has never been saved, so it is flagged Added;
                        // otherwise it is flagged Modified. ApplyTask sends both kinds.
                        if (!_selectedRules.First().FirewallRule.ID.HasValue)
                            _selectedRules.First().Added = true;
                        else
                            _selectedRules.First().Modified = true;
                    }
                    return true;
                }
            });
        }

        /// <summary>
        /// The passed rule's current Active value is copied to each selected rule that differs from
        /// it. Example: with three selected rules, two active and one inactive, passing an inactive
        /// rule deactivates the other two.
        /// </summary>
        private void OnSetRuleActive(object obj)
        {
            var rule = obj as FirewallRuleViewModel;

            if (rule == null || _selectedRules == null) return;
            // The passed rule is marked even when it is not part of the selection.
            rule.Modified = true;
            foreach (var item in _selectedRules)
            {
                if (item.Active == rule.Active) continue;
                item.Active = rule.Active;
                item.Modified = true;
            }
        }

        /// <summary>
        /// Discards local edits by fetching the selected set again from the server and putting it
        /// in place of the current entry.
        /// </summary>
        private void CancelSettings(object o)
        {
            if (SelectedRuleSet == null) return;
            // Clearing the baseline, rules and deletions first makes IsModified false, so the
            // later SelectedRuleSet assignment passes CheckSaveChanges without a prompt.
            _oldRuleSet = null;
            _rules.Clear();
            _deletedIDs.Clear();
            IsBusy = true;
            _adminService.InvokeAsync<IDParam, FirewallRuleSet>(
                s => s.BeginGetFirewallRuleSet,
                s => s.EndGetFirewallRuleSet, SelectedRuleSet.IDParam, (r) =>
                {
                    IsBusy = false;
                    if (r != null)
                    {
                        // The fetched set is added at the end, so a reverted set moves to the end
                        // of the list.
                        _ruleSets.Remove(SelectedRuleSet);
                        var item = new FirewallRuleSetViewModel(r);
                        _ruleSets.Add(item);
                        SelectedRuleSet = item;
                    }
                });
        }

        /// <summary>
        /// Iterator consumed by InvokeAsync. It copies _rules into the set and yields a single
        /// apply call only when IsModified is true; otherwise it yields nothing.
        /// </summary>
        private IEnumerable<Task> ApplyTask()
        {
            // With no set selected, the sequence is empty.
            if (SelectedRuleSet == null) yield break;
            SelectedRuleSet.Rules.ReplaceRange(_rules);
            // Only added or modified rules are sent, together with the deleted ids and the set's
            // name, stealth mode and comment.
            if (IsModified)
                yield return _adminService.InvokeAsync<RuleSetsViewApplyParam>(
                    s => s.BeginApplyRuleSetChanges,
                    s => s.EndApplyRuleSetChanges,
                    new RuleSetsViewApplyParam
                    {
                        ProfileID = SelectedRuleSet.IDParam,
                        DeletedPolicyIDs = _deletedIDs.Select(p => p.ID).ToList(),
                        ModifiedPolicies =
                                      SelectedRuleSet.Rules.Where(rule => rule.Added || rule.Modified).Select(item => item.FirewallRule).ToList(),
                        RuleSetName = SelectedRuleSet.Name,
                        RuleSetStealthMode = SelectedRuleSet.StealthModeActive,
                        RuleSetComment = SelectedRuleSet.Comment
                    }, () =>
                    {
                        // After a successful apply, flags are reset, the baseline is rebuilt and
                        // deletions are cleared, so IsModified reads false again.
                        foreach (var rule in SelectedRuleSet.Rules)
                        {
                            rule.Modified = false;
                            rule.Added = false;
                        }
                        _oldRuleSet = new FirewallRuleSet(SelectedRuleSet.RuleSet);
                        _deletedIDs.Clear();
                    });
        }

        /// <summary>
        /// Clears the leave-module warning first, then returns null when no set is selected, or
        /// else the running apply task.
        /// </summary>
        public Task Save(object param)
        {
            _moduleService.ChangeModuleMessage = string.Empty;
            if (SelectedRuleSet == null) return null;
            IsBusy = true;
            // A local id is used, so a save is not tied to _taskId and is not cancelled by
            // Dettach.
            var taskId = Guid.Empty;
            return _adminService.InvokeAsync(ApplyTask(), ref taskId, () => IsBusy = false);
        }

        /// <summary>
        /// Runs action directly when no set is selected or nothing changed. Otherwise it asks: Yes
        /// saves first and runs action once the save completes, and No runs action without saving.
        /// </summary>
        public void CheckSaveChanges(Action action)
        {
            if (action == null) throw new ArgumentNullException("action");

            if (SelectedRuleSet == null)
            {
                action();
                return;
            }

            if (IsModified)
                _uiVisualizer.ShowYesNo(ResHelper<Res>.Get("RuleSetsView.msgSaveRulsetSettings"), CustomDialogIcons.Exclamation,
                                        r =>
                                        {
                                            if (r == CustomDialogResults.Yes)
                                            {
                                                IsBusy = true;
                                                // Running action in the completion callback means a
                                                // reload it triggers sees the saved state.
                                                _adminService.InvokeAsync(ApplyTask(), () => { IsBusy = false; action(); });
                                            }
                                            else action();
                                        });
            else action();
        }

        /// <summary>
        /// Delegates to Save; the returned task is not awaited.
        /// </summary>
        private void ApplySettings(object obj)
        {
            Save(obj);
        }

        /// <summary>
        /// Two-step iterator: show the new-set dialog, then add the set on the server and reload
        /// the list selecting it. The second step relies on Click having set newRuleSet before the
        /// iterator resumes.
        /// </summary>
        private IEnumerable<Task> NewRuleSetTask(IEnumerable<ItemPair<FirewallRuleViewModel, bool>> defaults)
        {
            FirewallRuleSet newRuleSet = null;

            yield return _uiVisualizer.ShowDialogModel<INewRuleSetDialogViewModel>(this, new DialogOptions
            {
                IsGlobalScrollViewerEnabled = false,
                AllowResize = true,
                Title = ResHelper<Res>.Get("NewRuleSetDialog.TitleNew"),
                Init =
                    o =>
                    (o as NewRuleSetDialogViewModel)?.Init(RuleSets.Select(r => r.Name),_currentTreeItem.ReadTenants(), defaults),
                Click =
                    (o, b) =>
                    {
                        var vm = o as NewRuleSetDialogViewModel;
                        if (b.IsCommit())
                        {
                            // A commit with invalid input returns false; any other button leaves
                            // newRuleSet null and returns true.
                            if (!vm.IsValid()) return false;
                            newRuleSet = new FirewallRuleSet
                            {
                                Name = vm.Name,
                                Comment = vm.Comment,
                                StealthModeActive = vm.StealthModeActive, TenantId = vm.SelectedTenantId
                            };
                            // Priorities are numbered from 1 in an order where non-editable rules
                            // (IsEditable false) come first, and every chosen rule is activated.
                            // Example: editable A, fixed B, editable C give B=1, A=2, C=3.
                            int priority = 1;
                            IEnumerable<FirewallRule> rules = null;
                            rules = vm.SelectedItems
                                        .OrderBy(p => p.IsEditable).ForEach(p =>
                                                                           {
                                                                               p.Priority = priority++;
                                                                               p.Active = true;
                                                                           }).Select(rule => rule.FirewallRule).ToArray();
                            newRuleSet.Rules = rules.ToList();
                        }
                        return true;
                    }
            });
            // A cancelled dialog leaves newRuleSet null and ends the sequence with no server call.
            if (newRuleSet == null) yield break;
            yield return _adminService.InvokeAsync<AddFirewallRuleSetData>(
                s => s.BeginAddFirewallRuleSet,
                s => s.EndAddFirewallRuleSet,
                new AddFirewallRuleSetData()
                {
                    RuleSet = newRuleSet,
                    ServerNames = _serverNames
                },
                () =>
                {
                    // The grid columns are resized when at most one rule set existed before the
                    // add.
                    if (RuleSets.Count <= 1)
                    {
                        (View as RuleSetsView)?.ResizeColumnWidths();
                    }

                    // The reload selects the set whose name matches the new one through EqualsI.
                    GetFirewallRuleSets(() =>
                    {
                        SelectedRuleSet = RuleSets.Find(r =>
                            r.Name.EqualsI(newRuleSet
                                .Name));
                    });
                });
        }

        /// <summary>
        /// Starts the new-set flow with the default rules from RuleEntryHelper. With unsaved edits
        /// it asks Yes, No or Cancel: Yes saves and then creates, No creates without saving, and
        /// Cancel does nothing.
        /// </summary>
        private void OnNewRuleSet(object obj)
        {
            var defaults = RuleEntryHelper.GetDefaultRules();

            if (IsModified)
            {
                _uiVisualizer.ShowYesNoCancel(ResHelper<ControlsRes>.Get("Common.AskSaveServerSettings"), CustomDialogIcons.Exclamation,
                                              b =>
                                              {
                                                  if (b == CustomDialogResults.Yes)
                                                  {
                                                      IsBusy = true;
                                                      // The nested call starts creation only after the
                                                      // apply completes, and IsBusy is cleared only at the
                                                      // very end.
                                                      _adminService.InvokeAsync(ApplyTask(), () =>
                                                      _adminService.InvokeAsync(NewRuleSetTask(defaults), ()=> IsBusy = false));
                                                  }
                                                  else if (b == CustomDialogResults.No)
                                                  {
                                                      IsBusy = true;
                                                      _adminService.InvokeAsync(NewRuleSetTask(defaults), () => IsBusy = false);
                                                  }
                                              });
                return;
            }
            IsBusy = true;
            _adminService.InvokeAsync(NewRuleSetTask(defaults), ()=> IsBusy = false);
        }

        /// <summary>
        /// Deletes the selected set after confirmation. A set with an ID is deleted on the server,
        /// and a false result shows a warning and leaves the list as it is. A set without an ID is
        /// only removed locally.
        /// </summary>
        private void OnDeleteRuleSet(object obj)
        {
            _uiVisualizer.ShowYesNo(ResHelper<Res>.Get("RuleSetsView.msgBxConfirmDeleteMsg"), CustomDialogIcons.Exclamation,
                r =>
                {
                    if (r != CustomDialogResults.Yes) return;
                    if (SelectedRuleSet.ID != null)
                        _adminService.InvokeAsync<IDParam, bool>(
                            s => s.BeginDeleteFirewallRuleSet,
                            s => s.EndDeleteFirewallRuleSet,
                            SelectedRuleSet.RuleSet.IDParam,
                            r3 =>
                            {
                                if (!r3)
                                {
                                    _uiVisualizer.ShowWarning(ResHelper<Res>.Get("RuleSetsView.CanDeleteProfile"));
                                }
                                else
                                {
                                    RuleSets.Remove(SelectedRuleSet);
                                    // After removal, the first remaining set is selected, or none
                                    // when the list is empty; either goes through the setter.
                                    if (_ruleSets.Any()) SelectedRuleSet = _ruleSets.First();
                                    else SelectedRuleSet = null;
                                }
                            });
                    else
                    {
                        RuleSets.Remove(SelectedRuleSet);
                        if (_ruleSets.Any()) SelectedRuleSet = _ruleSets.First();
                        else SelectedRuleSet = null;
                    }
                }, ResHelper<Res>.Get("RuleSetsView.ConfirmDelete"));
        }

        /// <summary>
        /// Opens the assistant with the windows clients, tenants and the editable rules. On apply,
        /// the rules it returns are appended after the current highest priority.
        /// </summary>
        private void OnAssistantRule(object obj)
        {
            _uiVisualizer.ShowDialogModel<IAssistantDialogViewModel>(this, new DialogOptions()
            {
                IsGlobalScrollViewerEnabled = false,
                AllowResize = true,
                Buttons = null,
                Title = ResHelper<Res>.Get("AssistantDialog.Title"),
                Init = o =>
                {
                    (o as AssistantDialogViewModel).Init(_currentTreeItem.SelectedWindowsClients, _currentTreeItem.ReadTenants(), _rules.Where(item => item.IsEditable).Select(item => item.FirewallRule));
                },
                Click = (o, b) =>
                {
                    var vm = o as AssistantDialogViewModel;
                    // When the dialog was not applied, the click returns true without changes.
                    if (!vm.IsApply) return true;
                    AssistantDialogViewModel.ActionIndex action;
                    var rules = vm.GetItems(out action).ToList();
                    // Example: a highest priority of 5 and two new rules give them 6 and 7; with
                    // an empty list they get 1 and 2.
                    var priority = _rules.Any() ? _rules.Max(item => item.Priority) + 1 : 1;
                    foreach (var item in rules)
                    {
                        item.Priority = priority++;
                        item.Added = true;
                    }
                    if (rules.Any())
                    {
                        // The new view models are marked Modified as well as Added before being
                        // appended, and the count is republished.
                        var models = rules.Select(item => new FirewallRuleViewModel(item)).ToList();
                        foreach (var item in models)
                        {
                            item.Modified = true;
                        }
                        _rules.AddRange(models);
                        PublishItems();
                    }
                    return true;
                }
            });
        }

        #endregion

        /// <summary>
        /// Only MapSelectorEventArgs update the selection; the commands are requeried and the
        /// selection count is published in every case.
        /// </summary>
        private void OnSelectionChanged(object obj)
        {
            if (obj is MapSelectorEventArgs)
                _selectedRules.ReplaceRange((obj as MapSelectorEventArgs).SelectedItems.Cast<FirewallRuleViewModel>());

            EditRuleCommand.RaiseCanExecuteChanged();
            DeleteRuleCommand.RaiseCanExecuteChanged();
            UpdatePriorityCommand.RaiseCanExecuteChanged();
            _messenger.Publish(new ItemsEvent(_selectedRules.Count));
        }

        /// <summary>
        /// Takes "Top", "Bottom", "Up" or "Down"; any other value, or null, does nothing. Only
        /// editable rules get new priorities, and non-editable ones keep theirs.
        /// </summary>
        public void OnUpdatePriority(object obj)
        {
            var param = obj as string;

            if (param == "Top")
            {
                // Numbering starts at the first editable rule's priority, or at 1 when none is
                // editable. Selected rules come first in their current order, then the other
                // editable rules. Example: fixed at 1 and A=2, B=3, C=4 with C selected give C=2,
                // A=3, B=4.
                var index = 1;
                var firstEditable = _rules.OrderBy(item => item.Priority).FirstOrDefault(item => item.IsEditable);
                if (firstEditable != null)
                    index = firstEditable.Priority;
                foreach (var selectRule in _selectedRules.OrderBy(item => item.Priority))
                {
                    if (selectRule.Priority != index)
                    {
                        selectRule.Priority = index;
                        selectRule.Modified = true;
                    }
                    index++;
                }
                foreach (var rule in _rules.Except(_selectedRules).Where(item => item.IsEditable).OrderBy(item => item.Priority))
                {
                    if (rule.Priority != index)
                    {
                        rule.Priority = index;
                        rule.Modified = true;
                    }
                    index++;
                }
            }
            else if (param == "Bottom")
            {
                // Mirror of Top, counting down from the last editable rule's priority, or from the
                // rule count when none is editable. Example: fixed at 1 and A=2, B=3, C=4 with A
                // selected give A=4, C=3, B=2.
                var index = _rules.Count;
                var lastEditable = _rules.OrderByDescending(item => item.Priority).FirstOrDefault(item => item.IsEditable);
                if (lastEditable != null)
                    index = lastEditable.Priority;
                foreach (var selectRule in _selectedRules.OrderByDescending(item => item.Priority))
                {
                    if (selectRule.Priority != index)
                    {
                        selectRule.Priority = index;
                        selectRule.Modified = true;
                    }
                    index--;
                }
                foreach (var rule in _rules.Except(_selectedRules).Where(item => item.IsEditable).OrderByDescending(item => item.Priority))
                {
                    if (rule.Priority != index)
                    {
                        rule.Priority = index;
                        rule.Modified = true;
                    }
                    index--;
                }
            }
            else if (param == "Up")
            {
                // Each selected rule, lowest priority first, trades places with the nearest
                // editable rule above it unless that rule is selected too. The trade increments
                // one and decrements the other, which swaps adjacent priorities. Example: A=2, B=3
                // with B selected give B=2, A=3.
                foreach (var selectRule in _selectedRules.OrderBy(item => item.Priority))
                {
                    var editItem = _rules.OrderByDescending(item => item.Priority).FirstOrDefault(item => item.Priority < selectRule.Priority && item.IsEditable);
                    if (editItem != null && !_selectedRules.Contains(editItem))
                    {
                        editItem.Priority++;
                        selectRule.Priority--;
                        selectRule.Modified = true;
                        editItem.Modified = true;
                    }
                }
            }
            else if (param == "Down")
            {
                // Mirror of Up: each selected rule, highest priority first, trades with the
                // nearest editable rule below it that is not selected.
                foreach (var selectRule in _selectedRules.OrderByDescending(item => item.Priority))
                {
                    var editItem =
                        _rules.OrderBy(item => item.Priority).FirstOrDefault(
                            item => item.Priority > selectRule.Priority && item.IsEditable);
                    if (editItem != null && !_selectedRules.Contains(editItem))
                    {
                        editItem.Priority--;
                        selectRule.Priority++;
                        selectRule.Modified = true;
                        editItem.Modified = true;
                    }
                }
            }
        }

        /// <summary>
        /// Renumbers all rules, editable or not, to 1..n in their current priority order and marks
        /// each one that moves. Example: 1, 3, 4 become 1, 2, 3 with two rules marked; equal
        /// priorities get consecutive numbers.
        /// </summary>
        public void ReIndexPolicyPriority()
        {
            int priority = 1;
            foreach (var item in _rules.OrderBy(item => item.Priority))
            {
                if (item.Priority != priority)
                {
                    item.Priority = priority;
                    item.Modified = true;
                }
                priority++;
            }
        }

        /// <summary>
        /// Disposes only the collection view over _rules.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                _itemsSource.Dispose();
            }
        }

        /// <summary>
        /// Runs the disposing branch of Dispose(bool).
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }
    }
}
