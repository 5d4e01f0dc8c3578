/*
 * Drives a multi-page setup wizard that connects to a management server, loads its update,
 * authentication and client data, lets the user mark clients for activation, and saves everything
 * back. Navigation works over _pageList, indexed by SelPage. Forward validates the current page,
 * may add the server login through AddServerTask, and then moves to the next accessible page,
 * while PageLeave decides whether the automatic client setup page can be reached. Server work is
 * written as iterators of tasks handed to _adminService.InvokeAsync, and view-model changes go
 * through _uiSync. _login is the shared state most steps depend on: AddServerTask or Init sets it,
 * and both LoadSettingsTask and SaveSettingsTask address that server.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Telerik.Windows.Controls;
using Dalnolio.AntiVirus.Business.Admin.Controls.Behaviors;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Controls.Resources;
using Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.ServerSettings;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Events;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Extensions;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services.UIVisualizerService;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;

namespace Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels
{
    /// <summary>
    /// Exported for MEF under its interface with a non-shared creation policy, so each import gets
    /// its own wizard instance with its own page and login state.
    /// </summary>
    [Export(typeof(IClientSetupAgentDialogViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class ClientSetupAgentDialogViewModel : ViewDialogModelBase, IClientSetupAgentDialogViewModel
    {
        private readonly IAdminServiceProvider _adminService;
        private readonly ObservableCollectionEx<ClientEntry> _clientList;
        private readonly ObservableCollectionEx<LoginData> _loginItems;
        private readonly IMessenger _messenger;
        /// <summary>
        /// Wizard pages in display order; SelPage is an index into this list, and IsPageAccessible
        /// decides which entries navigation may land on.
        /// </summary>
        private readonly List<WizardPageEntry> _pageList;
        private readonly IAdminServiceSettings _serviceSettings;
        private readonly IAdminSettings _settings;
        private readonly IUISyncContext _uiSync;
        private readonly IUIVisualizerService _uiVisualizer;

        /// <summary>
        /// Login of the server being configured. It stays null until AddServerTask or Init sets it,
        /// and OnFinish and Finish use that null to decide whether the server still has to be added
        /// before saving.
        /// </summary>
        private LoginData _login;
        /// <summary>
        /// True only when AddServerTask created _login during this run of the wizard; OnCancel then
        /// removes that login again from local and server-side settings.
        /// </summary>
        private bool _loginIsNew;
        /// <summary>
        /// Handle of the load started by Init, passed by reference to InvokeAsync so that
        /// SaveSettings can cancel it before saving.
        /// </summary>
        private Guid _taskId;

        public Control ServerAlertSettingsView { get; }

        public ServerAlertViewModel ServerAlarmDialogViewModel { get; }

        public ICommand OnBackCommand { get; }
        public ICommand OnForwardCommand { get; }

        public ICommand OnFinishCommand { get; }

        public ICommand OnCancelCommand { get; }

        public ICommand OnHelpCommand { get; }

        public ICommand OnActivateClientFromListCommand { get; }
        public ICommand OnDeActivateClientCommand { get; }
        public ICommand OnActivateClientFromNameCommand { get; }
        public ICommand OnSelClientItemsCommand { get; }
        public ICommand OnProxySettingsCommand { get; }
        public ICommand OnUpdateintervalAVCommand { get; }
        public ICommand OnUpdateintervalPgmCommand { get; }
        public ICommand OnDBClickMachineCommand { get; }

        public ObservableCollection<LoginData> LoginItems => _loginItems;
        public UpdateRegion[] UpdateRegions { get; }
        public ObservableCollection<ClientEntry> ClientList => _clientList;

        public bool IsBusy
        {
            get => GetValue<bool>();
            set => SetValue(value);
        }

        public bool UIEnabled
        {
            get => GetValue(true); set => SetValue(value);
        }
        /// <summary>
        /// True when any of the Report, QRep or Policy flags is set; the Capabilities setter raises
        /// it again whenever the flags change.
        /// </summary>
        public bool ReportPolicyManger => Capabilities.HasFlag(Capabilities.Report) || Capabilities.HasFlag(Capabilities.QRep) || Capabilities.HasFlag(Capabilities.Policy);

        /// <summary>
        /// Credentials stay editable only for a server name with no stored login; for a stored one,
        /// the ServerName setter has already copied its credentials in. All() is true on an empty
        /// list, so with no stored logins editing is always allowed.
        /// </summary>
        public bool EnableLoginDataChange => _settings.ServerData.All(s => s.Server != ServerName);

        public bool ShowLoginPage
        {
            get => GetValue<bool>();
            set => SetValue(value);
        }

        /// <summary>
        /// Same test as ReportPolicyManger with the Inst flag added, so any of four flags makes it
        /// true.
        /// </summary>
        public bool HasMiscMessages => Capabilities.HasFlag(Capabilities.Inst) || Capabilities.HasFlag(Capabilities.Report) || Capabilities.HasFlag(Capabilities.QRep) || Capabilities.HasFlag(Capabilities.Policy);

        public LoginAuthMode[] LoginAuthItems { get; }

        [LocalizableRequired(typeof(Res), "Common.ErrorInvalidServer")]
        public string ServerName
        {
            get => GetValue<string>();
            // The input is trimmed before it is stored, so " srv1 " and "srv1" count as the same
            // value. Only a real change to a non-empty name that matches a stored login overwrites
            // UserName, Password and AuthMode; an unknown name leaves whatever the user typed.
            set
            {
                var newValue = value?.Trim();
                if (SetValue(newValue))
                {
                    if (!string.IsNullOrEmpty(newValue))
                    {
                        var cred = _settings.ServerData.Find(m => m.Server == newValue);
                        if (cred != null)
                        {
                            UserName = cred.Username;
                            Password = cred.Password;
                            AuthMode = cred.AuthMode;
                        }
                    }

                    // Raised on every actual change, including a change to an empty name, because
                    // EnableLoginDataChange is computed from ServerName.
                    NotifyPropertyChanged(nameof(EnableLoginDataChange));
                }
            }
        }

        [LocalizableRequired(typeof(Res), "Common.ErrorInvalidUserName")]
        public string UserName
        {
            get => GetValue<string>();
            set => SetValue(value);
        }

        public bool SavePassword
        {
            get => GetValue(true);
            set => SetValue(value);
        }

        public string Alias
        {
            get => GetValue<string>();
            set => SetValue(value);
        }

        [LocalizableRequired(typeof(Res), "Common.ErrorInvalidPassword")]
        public string Password
        {
            get => GetValue(string.Empty);
            set => SetValue(value);
        }

        public LoginAuthMode AuthMode
        {
            get => GetValue(LoginAuthMode.UseWindowsCreds);
            set => SetValue(value);
        }

        public int SelPage
        {
            get => GetValue<int>();
            set => SetValue(value);
        }

        /// <summary>
        /// True when some accessible page lies before the current index; on UpdateSettings (index
        /// 4) it is true because ActivateClient (index 2) is always accessible. Being computed, it
        /// is raised explicitly by the navigation methods.
        /// </summary>
        public bool IsBackEnable => _pageList.Any(p => p.IsPageAccessible && _pageList.IndexOf(p) < SelPage);

        /// <summary>
        /// Mirror of IsBackEnable for pages after the current index; on EmailMessageSettings, the
        /// last entry, it is false.
        /// </summary>
        public bool IsForwardEnable => _pageList.Any(p => p.IsPageAccessible && _pageList.IndexOf(p) > SelPage);

        public Capabilities Capabilities
        {
            get => GetValue<Capabilities>();
            set
            {
                // The derived flags change only with Capabilities, so they are raised only when
                // SetValue reports an actual change.
                if (SetValue(value))
                    NotifyPropertyChanged(nameof(ReportPolicyManger), nameof(HasMiscMessages));
            }
        }

        public Control View { get; }

        [ImportingConstructor]
        public ClientSetupAgentDialogViewModel(IAdminServiceProvider adminService, IMessenger messenger,
            IAdminServiceSettings serviceSettings, IAdminSettings settings, IUISyncContext uiSync,
            IUIVisualizerService uiVisualizer, IServerAlertViewModel serverAlertViewModel)
        {
            _adminService = adminService;
            _messenger = messenger;
            _serviceSettings = serviceSettings;
            _settings = settings;
            _uiSync = uiSync;
            _uiVisualizer = uiVisualizer;
            _clientList = new ObservableCollectionEx<ClientEntry>();
            _loginItems = new ObservableCollectionEx<LoginData>();

            // The automatic client setup page opens only once clients are marked for activation,
            // which PageLeave decides when the client page is left.
            _pageList = new List<WizardPageEntry>
            {
                new WizardPageEntry(WizardPageEntry.WizardPage.Welcome, true),
                new WizardPageEntry(WizardPageEntry.WizardPage.NewConnection, true),
                new WizardPageEntry(WizardPageEntry.WizardPage.ActivateClient, true),
                new WizardPageEntry(WizardPageEntry.WizardPage.SetupClientAuto, false),
                new WizardPageEntry(WizardPageEntry.WizardPage.UpdateSettings, true),
                new WizardPageEntry(WizardPageEntry.WizardPage.EmailMessageSettings, true)
            };

            // Enum.GetValues yields one entry per name, so names sharing a value would appear
            // twice; Distinct keeps each value once for the selection lists.
            LoginAuthItems = Enum.GetValues(typeof(LoginAuthMode)).Cast<LoginAuthMode>().Distinct().ToArray();
            UpdateRegions = Enum.GetValues(typeof(UpdateRegion)).Cast<UpdateRegion>().Distinct().ToArray();

            // The injected alert view model must be a ServerAlertViewModel, or this cast throws;
            // its View is embedded in the wizard as the alert settings page.
            ServerAlarmDialogViewModel = (ServerAlertViewModel)serverAlertViewModel;
            ServerAlertSettingsView = ServerAlarmDialogViewModel.View;

            OnBackCommand = new DelegateCommand(OnBack);
            OnForwardCommand = new DelegateCommand(OnForward);
            OnFinishCommand = new DelegateCommand(OnFinish, CanExecuteOnFinishCommand);
            OnCancelCommand = new DelegateCommand(OnCancel);
            OnHelpCommand = new DelegateCommand(OnHelp);
            OnActivateClientFromListCommand = new DelegateCommand(OnActivateClientFromList, CanExecuteOnActivateClientFromListCommand);
            OnDeActivateClientCommand = new DelegateCommand(OnDeActivateClient, CanExecuteOnDeActivateClientCommand);
            OnActivateClientFromNameCommand = new DelegateCommand(OnActivateClientFromName, CanExecuteOnActivateClientFromNameCommand);
            OnSelClientItemsCommand = new DelegateCommand(OnSelClientItems, CanExecuteOnSelClientItemsCommand);
            OnProxySettingsCommand = new DelegateCommand(OnProxySettings, CanExecuteOnProxySettingsCommand);
            OnUpdateintervalAVCommand = new DelegateCommand(OnUpdateintervalAV, CanExecuteOnUpdateintervalAVCommand);
            OnUpdateintervalPgmCommand = new DelegateCommand(OnOnUpdateintervalPgm, CanExecuteOnUpdateintervalPgmCommand);
            OnDBClickMachineCommand = new DelegateCommand(OnDBClickMachine, CanExecuteOnDBClickMachineCommand);

            // Created last so that the dialog's bindings find the commands and collections already
            // assigned; these get-only properties raise no change notification afterwards.
            View = new Dialogs.ClientSetupAgentDialog { DataContext = this };
        }

        /// <summary>
        /// Only leaving ActivateClient has an effect. SetupClientAuto becomes accessible when at
        /// least one client is marked, the server has a settings entry, and that entry is not a
        /// secondary MMS. Otherwise the page is hidden again, so unmarking every client and leaving
        /// the page removes it from navigation.
        /// </summary>
        private void PageLeave(WizardPageEntry.WizardPage page)
        {
            if (WizardPageEntry.WizardPage.ActivateClient == page)
            {
                var clientsInProgress = _clientList.Any(item => item.Item.ShallBeActivated);
                // The ContainsKey result guards the dictionary lookup on the next line, because &&
                // stops before the indexer when the key is missing.
                var setupclientpossible = clientsInProgress && _serviceSettings.Server.ContainsKey(_login.Server);
                SetPageAccessible(WizardPageEntry.WizardPage.SetupClientAuto, setupclientpossible && !_serviceSettings.Server[_login.Server].IsSecondaryMms);
            }
        }

        /// <summary>
        /// Changes only the first entry with that page name; _pageList holds each page once.
        /// </summary>
        private void SetPageAccessible(WizardPageEntry.WizardPage page, bool isAccessible)
        {
            foreach (var entry in _pageList)
            {
                if (entry.PageName == page)
                {
                    entry.IsPageAccessible = isAccessible;
                    break;
                }
            }
        }

        /// <summary>
        /// Pages without a case are always valid. NewConnection is checked only for a master admin,
        /// who enters server, user and password; for other users it passes. UpdateSettings relies
        /// on SettingUpdateAuth, which LoadSettingsTask assigns.
        /// </summary>
        private bool ValidatePage(WizardPageEntry.WizardPage page)
        {
            var valid = true;
            switch (page)
            {
                case WizardPageEntry.WizardPage.EmailMessageSettings:
                    valid = Validate("MailPort");
                    break;
                case WizardPageEntry.WizardPage.UpdateSettings:
                    valid = SettingUpdateAuth.IsValid();
                    break;
                case WizardPageEntry.WizardPage.NewConnection:
                    valid = !_settings.IsMasterAdmin || Validate(nameof(Password), nameof(UserName), nameof(ServerName));
                    break;
            }

            return valid;
        }

        /// <summary>
        /// PageLeave runs for the current page before the index changes, so moving back from
        /// ActivateClient also recomputes SetupClientAuto. The search walks down to the nearest
        /// accessible page, and if there is none, SelPage stays where it is. Example: on
        /// UpdateSettings (4) with SetupClientAuto (3) hidden, Back lands on ActivateClient (2).
        /// </summary>
        private void NavigateBack()
        {
            if (SelPage - 1 >= 0)
            {
                PageLeave(_pageList[SelPage].PageName);
                for (var i = SelPage - 1; i >= 0; i--)
                {
                    if (_pageList[i].IsPageAccessible)
                    {
                        SelPage = i;
                        break;
                    }
                }
            }

            NotifyPropertyChanged(nameof(IsBackEnable), nameof(IsForwardEnable));
        }

        /// <summary>
        /// Iterator of tasks run by _adminService.InvokeAsync, with each step that touches
        /// view-model state going through _uiSync. The local valid is written inside the first UI
        /// callback and read only when the iterator is resumed after that step, so the check
        /// depends on that callback having run by then.
        /// </summary>
        private IEnumerable<Task> NavigateForward()
        {
            var valid = true;
            yield return _uiSync.Execute(() => { valid = ValidatePage(_pageList[SelPage].PageName); });

            if (valid)
            {
                // Leaving the connection page first finds or adds the login, which also loads the
                // server's settings and capabilities.
                if (_pageList[SelPage].PageName == WizardPageEntry.WizardPage.NewConnection)
                {
                    foreach (var t in AddServerTask())
                        yield return t;
                }

                // The move happens only when the current page has the enum's default value or the
                // chosen server is connected; otherwise the wizard stays on its page. Example: on
                // ActivateClient (2), with a client marked on a connected primary server, this
                // lands on SetupClientAuto (3); with no client marked, it skips to UpdateSettings
                // (4).
                if (_pageList[SelPage].PageName == default(WizardPageEntry.WizardPage) || _serviceSettings.IsConnected(_login.Server))
                {
                    yield return _uiSync.Execute(() =>
                    {
                        if (SelPage + 1 <= _pageList.Count() - 1)
                        {
                            PageLeave(_pageList[SelPage].PageName);
                            for (var i = SelPage + 1; i < _pageList.Count; i++)
                            {
                                if (_pageList[i].IsPageAccessible)
                                {
                                    SelPage = i;
                                    break;
                                }
                            }
                        }
                    });
                }

                // IsBusy, set by AddServerTask, is cleared here only on the valid path; when
                // validation fails, no step after the first one runs.
                yield return _uiSync.Execute(() =>
                {
                    NotifyPropertyChanged(nameof(IsBackEnable), nameof(IsForwardEnable));
                    IsBusy = false;
                });
            }
        }

        /// <summary>
        /// Finds the stored login for ServerName, or creates one and registers it with the server
        /// through AddLogins. It then loads the settings and copies the server's capabilities.
        /// Forward navigation uses it, and so do OnFinish and Finish when no login exists yet.
        /// </summary>
        private IEnumerable<Task> AddServerTask()
        {
            yield return _uiSync.Execute(() => { IsBusy = true; });

            // A stored login wins: an existing entry is reused as it is, and the credentials
            // entered in the dialog are ignored for it.
            _login = _settings.ServerData.Find(m => m.Server == ServerName);
            if (_login == null)
            {
                _loginIsNew = true;
                _login = new LoginData
                {
                    Server = ServerName,
                    AuthMode = AuthMode,
                    Password = Password,
                    Username = UserName,
                    Alias = Alias,
                    SavePassword = SavePassword
                };
                // The callback records the new login locally and stores the first returned server
                // settings under its name, adding each only when no entry exists yet; Alias is
                // copied onto the server entry every time. The callback reads r[0], so it expects
                // at least one result.
                yield return _adminService.InvokeAsync<AddLoginsParam, List<CommonServerSettings>>(s => s.BeginAddLogins,
                    e => e.EndAddLogins, new AddLoginsParam
                    {
                        Logins = new List<LoginData> { _login },
                        Language = _settings.UiLanguage
                    }, r =>
                    {
                        if (_settings.ServerData.All(s => s.Server != _login.Server))
                            _settings.ServerData.Add(_login);
                        if (!_serviceSettings.Server.ContainsKey(_login.Server))
                            _serviceSettings.Server.Add(_login.Server, r[0]);
                        _serviceSettings.Server[_login.Server].Alias = _login.Alias;
                    });
            }
            else
            {
                _loginIsNew = false;
            }

            // Settings are loaded only when the server has an entry that reports no request error.
            if (_serviceSettings.Server.ContainsKey(_login.Server) && _serviceSettings.Server[_login.Server].Error == MmsRequestError.None)
            {
                foreach (var t in LoadSettingsTask())
                    yield return t;
            }

            // Set through the UI context because the Capabilities setter raises change
            // notifications; a server without a settings entry leaves the previous capabilities in
            // place.
            yield return _uiSync.Execute(() =>
            {
                if (_serviceSettings.Server.ContainsKey(_login.Server))
                    Capabilities = _serviceSettings.Server[_login.Server].Capabilities;
            });
        }

        private void OnBack(object obj)
        {
            NavigateBack();
        }

        private void OnForward(object obj)
        {
            // Runs NavigateForward step by step with no completion callback, so IsBusy is reset
            // inside the iterator itself.
            _adminService.InvokeAsync(NavigateForward(), null);
        }

        /// <summary>
        /// A master admin with an empty server name closes the dialog as committed, without adding
        /// or saving anything. Otherwise, if the wizard is still on NewConnection and no login
        /// exists yet, the server is added first, with Finish passed as the callback of that task.
        /// </summary>
        private void OnFinish(object obj)
        {
            if (!string.IsNullOrEmpty(ServerName) || !_settings.IsMasterAdmin)
            {
                if (_pageList[SelPage].PageName == WizardPageEntry.WizardPage.NewConnection && _login == null)
                {
                    _adminService.InvokeAsync(AddServerTask(), Finish);
                }
                else
                {
                    Finish();
                }
            }
            else
            {
                RaiseCloseRequest(true);
            }
        }

        /// <summary>
        /// Validates every page in list order; the first failure selects that page and nothing is
        /// saved. Example: with all earlier pages valid but MailPort invalid, the wizard stops at
        /// EmailMessageSettings (index 5).
        /// </summary>
        private void Finish()
        {
            var noError = true;
            for (var i = 0; i < _pageList.Count; i++)
            {
                noError = ValidatePage(_pageList[i].PageName);
                if (!noError)
                {
                    SelPage = i;
                    break;
                }
            }

            if (!noError)
            {
                NotifyPropertyChanged(nameof(SelPage));
            }
            else
            {
                // _login can still be null here when the wizard reaches Finish without passing
                // NewConnection, so the server is added before saving and closing.
                if (_login == null)
                {
                    _adminService.InvokeAsync(AddServerTask(), () =>
                    {
                        SaveSettings();
                        RaiseCloseRequest(true);
                    });
                }
                else
                {
                    SaveSettings();
                    RaiseCloseRequest(true);
                }
            }

            // Both reload events are published whether validation passed or failed.
            _messenger.Publish(new ClientTreeReloadEvent(true), false);
            _messenger.Publish(new ReloadMainMenuEvent(false), false);
        }

        /// <summary>
        /// Only a master admin removes a login, and only a login this run created. It is dropped
        /// from the stored logins and from the server settings, and RemoveLogin is sent to the
        /// server with no callback. The dialog always closes as not committed.
        /// </summary>
        private void OnCancel(object obj)
        {
            if (_settings.IsMasterAdmin)
            {
                if (_login != null && !string.IsNullOrEmpty(_login.Server))
                {
                    // delete unused logins
                    if (_loginIsNew)
                    {
                        if (_settings.ServerData.Contains(_login))
                            _settings.ServerData.Remove(_login);
                        if (_serviceSettings.Server.ContainsKey(_login.Server))
                            _serviceSettings.Server.Remove(_login.Server);
                        _adminService.InvokeAsync(s => s.BeginRemoveLogin, e => e.EndRemoveLogin, _login.Server, null);
                    }
                }
            }

            RaiseCloseRequest(false);
        }

        private void OnHelp(object obj)
        {
            // Opens the help topic for server configuration using the configured online help
            // address and topic setting.
            HelpProvider.ShowHelp(_settings.OnlineHelpUrl, _settings.OnlineHelpUseTopic,
                HelpContextId.HID_GDMS_4800_CONFIGURE_SERVER_EDIT);
        }

        /// <summary>
        /// Activate is offered when any selected client is not yet marked, and Deactivate when any
        /// is marked; with a mixed selection both are true.
        /// </summary>
        public bool IsActivateClientEnabled => _selClients.Any(x => !x.Item.ShallBeActivated);
        public bool IsDeActivateClientEnabled => _selClients.Any(x => x.Item.ShallBeActivated);
        public bool IsActivateClientFromNameEnabled => !string.IsNullOrWhiteSpace(ClientName);

        /// <summary>
        /// Clients currently selected in the list, replaced as a whole by OnSelClientItems; the
        /// activation commands act on this set, not on ClientList.
        /// </summary>
        private readonly ObservableCollectionEx<ClientEntry> _selClients = new ObservableCollectionEx<ClientEntry>();
        private string _clientName;

        /// <summary>
        /// The setter also raises CanExecuteChanged on the name-based activation command, because
        /// that command's enablement depends on ClientName.
        /// </summary>
        public string ClientName
        {
            get => _clientName;
            set
            {
                if (_clientName != value)
                {
                    _clientName = value;
                    NotifyPropertyChanged(nameof(ClientName), nameof(IsActivateClientFromNameEnabled));
                    OnActivateClientFromNameCommand.RaiseCanExecuteChanged();
                }
            }
        }

        private void OnActivateClientFromList(object obj)
        {
            SetShallBeActivated(true);
        }

        /// <summary>
        /// Marks or unmarks every selected client and refreshes its row. Command states are
        /// refreshed for each item inside the loop, so with an empty selection only the two
        /// enablement properties are raised.
        /// </summary>
        private void SetShallBeActivated(bool shallActivate)
        {
            foreach (var item in _selClients)
            {
                item.Item.ShallBeActivated = shallActivate;
                item.NotifyPropertyChanged();
                OnActivateClientFromListCommand.RaiseCanExecuteChanged();
                OnDeActivateClientCommand.RaiseCanExecuteChanged();
                OnActivateClientFromNameCommand.RaiseCanExecuteChanged();
            }
            NotifyPropertyChanged(nameof(IsActivateClientEnabled), nameof(IsDeActivateClientEnabled));
        }

        private void OnDeActivateClient(object obj)
        {
            SetShallBeActivated(false);
        }

        /// <summary>
        /// From the keyboard only Return triggers; any other argument, such as a button click,
        /// passes straight through. The lookup ignores case, so typing pc01 marks an existing PC01
        /// instead of adding a duplicate; SingleOrDefault throws if more than one entry matches. An
        /// unknown name is appended as a new marked entry at the end of the list, not in sorted
        /// order, and the box is then cleared.
        /// </summary>
        private void OnActivateClientFromName(object obj)
        {
            if (obj is TriggerActions.MapKeyboardEventArgs keyObj && keyObj.Key != Key.Return)
                return;
            if (!string.IsNullOrEmpty(ClientName))
            {
                var prospect = _clientList.SingleOrDefault(item =>
                    string.Equals(item.Item.Name, ClientName, StringComparison.OrdinalIgnoreCase));
                if (prospect == null)
                {
                    prospect = new ClientEntry(new PotentialClient
                    {
                        Name = ClientName,
                        ShallBeActivated = true
                    });
                    ClientList.Add(prospect);
                }
                else
                {
                    prospect.Item.ShallBeActivated = true;
                    prospect.NotifyPropertyChanged();
                }
                ClientName = string.Empty;
            }
        }

        /// <summary>
        /// Ignores any argument other than selector event args; otherwise it replaces the selection
        /// set and refreshes every state that depends on it.
        /// </summary>
        private void OnSelClientItems(object obj)
        {
            if (obj is TriggerActions.MapSelectorEventArgs selEventObj)
            {
                _selClients.ReplaceRange(selEventObj.SelectedItems.Cast<ClientEntry>());
                NotifyPropertyChanged(nameof(IsActivateClientEnabled), nameof(IsDeActivateClientEnabled));
                OnActivateClientFromListCommand.RaiseCanExecuteChanged();
                OnDeActivateClientCommand.RaiseCanExecuteChanged();
                OnActivateClientFromNameCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// The proxy dialog starts from the current proxy settings, and only a commit writes its
        /// result back; Click returns true whether or not the user committed.
        /// </summary>
        private void OnProxySettings(object obj)
        {
            _uiVisualizer.ShowDialogModel<IProxySettingsDialogViewModel>(this, new DialogOptions
            {
                Title = ResHelper<Res>.Get("ServerProxyDialog.lblDlgTitel"),
                Init = o => (o as IProxySettingsDialogViewModel)?.Init(SettingUpdateAuth.UpdateAuthSettings.ProxySettings),
                Click = (o, b) =>
                {
                    if (b.IsCommit())
                    {
                        SettingUpdateAuth.UpdateAuthSettings.ProxySettings = (o as ProxySettingsDialogViewModel)?.SettingsUpdateProxy;
                    }
                    return true;
                }
            });
        }

        /// <summary>
        /// The interval dialog gets the DeepClone result of the virus update schedule, so the live
        /// Schedule is replaced only on commit; AVUpdateInterval is then raised to refresh the
        /// displayed label.
        /// </summary>
        private void OnUpdateintervalAV(object obj)
        {
            _uiVisualizer.ShowDialogModel<IServerUpdateIntervalDialogViewModel>(this, new DialogOptions
            {
                Title = ResHelper<Res>.Get("ServerUpdateIntervalDialog.lblDlgTitelAVInterval"),
                Click = (o, b) =>
                {
                    if (b.IsCommit())
                    {
                        SettingsVirusUpdate.Schedule = (o as ServerUpdateIntervalDialogViewModel)?.Schedule.Settings;
                        NotifyPropertyChanged(nameof(AVUpdateInterval));
                    }
                    return true;
                },
                Init = o => (o as IServerUpdateIntervalDialogViewModel)?.Init(SettingsVirusUpdate.Schedule.DeepClone())
            });
        }

        /// <summary>
        /// Same flow as OnUpdateintervalAV, applied to the program update schedule and
        /// PgmUpdateInterval.
        /// </summary>
        private void OnOnUpdateintervalPgm(object obj)
        {
            _uiVisualizer.ShowDialogModel<IServerUpdateIntervalDialogViewModel>(this, new DialogOptions
            {
                Title = ResHelper<Res>.Get("ServerUpdateIntervalDialog.lblDlgTitelPGMInterval"),
                Click = (o, b) =>
                {
                    if (b.IsCommit())
                    {
                        SettingsProgramUpdate.Schedule = (o as ServerUpdateIntervalDialogViewModel)?.Schedule.Settings;
                        NotifyPropertyChanged(nameof(PgmUpdateInterval));
                    }
                    return true;
                },
                Init = o => (o as IServerUpdateIntervalDialogViewModel)?.Init(SettingsProgramUpdate.Schedule.DeepClone())
            });
        }

        private void OnDBClickMachine(object obj)
        {
            // A double click on a row activates the client. A double click on a scroll bar does not
            if (obj is TriggerActions.MapEventArgs eventObj
                && eventObj.OriginalSource is FrameworkElement
                && ((FrameworkElement)eventObj.OriginalSource).ParentOfType<ScrollBar>() == null)
            {
                OnActivateClientFromList(obj);
            }
        }

        /// <summary>
        /// Computed from the loaded settings and raised explicitly after a load or after an
        /// interval change.
        /// </summary>
        public string AVUpdateInterval => GetUpdateIntervalString(SettingsVirusUpdate.Schedule.ScheduleMode);
        public string PgmUpdateInterval => GetUpdateIntervalString(SettingsProgramUpdate.Schedule.ScheduleMode);

        /// <summary>
        /// Maps only Hourly and Daily to labels; null and every other mode give the none label.
        /// Example: Schedule.Mode.Daily returns the text under ServerUpdateDialog.lblPeriodic_Day.
        /// </summary>
        private string GetUpdateIntervalString(Schedule.Mode? updateInterval)
        {
            if (updateInterval != null)
            {
                switch (updateInterval)
                {
                    case Schedule.Mode.Hourly:
                        return ResHelper<Res>.Get("ServerUpdateDialog.lblPeriodic_Hour");
                    case Schedule.Mode.Daily:
                        return ResHelper<Res>.Get("ServerUpdateDialog.lblPeriodic_Day");
                }
            }
            return ResHelper<Res>.Get("ServerUpdateDialog.lblPeriodic_None");
        }

        /// <summary>
        /// When true at save time, SaveSettingsTask also runs remote installation for the clients
        /// it has just activated.
        /// </summary>
        public bool IsSetupClientAuto { get; set; }

        public SignatureFilesUpdateSettingsItem SettingsVirusUpdate { get; set; }

        public ApplicationFilesUpdateSettingsItem SettingsProgramUpdate { get; set; }

        public UpdateAuthSettingsViewModel SettingUpdateAuth { get; set; }

        public string SelRegion { get; set; }

        /// <summary>
        /// Fetches the setup data for the single server in _login and applies it in the callback.
        /// Client names from the server become unmarked entries sorted by name and replace the
        /// earlier list, so marks from a previous load are lost.
        /// </summary>
        private IEnumerable<Task> LoadSettingsTask()
        {
            yield return _adminService.InvokeAsync<GetClientSetupAgentDataParam, ClientSetupAgentData>(s => s.BeginGetClientSetupAgentData, e => e.EndGetClientSetupAgentData, new GetClientSetupAgentDataParam
            {
                ServerNames = new List<string> { _login.Server }
            }, r =>
            {
                SettingsVirusUpdate = r.VirusUpdateItem;
                SettingsProgramUpdate = r.ProgramUpdateItem;
                SettingUpdateAuth = new UpdateAuthSettingsViewModel(r.UpdateAuthItem);
                var clientItems = r.Clients;

                ServerAlarmDialogViewModel.SetServerNames(_login.Server);

                NotifyPropertyChanged(nameof(SettingsVirusUpdate), nameof(SettingsProgramUpdate),
                    nameof(SettingUpdateAuth), nameof(PgmUpdateInterval), nameof(AVUpdateInterval));

                _clientList.ReplaceRange(clientItems.Select(item => new ClientEntry(new PotentialClient
                {
                    Name = item.Name
                })).OrderBy(item => item.Item.Name));

                // Write access sets UIEnabled, and every CanExecute below depends on it, so all
                // commands are re-evaluated right after it is set.
                UIEnabled = _serviceSettings.HasWriteMode(_login.Server);
                OnActivateClientFromListCommand.RaiseCanExecuteChanged();
                OnDeActivateClientCommand.RaiseCanExecuteChanged();
                OnActivateClientFromNameCommand.RaiseCanExecuteChanged();
                OnSelClientItemsCommand.RaiseCanExecuteChanged();
                OnProxySettingsCommand.RaiseCanExecuteChanged();
                OnUpdateintervalAVCommand.RaiseCanExecuteChanged();
                OnUpdateintervalPgmCommand.RaiseCanExecuteChanged();
                OnDBClickMachineCommand.RaiseCanExecuteChanged();
                OnFinishCommand.RaiseCanExecuteChanged();
            });
        }

        /// <summary>
        /// Called before the dialog is used. An empty server name shows the login page. A given
        /// name, for a user who is not master admin, loads that server's settings directly, with
        /// IsBusy shown until the load ends. LoginItems lists only stored logins whose servers are
        /// currently connected.
        /// </summary>
        public void Init(string serverName)
        {
            ShowLoginPage = string.IsNullOrEmpty(serverName);

            LoginItems.ReplaceRange(_settings.ServerData.Where(s => _serviceSettings.ConnectedServers.Contains(s.Server)));

            if (!string.IsNullOrEmpty(serverName) && !_settings.IsMasterAdmin)
            {
                _login = _settings.ServerData.Find(i => i.Server == serverName);
                IsBusy = true;
                // The task id is kept so that SaveSettings can cancel this load if the user
                // finishes first.
                _adminService.InvokeAsync(LoadSettingsTask(), ref _taskId, () => { IsBusy = false; });
            }
        }

        /// <summary>
        /// Steps run in order: write the update and authentication settings, save the alert
        /// settings, then activate the marked clients by name. Activation returns name and ID pairs
        /// whose IDs feed the optional remote installation. If activation produces no result,
        /// netgroupIds stays null and installation is skipped.
        /// </summary>
        private IEnumerable<Task> SaveSettingsTask()
        {
            yield return _adminService.InvokeAsync(s => s.BeginSetClientSetupAgentData, e => e.EndSetClientSetupAgentData, new ClientSetupAgentParam
            {
                ProgramUpdateItem = SettingsProgramUpdate,
                UpdateAuthItem = SettingUpdateAuth.UpdateAuthSettings,
                VirusUpdateItem = SettingsVirusUpdate,
                ServerName = _login.Server
            }, null);

            yield return ServerAlarmDialogViewModel.Save(_login.Server);

            // Only clients marked for activation are sent; with none marked, both activation and
            // installation are skipped.
            var netgroupNames = _clientList.Where(item => item.Item.ShallBeActivated).Select(k => k.Item.Name).ToList();
            if (netgroupNames.Any())
            {
                IDsParam netgroupIds = null;
                yield return _adminService.InvokeAsync<CollectionItemPair<string, IDParam>, List<ItemPair<string, int>>>(s => s.BeginActivateClients,
                    s => s.EndActivateClients, new CollectionItemPair<string, IDParam>(netgroupNames, new IDParam(_login.Server, 0)),
                    r =>
                    {
                        netgroupIds = new IDsParam(_login.Server, r.Select(c => c.Value));
                    });

                if (IsSetupClientAuto && netgroupIds != null)
                {
                    var remoteInstallHelper = CompositionResolver.Instance.Resolve<InstallHelper>();
                    yield return _adminService.InvokeAsync(remoteInstallHelper.RemoteInstallClientTask(this, null, new IDsParam(netgroupIds), true), () =>
                    {
                        IsBusy = false;
                    });
                }
            }

            _messenger.Publish(new ClientTreeReloadEvent(true), false);
        }

        /// <summary>
        /// Cancels the load started by Init before the save begins, so that load does not keep
        /// running alongside the save; the save has no completion callback.
        /// </summary>
        public void SaveSettings()
        {
            _adminService.Cancel(_taskId);
            _adminService.InvokeAsync(SaveSettingsTask(), null);
        }

        /// <summary>
        /// Every command is disabled while UIEnabled is false, and LoadSettingsTask sets UIEnabled
        /// from the server's write mode. The activation commands also need a matching selection or
        /// a non-blank name.
        /// </summary>
        private bool CanExecuteOnActivateClientFromListCommand(object o) => UIEnabled && _selClients.Any(c => !c.Item.ShallBeActivated);

        private bool CanExecuteOnDeActivateClientCommand(object o) => UIEnabled && _selClients.Any(c => c.Item.ShallBeActivated);

        private bool CanExecuteOnActivateClientFromNameCommand(object o) => UIEnabled && !string.IsNullOrWhiteSpace(ClientName);

        private bool CanExecuteOnSelClientItemsCommand(object o) => UIEnabled;

        private bool CanExecuteOnProxySettingsCommand(object o) => UIEnabled;

        private bool CanExecuteOnUpdateintervalAVCommand(object o) => UIEnabled;

        private bool CanExecuteOnUpdateintervalPgmCommand(object o) => UIEnabled;

        private bool CanExecuteOnDBClickMachineCommand(object o) => UIEnabled;

        private bool CanExecuteOnFinishCommand(object o) => UIEnabled;
    }
}
