using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using Dalnolio.AntiVirus.Business.Admin.Controls.Dialogs;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Controls.Resources;
using Dalnolio.AntiVirus.Business.Admin.Controls.TriggerActions;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Server;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Tenant;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Extensions;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services.UIVisualizerService;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;

namespace Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels
{
    /// <summary>
    ///   View model for MailOptionsDialog
    /// </summary>
    [Export(typeof(IMailOptionsDialogViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class MailOptionsDialogViewModel : ViewModel, IMailOptionsDialogViewModel
    {
        /// <summary>
        ///   Service to show dialogs and messages
        /// </summary>
        private readonly IUIVisualizerService _uiVisualizer;

        /// <summary>
        ///   Service for internal messaging
        /// </summary>
        private readonly IMessenger _messenger;

        /// <summary>
        ///   Client to access server
        /// </summary>
        private readonly IAdminServiceProvider _adminService;

        /// <summary>
        ///   Admin settings
        /// </summary>
        private readonly IAdminSettings _settings;

        /// <summary>
        ///   Server settings for different servers
        /// </summary>
        private readonly IAdminServiceSettings _serviceSettings;

        /// <summary>
        ///   Service to manage the settings
        /// </summary>
        private readonly IModuleContextService _moduleService;

        /// <summary>
        ///   Presentation model for selecting multiple servers
        /// </summary>
        private readonly IMainServerDialogManagerViewModel _mainServerManager;

        /// <summary>
        ///   Mail group collection
        /// </summary>
        private readonly ObservableCollectionEx<MailGroupItemViewModel> _mailGroups =
            new ObservableCollectionEx<MailGroupItemViewModel>();

        /// <summary>
        ///   The selected mail group items
        /// </summary>
        private readonly ObservableCollectionEx<MailGroupItemViewModel> _selectedMailGroups =
            new ObservableCollectionEx<MailGroupItemViewModel>();

        /// <summary>
        ///   The mail server settings item
        /// </summary>
        private MailServerSettingsItem _oldSettings;

        /// <summary>
        ///   The mail group items
        /// </summary>
        private List<MailGroupItem> _oldMailGroups;

        /// <summary>
        ///   Server names a dialog should work with
        /// </summary>
        private IList<string> _selectedMmsNames = new List<string>();
        /// <summary>
        /// This stays null until Init is called.
        /// </summary>
        private ObservableCollectionEx<TenantItem> _tenantItems;

        #region Constructor

        /// <summary>
        ///   Initializes a new instance of the <see cref="MailOptionsDialogViewModel" /> class.
        /// </summary>
        /// <param name="adminService">The admin service.</param>
        /// <param name="uiVisualizer">The UI visualizer.</param>
        /// <param name="messenger">The messenger.</param>
        /// <param name="mainServerManager">The main server manager.</param>
        /// <param name="settings">The settings.</param>
        /// <param name="serviceSettings">The service settings.</param>
        /// <param name="moduleService">The module service.</param>
        [ImportingConstructor]
        public MailOptionsDialogViewModel(
            IAdminServiceProvider adminService,
            IUIVisualizerService uiVisualizer,
            IMessenger messenger,
            IMainServerDialogManagerViewModel mainServerManager,
            IAdminSettings settings,
            IAdminServiceSettings serviceSettings,
            IModuleContextService moduleService)
        {
            _uiVisualizer = uiVisualizer;
            _messenger = messenger;
            _settings = settings;
            _adminService = adminService;
            _serviceSettings = serviceSettings;
            _moduleService = moduleService;
            _mainServerManager = mainServerManager;

            IsMasterAdmin = settings.IsMasterAdmin;

            AddCommand = new DelegateCommand(OnAdd);
            // Edit needs exactly one selected group; Delete needs at least one.
            EditCommand = new DelegateCommand(OnEdit, o => SelectedMailGroups.Count == 1);
            DeleteCommand = new DelegateCommand(OnDelete, o => SelectedMailGroups.Count >= 1);
            SmtpAuthCommand = new DelegateCommand(OnSmtpAuth);

            // Editing is enabled if at least one configured server is in write mode.
            UIEnabled = serviceSettings.Server.Values.Any(s => s.IsWriteMode);

            // The server manager owns the view. This view model becomes its data context, and the
            // mail options content is placed inside it.
            View = mainServerManager.View;
            View.DataContext = this;

            mainServerManager.SetContentView(new MailOptionsDialog());

            // The command states depend on the selection count, so they are re-evaluated on every
            // selection change.
            SelectedMailGroups.CollectionChanged += (o, e) =>
            {
                DeleteCommand.RaiseCanExecuteChanged();
                EditCommand.RaiseCanExecuteChanged();
            };
        }

        #region Methods

        /// <summary>
        ///   Handles the event that the smtp auth button is pressed
        /// </summary>
        /// <param name="obj"></param>
        private void OnSmtpAuth(object obj)
        {
            _uiVisualizer.ShowDialogModel<IServerSmtpAuthDialogViewModel>(this,
                                                                          new DialogOptions
                                                                          {
                                                                              Title =
                                                                                  ResHelper<Res>.Get(
                                                                                      "ServerSmtpAuthDialog.lblDlgTitel"),
                                                                              Init = o =>
                                                                              {
                                                                                  var vm =
                                                                                      o as IServerSmtpAuthDialogViewModel;
                                                                                  if (vm != null)
                                                                                  {
                                                                                      // The dialog edits a clone, so cancelling leaves
                                                                                      // Settings.SmtpSettings unchanged.
                                                                                      vm.UpdateView(
                                                                                          Settings.SmtpSettings.
                                                                                                   DeepClone());
                                                                                  }
                                                                              },
                                                                              Click = (o, b) =>
                                                                              {
                                                                                  if (b.IsCommit())
                                                                                  {
                                                                                      // The edited SMTP login is copied back only on
                                                                                      // commit, and as a clone detached from the dialog.
                                                                                      Settings.SmtpSettings =
                                                                                          (o as
                                                                                           ServerSmtpAuthDialogViewModel)
                                                                                              ?.SmtpSettings
                                                                                              .ServerSettingsSmtpAuthItem
                                                                                              .DeepClone();
                                                                                  }
                                                                                  // The dialog closes for both commit and cancel.
                                                                                  return true;
                                                                              }
                                                                          });
        }

        /// <summary>
        /// Initializes the specified tenants items.
        /// </summary>
        /// <param name="tenantsItems">The tenants items.</param>
        public void Init(TenantItem[] tenantsItems)
        {
            // This must come before Load, because the group filter and both mail group dialogs
            // read _tenantItems.
            _tenantItems = new ObservableCollectionEx<TenantItem>(tenantsItems);

            _mainServerManager.SetIMainServerManagerInterface(this, false);
            Load();
        }

        /// <summary>
        ///   Handles the event that the add button is pressed
        /// </summary>
        /// <param name="obj"></param>
        private void OnAdd(object obj)
        {
            _uiVisualizer.ShowDialogModel<IMailgroupDialogViewModel>(this,
             new DialogOptions
             {
                 Title = ResHelper<Res>.Get("MailOptionsDialog.NewMailGroupTitle"),
                 Buttons = new[] { DialogButton.Cancel, DialogButton.OK },
                 Init = o =>
                 {
                     if (o is IMailgroupDialogViewModel model)
                     {
                         model.Init(_tenantItems.ToArray());
                     }
                 },
                 Click = (o, button) =>
                 {
                     if (!button.IsCommit())
                     {
                         // Cancel closes the dialog without touching the groups.
                         return true;
                     }

                     MailgroupDialogViewModel model = o as MailgroupDialogViewModel;
                     // Returning false keeps the dialog open so invalid input can be corrected.
                     if (!model.IsValid())
                     {
                         return false;
                     }

                     // Recipients may be separated by ';', ',' or line breaks. Empty entries are
                     // dropped and the rest are stored comma-separated. For example,
                     // "a;b\r\n\r\nc," becomes "a,b,c".
                     var recipients = model.Recipients.Split(new char[] { ';', ',', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);

                     // The dialog uses -1 for "no tenant". It is stored as null so the group
                     // counts as tenant-less in the filter used by Load.
                     if (model.TenantId == -1)
                     {
                         model.TenantId = null;
                     }

                     // One group item is created per selected server. With three servers selected,
                     // one Add yields three rows with the same name. With no server selected,
                     // nothing is added.
                     foreach (var item in _selectedMmsNames)
                     {
                         MailGroups.Add(new MailGroupItemViewModel(new MailGroupItem
                         {
                             Name = model.Name,
                             TenantId = model.TenantId,
                             Recipients = recipients.Join(","),
                             ServerName = item
                         }));
                     }

                     return true;
                 }
             });
        }

        /// <summary>
        ///   Handles the event that the edit button is pressed
        /// </summary>
        /// <param name="obj"></param>
        private void OnEdit(object obj)
        {
            _uiVisualizer.ShowDialogModel<IMailgroupDialogViewModel>(this,
                new DialogOptions
                {
                    Title = ResHelper<Res>.Get("MailOptionsDialog.EditMailGroupTitle"),
                    Buttons = new[] { DialogButton.Cancel, DialogButton.OK },
                    Init = o =>
                    {
                        if (o is IMailgroupDialogViewModel model)
                        {
                            // EditCommand is enabled only for exactly one selected group, so
                            // First() has an item.
                            model.Init(_selectedMailGroups.First(), _tenantItems.ToArray());
                        }
                    },
                    Click = (o, button) =>
                    {
                        if (!button.IsCommit())
                        {
                            return true;
                        }

                        MailgroupDialogViewModel model = o as MailgroupDialogViewModel;
                        if (!model.IsValid())
                        {
                            return false;
                        }

                        // Edits go directly into the selected group's view model.
                        // IsSettingsChanged picks them up through MailGroupItem.
                        _selectedMailGroups.First().MailGroupName = model.Name;
                        _selectedMailGroups.First().Recipients =
                            model.Recipients.Split(new char[] { ';', ',', '\r', '\n' },
                                StringSplitOptions.RemoveEmptyEntries).Join(",");

                        // As in Add, -1 from the dialog means no tenant.
                        if (model.TenantId == -1)
                        {
                            _selectedMailGroups.First().TenantId = null;
                        }
                        else
                        {
                            _selectedMailGroups.First().TenantId = model.TenantId;
                        }

                        return true;
                    }
                });
        }

        /// <summary>
        ///   Handles the event that the delete button is pressed
        /// </summary>
        /// <param name="obj"></param>
        private void OnDelete(object obj)
        {
            // When invoked from the keyboard, only the Delete key acts. Button invocations pass a
            // different argument and go through.
            if ((obj is MapKeyboardEventArgs) && (obj as MapKeyboardEventArgs)?.Key != Key.Delete)
            {
                return;
            }

            // If any selected group is in use, the whole deletion is refused, not just that group.
            if (SelectedMailGroups.Any(mg => mg.IsInUse))
            {
                _uiVisualizer.ShowWarning(ResHelper<Res>.Get("MailOptionsDialog.ErrIsInUse"));
                return;
            }

            _uiVisualizer.ShowYesNo(ResHelper<Res>.Get("Common.ConfirmDelete"), CustomDialogIcons.Question,
                r =>
                {
                    if (r == CustomDialogResults.Yes)
                    {
                        // The in-use filter is applied again on the selection as it stands when
                        // the confirmation is answered.
                        MailGroups.RemoveRange(SelectedMailGroups.Where(mg => !mg.IsInUse));
                    }
                }, ResHelper<Res>.Get("MailOptionsDialog.ConfirmDeleteTitle"));
        }

        #endregion

        #region Properties

        /// <summary>
        ///   Gets a value indicating whether the view model is busy
        /// </summary>
        public bool IsBusy
        {
            get { return GetValue<bool>("IsBusy"); }
            set { SetValue("IsBusy", value); }
        }

        /// <summary>
        ///   Gets a value indicating whether the user is master admin
        /// </summary>
        public bool IsMasterAdmin { get; private set; }

        /// <summary>
        ///   Gets a value indicating whether the ui is enabled
        /// </summary>
        public bool UIEnabled { get; private set; }

        /// <summary>
        ///   Get or set first assigned view
        /// </summary>
        public Control View { get; private set; }

        /// <summary>
        ///   Gets the command to add a new item
        /// </summary>
        public ICommand AddCommand { get; private set; }

        /// <summary>
        ///   Gets the command to delete the selected items
        /// </summary>
        public ICommand DeleteCommand { get; private set; }

        /// <summary>
        ///   Gets the command to edit an existing item
        /// </summary>
        public ICommand EditCommand { get; private set; }

        /// <summary>
        ///   Gets the command to manage the Smtp settings
        /// </summary>
        public ICommand SmtpAuthCommand { get; private set; }

        /// <summary>
        ///   Gets or sets the mail options item
        /// </summary>
        public MailOptionsItemViewModel Settings
        {
            // Defaults are returned until the first Load assigns real settings.
            get { return GetValue<MailOptionsItemViewModel>("Settings", new MailOptionsItemViewModel(MailServerSettingsItem.GetDefaults())); }
            set { SetValue("Settings", value); }
        }

        /// <summary>
        /// Gets the tenant items.
        /// </summary>
        /// <value>
        /// The tenant items.
        /// </value>
        public ObservableCollectionEx<TenantItem> TenantItems
        {
            get { return _tenantItems; }
        }

        /// <summary>
        ///   Gets the mail groups.
        /// </summary>
        public ObservableCollectionEx<MailGroupItemViewModel> MailGroups
        {
            get { return _mailGroups; }
        }

        /// <summary>
        ///   Gets the selected mail groups.
        /// </summary>
        public ObservableCollectionEx<MailGroupItemViewModel> SelectedMailGroups
        {
            get { return _selectedMailGroups; }
        }
        #endregion

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// MMs selection changed.
        /// </summary>
        /// <param name="mmsNames">
        /// The mms names.
        /// </param>
        public void MmsSelectionChanged(IList<string> mmsNames)
        {
            // Selection changes from the server list always allow the save prompt.
            ApplyMmsSelection(mmsNames);
        }

        /// <summary>
        /// Sets the selection of servers.
        /// </summary>
        /// <param name="mmsNames">The mms names.</param>
        /// <param name="allowSaveChanges">if set to <c>true</c> [allow save changes].</param>
        public void ApplyMmsSelection(IList<string> mmsNames, bool allowSaveChanges = true)
        {
            // The prompt appears only for a master admin, and only when the caller allows saving.
            // Otherwise the reload below discards unsaved edits without asking.
            if (IsMasterAdmin && allowSaveChanges && IsSettingsChanged())
            {
                _uiVisualizer.ShowYesNo(ResHelper<Res>.Get("Common.AskSaveServerSettings"), CustomDialogIcons.Exclamation, a =>
                {
                    if (a == CustomDialogResults.Yes)
                    {
                        // The new server names are assigned only after the save completes, because
                        // Save sends _selectedMmsNames. Assigning them first would write the
                        // pending settings to the newly selected servers instead of the ones they
                        // were edited for.
                        Save(() =>
                        {
                            // load new servers
                            _selectedMmsNames = mmsNames;
                            Load();
                        });
                    }
                    else
                    {
                        // load new servers
                        _selectedMmsNames = mmsNames;
                        Load();
                    }
                });
            }
            else
            {
                // load new servers
                _selectedMmsNames = mmsNames;
                Load();
            }
        }

        /// <summary>
        ///   Load the settings of the mail options page
        /// </summary>
        private void Load()
        {
            // IsBusy stays true until the result callback has replaced both the settings and the
            // groups.
            IsBusy = true;

            _adminService.InvokeAsync<List<string>, GetMailOptionsResult>(
                b => b.BeginGetMailOptions, b => b.EndGetMailOptions, _selectedMmsNames.ToList(), r =>
                {
                    // Deep clones form the baseline for IsSettingsChanged. Settings wraps
                    // r.MailServerSettings itself, so edits change that object while the clone
                    // keeps the loaded values.
                    _oldSettings = r.MailServerSettings.DeepClone();
                    // Only groups with no tenant, or whose tenant is among the items passed to
                    // Init, are shown and kept as baseline. This requires Init to have set
                    // _tenantItems before the first Load.
                    var shownGroups = r.MailGroups.Where(mg => _tenantItems.Select(ti => (long?)ti.Id).Contains(mg.TenantId) || !mg.TenantId.HasValue).ToList();
                    _oldMailGroups = shownGroups.Select(m => m.DeepClone()).ToList();

                    Settings = new MailOptionsItemViewModel(r.MailServerSettings);

                    MailGroups.ReplaceRange(shownGroups.Select(item => new MailGroupItemViewModel(item)));
                    IsBusy = false;
                });
        }

        /// <summary>
        /// Sets the server names the dialog should work with.
        /// </summary>
        /// <param name="list">The list.</param>
        public void SetServerNames(List<string> list)
        {
            // This reloads without asking about unsaved changes, unlike ApplyMmsSelection.
            _selectedMmsNames = list;
            Load();
        }

        /// <summary>
        /// Determines whether [is settings changed].
        /// </summary>
        /// <returns>
        /// 	<c>true</c> if [is settings changed]; otherwise, <c>false</c>.
        /// </returns>
        public bool IsSettingsChanged()
        {
            // exit if we are busy
            if (IsBusy)
            {
                return false;
            }

            // check mail server settings
            if (Settings.MailServerSettingsItem == null || _oldSettings == null)
            {
                return false;
            }

            // A null diff means the two settings objects match.
            if (ObjectComparer.CreateDiff(_oldSettings, Settings.MailServerSettingsItem) != null)
            {
                return true;
            }

            // check mail groups
            if (!_oldMailGroups.UnorderedSequenceEqual(MailGroups.Select(m => m.MailGroupItem).ToList()))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Saves this instance.
        /// </summary>
        /// <param name="action">The action.</param>
        public void Save(Action action = null)
        {
            IsBusy = true;

            _adminService.InvokeAsync<SetMailOptionsParam>(b => b.BeginSetMailOptions,
                                               b => b.EndSetMailOptions,
                                               new SetMailOptionsParam
                                               {
                                                   ServerNames = _selectedMmsNames.ToList(),
                                                   MailServerSettings = Settings.MailServerSettingsItem,
                                                   MailGroups = MailGroups.Select(item => item.MailGroupItem).ToList()
                                               },
                                               () =>
                                               {
                                                   // The baseline is reset after a successful save.
                                                   // Settings are cloned so later edits do not leak
                                                   // into the baseline.
                                                   _oldSettings = Settings.MailServerSettingsItem.DeepClone();
                                                   _oldMailGroups.ReplaceRange(
                                                       MailGroups.Select(m => m.MailGroupItem.DeepClone()));
                                                   IsBusy = false;
                                                   // The continuation runs after the baseline reset and
                                                   // after IsBusy is cleared, so a Load started from
                                                   // here sees a consistent state.
                                                   action?.Invoke();
                                               });
        }

        #endregion
    }
}
