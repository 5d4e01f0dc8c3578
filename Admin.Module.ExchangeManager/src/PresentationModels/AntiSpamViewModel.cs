/*
 * Loads, edits and applies Exchange anti-spam settings for the items selected in the tree.
 * RefreshTask fetches settings, per-field conflict flags and conflicting clients from the admin
 * service, or resets to defaults when no Exchange node is selected. _oldSettings holds the last
 * loaded or applied settings and is the baseline: SetChangeModuleMessage diffs against it to warn
 * about unsaved edits, and ApplyTask diffs against it to decide what to send. After a successful
 * apply the snapshot is re-taken and RefreshTask runs again. The whitelist and blacklist dialogs
 * replace one list and flag matching newly added entries in the other list as deleted.
 */
#region Using Directives

using System;
using System.ComponentModel.Composition;
using System.Linq;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Events;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using UIVisualizerService = Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services.UIVisualizerService;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Controls.Resources;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Netgroups;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Client;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Extensions;
using Dalnolio.AntiVirus.Business.Admin.Module.ExchangeManager.ViewModels;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabNetgroup;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabExchangefilteraction;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Exchange;

#endregion

namespace Dalnolio.AntiVirus.Business.Admin.Module.ExchangeManager.PresentationModels
{
    /// <summary>
    /// CreationPolicy.NonShared makes MEF create a new instance for each import, so every view gets
    /// its own settings, snapshot and action list.
    /// </summary>
    [Export(typeof(IAntiSpamViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public sealed class AntiSpamViewModel : ViewManageable, IAntiSpamViewModel, IViewSave, IAttachable
    {
        #region Fields

        /// <summary>
        /// Null whenever nothing is loaded, such as after an invalid selection resets to defaults.
        /// SetChangeModuleMessage then reports no unsaved changes, so the defaults are not mistaken
        /// for edits.
        /// </summary>
        private AntiSpamSettings _oldSettings;

        /// <summary>
        /// Assigned once in the constructor and never replaced. The view's action choices therefore
        /// stay in the order Receive, Quarantine, DeleteOrReject, MoveToJunkFolder.
        /// </summary>
        private readonly ObservableCollectionEx<ActionType> _actionCollection;

        #endregion


        #region Public

        #region Properties

        public ICommand EditCommand { get; private set; }
        public ICommand DenyCommand { get; private set; }
        public ICommand AllowCommand { get; private set; }
        /// <summary>
        /// Assigned in the constructor to OnWhitelist. BlacklistCommand below is likewise bound to
        /// OnBlacklist, and neither has a CanExecute check.
        /// </summary>
        public ICommand WhitelistCommand { get; private set; }
        public ICommand BlacklistCommand { get; private set; }
        

        public ObservableCollectionEx<ActionType> ActionCollection
        {
            get { return _actionCollection; }
        }

        /// <summary>
        /// Set from the refresh result's Key as its negation, with null counted as false. A Key of
        /// false or null makes this true, and a Key of true makes it false.
        /// </summary>
        public bool IsUnsupportedClientSelected
        {
            get { return GetValue("IsUnsupportedClientSelected", false); }
            set { SetValue("IsUnsupportedClientSelected", value); }
        }

        /// <summary>
        /// Each ...ConflictVisible property returns true only when three things hold: conflict
        /// settings are loaded, that field's flag is set, and the base class's
        /// IsConflictingItemsVisible is true. They raise no notifications of their own. RefreshTask
        /// raises them all by name after every load or reset, so a new property must be added to
        /// both name lists there.
        /// </summary>
        public bool IsBlacklistItemsConflictVisible
        {
            get
            {
                // The null check matters because ConflictSettings is null before the first load
                // and after a reset for an invalid selection.
                return ConflictSettings != null && ConflictSettings.BlacklistItems && IsConflictingItemsVisible;
            }
        }

        public bool IsEnabledConflictVisible
        {
            get
            {
                return ConflictSettings != null && ConflictSettings.Enabled && IsConflictingItemsVisible;
            }
        }

        public bool IsHighProbActionConflictVisible
        {
            get
            {
                return ConflictSettings != null && ConflictSettings.HighProbAction && IsConflictingItemsVisible;
            }
        }

        public bool IsHighProbCreateReportsConflictVisible
        {
            get
            {
                return ConflictSettings != null && ConflictSettings.HighProbCreateReports && IsConflictingItemsVisible;
            }
        }

        public bool IsLowProbActionConflictVisible
        {
            get
            {
                return ConflictSettings != null && ConflictSettings.LowProbAction && IsConflictingItemsVisible;
            }
        }

        public bool IsLowProbCreateReportsConflictVisible
        {
            get
            {
                return ConflictSettings != null && ConflictSettings.LowProbCreateReports && IsConflictingItemsVisible;
            }
        }

        public bool IsMediumProbActionConflictVisible
        {
            get
            {
                return ConflictSettings != null && ConflictSettings.MediumProbAction && IsConflictingItemsVisible;
            }
        }

        public bool IsMediumProbCreateReportsConflictVisible
        {
            get
            {
                return ConflictSettings != null && ConflictSettings.MediumProbCreateReports && IsConflictingItemsVisible;
            }
        }

        public bool IsSpamWarningBodyHighConflictVisible
        {
            get
            {
                return ConflictSettings != null && ConflictSettings.SpamWarningBodyHigh && IsConflictingItemsVisible;
            }
        }

        public bool IsSpamWarningBodyLowConflictVisible
        {
            get
            {
                return ConflictSettings != null && ConflictSettings.SpamWarningBodyLow && IsConflictingItemsVisible;
            }
        }

        public bool IsSpamWarningBodyMediumConflictVisible
        {
            get
            {
                return ConflictSettings != null && ConflictSettings.SpamWarningBodyMedium && IsConflictingItemsVisible;
            }
        }

        public bool IsSpamWarningSubjectHighConflictVisible
        {
            get
            {
                return ConflictSettings != null && ConflictSettings.SpamWarningSubjectHigh && IsConflictingItemsVisible;
            }
        }

        public bool IsSpamWarningSubjectLowConflictVisible
        {
            get
            {
                return ConflictSettings != null && ConflictSettings.SpamWarningSubjectLow && IsConflictingItemsVisible;
            }
        }

        public bool IsSpamWarningSubjectMediumConflictVisible
        {
            get
            {
                return ConflictSettings != null && ConflictSettings.SpamWarningSubjectMedium && IsConflictingItemsVisible;
            }
        }

        public bool IsUseBlacklistConflictVisible
        {
            get
            {
                return ConflictSettings != null && ConflictSettings.UseBlacklist && IsConflictingItemsVisible;
            }
        }

        public bool IsUseWhitelistConflictVisible
        {
            get
            {
                return ConflictSettings != null && ConflictSettings.UseWhitelist && IsConflictingItemsVisible;
            }
        }

        public bool IsWhitelistItemsConflictVisible
        {
            get
            {
                return ConflictSettings != null && ConflictSettings.WhitelistItems && IsConflictingItemsVisible;
            }
        }



        private AntiSpamSettingsViewModel _settings;
        /// <summary>
        /// Replaced with a new instance on every refresh. The reference comparison then raises the
        /// Settings notification each time, so bindings pick up the new object.
        /// </summary>
        public AntiSpamSettingsViewModel Settings
        {
            get { return _settings; }
            set
            {
                if (value != _settings)
                {
                    _settings = value;
                    NotifyPropertyChanged("Settings");
                }
            }
        }

        private AntiSpamConflictSettings _conflictSettings;
        /// <summary>
        /// Holds the per-field conflict flags that the ...ConflictVisible properties read. It is
        /// set to null when the selection holds no Exchange nodes.
        /// </summary>
        public AntiSpamConflictSettings ConflictSettings
        {
            get { return _conflictSettings; }
            set
            {
                if (value != _conflictSettings)
                {
                    _conflictSettings = value;
                    NotifyPropertyChanged("ConflictSettings");
                }
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// True when at least one Exchange node is selected. RefreshTask uses this to choose
        /// between loading from the service and resetting to defaults.
        /// </summary>
        protected override bool IsSelectionValid
        {
            get
            {
                return CurrentTreeItem.SelectedExchangeNodes.Any();
            }
        }

        /// <summary>
        /// A prompt is set only when three things hold: a snapshot exists, the module is in write
        /// mode, and CreateDiff finds a difference. In any other case the message is cleared, so
        /// leaving the module asks nothing.
        /// </summary>
        public override void SetChangeModuleMessage(RequestModuleChangeEvent e)
        {
            if (_oldSettings != null && IsWriteMode &&
                ObjectComparer.CreateDiff(_oldSettings, Settings.AntiSpamSettings) != null)
            {
                _moduleService.ChangeModuleMessage = ResHelper<Res>.Get("Common.MsgTextSaveSettings");
            }
            else
            {
                _moduleService.ChangeModuleMessage = string.Empty;
            }
        }


        /// <summary>
        /// Yields one task in either branch. Callers such as ApplyTask chain it through
        /// _adminService.InvokeAsync.
        /// </summary>
        protected override IEnumerable<Task> RefreshTask()
        {
            if (IsSelectionValid)
            {
                IDsParam selectedExchangeTreeItems;
                // For a node that is not an Exchange database, every selected client item on the
                // Exchange path is queried. For a database node, only that node and its parent are
                // sent. For example, database d under parent p sends the IDs d and p.
                if (CurrentTreeItem.Current.Type != NetgroupType.ExchangeDatabase)
                {
                    selectedExchangeTreeItems =
                        CurrentTreeItem.SelectedClientTreeItems.Where(c=>c.Type.IsOnExchangePath()).ToIDsParam();
                }
                else
                {
                    selectedExchangeTreeItems = new IDsParam();
                    selectedExchangeTreeItems.Add(CurrentTreeItem.Current.IDParam);
                    selectedExchangeTreeItems.Add(CurrentTreeItem.Current.ParentIdParam);
                }
                    
                // AllItems carries the computed ID set, and SelectedItem names the current tree
                // node separately.
                var settingsParam =
                    new GetSettingsParam
                    {
                        AllItems = selectedExchangeTreeItems,
                        SelectedItem = CurrentTreeItem.Current.IDParam
                    };

                // In the result pair, Key is the support flag and Value carries the settings, the
                // conflict flags and the list of conflicting clients.
                yield return _adminService.InvokeAsync<GetSettingsParam, ItemPair<bool?, GetExchangeAntiSpamSettingsResult>>(
                                                       s => s.BeginGetExchangeAntiSpamSettings,
                                                       s => s.EndGetExchangeAntiSpamSettings, settingsParam, (r) =>
                                                           {
                                                               // A null result leaves Settings, the snapshot and
                                                               // the conflicts as they were. The notifications
                                                               // below are still raised.
                                                               if (r != null)
                                                               {
                                                                   IsUnsupportedClientSelected = !r.Key.GetValueOrDefault(false);

                                                                   // The editable view model and the _oldSettings
                                                                   // baseline are both built from the same returned
                                                                   // settings. After a load they start out equal, and
                                                                   // CreateDiff reports nothing until the user edits.
                                                                   Settings =
                                                                       new AntiSpamSettingsViewModel(
                                                                           r.Value.Settings);
                                                                   _oldSettings =
                                                                       new AntiSpamSettings(r.Value.Settings);
                                                      
                                                                   ConflictSettings = r.Value.ConflictSettings;
                                                                   // Select is lazy, so each client's Alias is looked
                                                                   // up from its ServerName while ReplaceRange
                                                                   // enumerates the sequence.
                                                                   ConflictingItems.ReplaceRange(
                                                                       r.Value.ConflictingClients.Select(
                                                                        diff =>
                                                                        {
                                                                            diff.Alias = _adminSettings.GetServerAlias(diff.ServerName);
                                                                            return diff;
                                                                        }));
                                                               }

                    // Raised inside the callback, after the fields are set, so bindings read the
                    // derived visibility flags against the new ConflictSettings.
                    NotifyPropertyChanged("IsSettingsEnabled",
                        "IsBlacklistItemsConflictVisible",
                        "IsEnabledConflictVisible",
                        "IsHighProbActionConflictVisible",
                        "IsHighProbCreateReportsConflictVisible",
                        "IsLowProbActionConflictVisible",
                        "IsLowProbCreateReportsConflictVisible",
                        "IsMediumProbActionConflictVisible",
                        "IsMediumProbCreateReportsConflictVisible",
                        "IsSpamWarningBodyHighConflictVisible",
                        "IsSpamWarningBodyLowConflictVisible",
                        "IsSpamWarningBodyMediumConflictVisible",
                        "IsSpamWarningSubjectHighConflictVisible",
                        "IsSpamWarningSubjectLowConflictVisible",
                        "IsSpamWarningSubjectMediumConflictVisible",
                        "IsUseBlacklistConflictVisible",
                        "IsUseWhitelistConflictVisible",
                        "IsWhitelistItemsConflictVisible");
                                                           });
            }
            else
            {
                    // Runs through the UI sync context because it replaces bound collections and
                    // properties.
                    yield return _uiSync.Execute(() =>
                    {
                        // The snapshot is cleared before the defaults are assigned, so
                        // SetChangeModuleMessage does not treat the defaults as unsaved edits.
                        _oldSettings = null;
                        Settings =
                            new AntiSpamSettingsViewModel(AntiSpamSettings.
                                                                    GetDefaults());
                        
                        ConflictingItems.Clear();
                        ConflictSettings = null;
                        NotifyPropertyChanged("IsSettingsEnabled",
                            "IsBlacklistItemsConflictVisible",
                            "IsEnabledConflictVisible",
                            "IsHighProbActionConflictVisible",
                            "IsHighProbCreateReportsConflictVisible",
                            "IsLowProbActionConflictVisible",
                            "IsLowProbCreateReportsConflictVisible",
                            "IsMediumProbActionConflictVisible",
                            "IsMediumProbCreateReportsConflictVisible",
                            "IsSpamWarningBodyHighConflictVisible",
                            "IsSpamWarningBodyLowConflictVisible",
                            "IsSpamWarningBodyMediumConflictVisible",
                            "IsSpamWarningSubjectHighConflictVisible",
                            "IsSpamWarningSubjectLowConflictVisible",
                            "IsSpamWarningSubjectMediumConflictVisible",
                            "IsUseBlacklistConflictVisible",
                            "IsUseWhitelistConflictVisible",
                            "IsWhitelistItemsConflictVisible");
                    });
            }
        }


        /// <summary>
        /// The netgroupIDs argument is not read. The targets always come from the current tree
        /// selection.
        /// </summary>
        protected override IEnumerable<Task> ApplyTask(ApplyType applyType, IDsParam netgroupIDs = null)
        {
            // A null diff means nothing changed since the snapshot. In that case no task is
            // yielded, so there is no service call and no refresh.
            var antiSpamSettings = ObjectComparer.CreateDiff(_oldSettings, Settings.AntiSpamSettings);

            if (antiSpamSettings != null)
            {
                // Targets are the selected client items on the Exchange path. Unlike RefreshTask,
                // there is no special case for a database node here.
                var param =
                    new ApplySettingsByIDParam<AntiSpamSettings>
                    {
                        NetgroupIDs = CurrentTreeItem.SelectedClientTreeItems.Where(n=> n.Type.IsOnExchangePath()).ToIDsParam(),
                        PayLoad = applyType == ApplyType.Group ? Settings.AntiSpamSettings : antiSpamSettings
                    };

                yield return _adminService.InvokeAsync<ApplySettingsByIDParam<AntiSpamSettings>>(
                    s => s.BeginApplyExchangeAntiSpamSettings,
                    s => s.EndApplyExchangeAntiSpamSettings,
                    param, () =>
                        {
                            // Runs only after the service call completes. Items flagged Deleted
                            // are removed, and the Added flags are cleared, so the lists match
                            // what was committed. The ToList calls take a copy of the matches
                            // before RemoveRange changes the collection.
                            Settings.BlacklistItems.RemoveRange(Settings.BlacklistItems.Where(item => item.Deleted).ToList());
                            Settings.WhitelistItems.RemoveRange(Settings.WhitelistItems.Where(item => item.Deleted).ToList());
                            foreach (var el in Settings.WhitelistItems.Where(item => item.Added))
                            {
                                el.Added = false;
                            }
                            foreach (var el in Settings.BlacklistItems.Where(item => item.Added))
                            {
                                el.Added = false;
                            }
                            
                            // The baseline is re-taken after the list cleanup. The cleanup itself
                            // therefore does not count as a pending change in later diffs.
                            _oldSettings = new AntiSpamSettings(Settings.AntiSpamSettings);
                            
                            // Cleared because the settings now match the new snapshot, so leaving
                            // the module should not prompt.
                            _moduleService.ChangeModuleMessage = string.Empty;
                        });
                
                // Reloads from the service after applying, which refreshes the conflict flags and
                // conflicting clients. This replaces Settings and the snapshot with server values.
                yield return _adminService.InvokeAsync(RefreshTask(), () => { });
            }
        }
        #endregion
        #region Constructor

        [ImportingConstructor]
        public AntiSpamViewModel(IMessenger messenger, IViewSaveProxy saveProxy,
            UIVisualizerService.IUIVisualizerService uiVisualizer, IAdminServiceSettings serviceSettings,
            IUISyncContext uiSync, IAdminServiceProvider adminService, IModuleContextService moduleService,
            IAdminSettings settings)
            : base(messenger, saveProxy, uiVisualizer, serviceSettings, adminService, moduleService, settings, uiSync,
                new Views.AntiSpamView())
        {
            // Apply and Reject can run only in write mode. ApplyClientForGroup and ApplyAll are
            // built with no handler and a CanExecute that always returns false, so they stay
            // disabled.
            ApplyCommand = new DelegateCommand(OnApply, o => IsWriteMode);
            ApplyClientForGroupCommand = new DelegateCommand(null, o => false);
            ApplyAllCommand = new DelegateCommand(null, o => false);
            RejectCommand = new DelegateCommand(OnReject, o => IsWriteMode);
            WhitelistCommand = new DelegateCommand(OnWhitelist);
            BlacklistCommand = new DelegateCommand(OnBlacklist);

            // The order here is the order the actions appear in wherever the view binds
            // ActionCollection.
            _actionCollection = new ObservableCollectionEx<ActionType>
            {
                ActionType.Receive, ActionType.Quarantine, ActionType.DeleteOrReject, ActionType.MoveToJunkFolder
            };

            // The view is created in the base constructor call and bound to this instance last,
            // after the commands and the action list exist.
            View.DataContext = this;
        }

        #endregion

        #endregion

        #region Binding

        /// <summary>
        /// Opens the list dialog on the whitelist, passing true where OnBlacklist passes false.
        /// Cancelling leaves both lists untouched. Click returns true in both branches.
        /// </summary>
        private void OnWhitelist(object obj)
        {


            _uiVisualizer.ShowDialogModel<IDomainWhiteBlacklistDialogViewModel>(this, new UIVisualizerService.DialogOptions
                                          {
                                              Title = ResHelper<Res>.Get("Common.Whitelist"),
                                              AllowResize = true,
                                              Init = o => (o as DomainWhiteBlacklistDialogViewModel)
                                                                 .Init(Settings.WhitelistItems, true),
                                              Click = (o, b) =>
                                                      {
                                                          // Only a commit changes anything. Any other button
                                                          // result leaves Settings unchanged.
                                                          if (b.IsCommit())
                                                          {
                                                              var vm =
                                                                  o as
                                                                  DomainWhiteBlacklistDialogViewModel;
                                                              // The whitelist is replaced with the dialog's items,
                                                              // including their Added and Deleted flags. ApplyTask
                                                              // uses those flags to clean up after saving.
                                                              Settings.WhitelistItems.ReplaceRange(
                                                                  vm.ListItems);
                                                              // This query is lazy and re-evaluated for each
                                                              // blacklist item. It yields the entries the user
                                                              // newly added in this dialog.
                                                              var itemList =
                                                                  from item in vm.ListItems
                                                                  where item.Added
                                                                  select item.Entry;

                                                              // A domain newly whitelisted is flagged Deleted in
                                                              // the blacklist. For example, adding x.com here
                                                              // while x.com is blacklisted flags that blacklist
                                                              // item. It is dropped from the list after the next
                                                              // successful apply.
                                                              foreach (var item in Settings.BlacklistItems
                                                                      .Where(list => itemList.Contains(list.Entry)))
                                                              {
                                                                  item.Deleted = true;
                                                              }
                                                          }
                                                          return true;
                                                      }
                                          });
        }

        /// <summary>
        /// Mirrors OnWhitelist with the lists swapped. The blacklist is initialised with false, and
        /// newly blacklisted entries flag matching whitelist items as Deleted.
        /// </summary>
        private void OnBlacklist(object obj)
        {
            _uiVisualizer.ShowDialogModel<IDomainWhiteBlacklistDialogViewModel>(this, new UIVisualizerService.DialogOptions
                                          {
                                              Title = ResHelper<Res>.Get("Common.Blacklist"),
                                              AllowResize = true,
                                              Init = o => (o as DomainWhiteBlacklistDialogViewModel)
                                                                 .Init(Settings.BlacklistItems, false),
                                              Click = (o, b) =>
                                              {
                                                  if (b.IsCommit())
                                                  {
                                                      var vm =
                                                          o as
                                                          DomainWhiteBlacklistDialogViewModel;
                                                      // The blacklist is replaced with the committed
                                                      // dialog items. Matching whitelist entries are then
                                                      // flagged, never removed here.
                                                      Settings.BlacklistItems.ReplaceRange(
                                                          vm.ListItems);
                                                      var itemList =
                                                          from item in vm.ListItems
                                                          where item.Added
                                                          select item.Entry;

                                                      // The match is by Entry, so only the entries added
                                                      // in this dialog session affect the whitelist.
                                                      foreach (var item in Settings.WhitelistItems
                                                              .Where(list => itemList.Contains(list.Entry)))
                                                      {
                                                          item.Deleted = true;
                                                      }
                                                  }
                                                  return true;
                                              }
                                          });
        }
        #endregion
    }
}
