/*
 * Drives a login screen for an administration console. It collects a server, an authentication
 * mode, a user name and a password, or master-admin credentials, checks them against named
 * validation rules, and publishes a LoginEvent through the messenger when they pass. A
 * DispatcherTimer polls the chosen server's state while the view is visible and not in
 * master-admin mode, and the returned state decides whether the login command can run. Settings
 * supply the remembered servers and users, the UI language and the master-admin data, and they are
 * written back on login or reset. Service-error and logout messages make the screen visible again,
 * which restarts polling.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Principal;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using Dalnolio.AntiVirus.Business.Admin.Application.Resources;
using Dalnolio.AntiVirus.Business.Admin.Application.Views;
using Dalnolio.AntiVirus.Business.Admin.Controls.Behaviors;
using Dalnolio.AntiVirus.Business.Admin.Controls.Converters;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Extensions;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Service;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services.UIVisualizerService;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Server;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Events;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Modules;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;
using Res = Dalnolio.AntiVirus.Business.Admin.Application.Resources.Res;
using CtrlRes = Dalnolio.AntiVirus.Business.Admin.Controls.Resources.Res;

namespace Dalnolio.AntiVirus.Business.Admin.Application.ViewModels
{
    /// <summary>
    /// The NonShared creation policy gives each MEF import of ILoginViewModel its own instance,
    /// with its own timer and messenger subscriptions.
    /// </summary>
    [Export(typeof(ILoginViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class LoginViewModel : ValidationViewModel, ILoginViewModel
    {
        /// <summary>
        /// One timer serves every path that restarts polling. TimerElapsed stops it before each
        /// server-state request and restarts it only from the callback, so ticks don't start a
        /// second request while one is pending. A setter that restarts the timer in the meantime
        /// can still start another.
        /// </summary>
        private readonly DispatcherTimer _timer = new DispatcherTimer();
        private readonly IMessenger _messenger;
        private readonly IAdminServiceProvider _adminService;
        private readonly IAdminSettings _settings;
        private readonly IAdminServiceSettings _serviceSettings;
        private readonly IUIVisualizerService _uiVisualizer;
        private CtrlRes _ctrlRes = new CtrlRes();
        private CtrlRes _res = new CtrlRes();
        /// <summary>
        /// Counts AdminServiceEvents since the last login attempt. OnLogin resets it, and ShowError
        /// ignores every event after the first while the view is visible.
        /// </summary>
        private int errorCount;
        /// <summary>
        /// Failed master-admin sign-ins. This code only increments it, so from the third failure
        /// on, every failure offers to delete the stored master data.
        /// </summary>
        private int _failedLoginCount;
        private bool _isMasterAdmin;
        /// <summary>
        /// Time the last server state was accepted. Starting at MinValue makes the first
        /// elapsed-time check exceed the delay below.
        /// </summary>
        private DateTime _lastServerStateUpdate = DateTime.MinValue;
        /// <summary>
        /// How long a busy server state is kept while newer results arrive with no state at all.
        /// </summary>
        private readonly TimeSpan _maxMmsServiceStartDelay = TimeSpan.FromSeconds(10);

        public ILoginView View { get; private set; }

        public ICommand LoginCommand { get; private set; }
        public ICommand ActivateMasterAdminCommand { get; private set; }
        public ICommand LoadedCommand { get; private set; }

        public ICommand ResetSettingsCommand { get; private set; }

        public ICommand AdminInfoCommand { get; private set; }

        public ICommand GetLogFileCommand { get; private set; }

        public GetServerStateResult ServerState
        {
            get
            {
                // When nothing is stored yet, the getter returns a fresh result whose state is
                // Invalid.
                return GetValue(nameof(ServerState), new GetServerStateResult {State = MmsProgress.Invalid});
            }
            set
            {
                if (value != null)
                {
                    if (value.State != null)
                    {
                        MmsProgress newProgress = (MmsProgress)value.State;
                        if ((ServerState?.State != MmsProgress.BootPaused || ServerState?.State != MmsProgress.ServicesPaused) &&
                            (newProgress == MmsProgress.BootPaused || newProgress == MmsProgress.ServicesPaused) &&
                            newProgress != ServerState?.State)
                        {
                            // Moving into a paused state clears any earlier message, so an old
                            // error doesn't sit beside a server that is ready for login.
                            Info = string.Empty;
                        }
                        // Single-user mode and a boot error each replace the message with a
                        // specific explanation. Other states leave Info as it is.
                        if (newProgress == MmsProgress.SpecialSingleUser)
                        {
                            Info = ResHelper<Res>.Get("LoginView.ErrorDbInSingleUserMode");
                        }
                        else if (newProgress == MmsProgress.BootError)
                        {
                            Info = ResHelper<Res>.Get("LoginView.ErrorDbPaused");
                        }
                    }
                }

                // Only a real change re-evaluates LoginCommand. Its CanExecute depends on this
                // state.
                if (!SetValue(nameof(ServerState), value))
                    return;

                LoginCommand.RaiseCanExecuteChanged();
            }
        }
        
        public bool ShowMasterKey
        {
            get { return GetValue<bool>(nameof(ShowMasterKey)); }
            set { SetValue(nameof(ShowMasterKey), value); }
        }

        public bool ShowPasswordConfirm
        {
            get { return GetValue<bool>(nameof(ShowPasswordConfirm)); }
            set { SetValue(nameof(ShowPasswordConfirm), value); }
        }

        /// <summary>
        /// Setting Visible restarts polling after two seconds. Any other value only stops the
        /// timer.
        /// </summary>
        public Visibility VisibleMode
        {
            get { return GetValue(nameof(VisibleMode), Visibility.Visible); }
            set
            {
                SetValue(nameof(VisibleMode), value);
                _timer.Stop();
                if (value == Visibility.Visible)
                {
                    _timer.Interval = TimeSpan.FromSeconds(2);
                    _timer.Start();
                }
            }
        }
        public string Info
        {
            get { return GetValue(nameof(Info), string.Empty); }
            private set { SetValue(nameof(Info), value); }
        }

        /// <summary>
        /// When the launcher passes a server, it is the only entry in the server list and it is
        /// preferred as the initial server.
        /// </summary>
        public bool HasServerFromLauncher
        {
            get { return !string.IsNullOrEmpty(_settings.ServerFromLauncher); }
        }

        /// <summary>
        /// Leaving master-admin mode restarts polling after two seconds. Entering it stops polling,
        /// because TimerElapsed also skips master-admin mode.
        /// </summary>
        public bool IsMasterAdmin
        {
            get { return _isMasterAdmin; }
            set
            {
                if (value == _isMasterAdmin)
                    return;

                _isMasterAdmin = value;
                NotifyPropertyChanged(nameof(IsMasterAdmin));
                // The master key and the password confirmation are asked for only on entering
                // master-admin mode while no master key is stored yet.
                ShowMasterKey = ShowPasswordConfirm = value && string.IsNullOrEmpty(_settings.MasterKey);

                _timer.Stop();
                LoginCommand.RaiseCanExecuteChanged();
                if (!value)
                {
                    _timer.Interval = TimeSpan.FromSeconds(2);
                    _timer.Start();
                }
            }
        }

        public bool EnableAnimation
        {
            get { return Helper.UseHardwareCapability; }
        }

        /// <summary>
        /// The rule added in the constructor checks the key only while ShowMasterKey is true.
        /// </summary>
        [Rule(typeof (Res), "LoginView.WrongMasterKey")]
        public string MasterKey
        {
            get { return GetValue(nameof(MasterKey), string.Empty); }
            set { SetValue(nameof(MasterKey), value); }
        }

        [Rule(typeof (Res), "LoginView.ErrorNoServer")]
        public string LoginServer
        {
            get { return GetValue<string>(nameof(LoginServer)); }
            set
            {
                // The value is trimmed before storing, and null stays null. A real change restarts
                // the two-second timer, so the new server's state is fetched soon.
                if (SetValue(nameof(LoginServer), value != null ? value.Trim() : value))
                {
                    _timer.Stop();
                    _timer.Interval = TimeSpan.FromSeconds(2);
                    _timer.Start();
                }
            }
        }

        /// <summary>
        /// The list is rebuilt on every read. Raising a change for this property after a locale
        /// switch therefore makes the combo box pick up the newly localized texts.
        /// </summary>
        public ObservableCollectionEx<ComboBoxEntry> LoginAuthItems
        {
            get
            {
                var items = new ObservableCollectionEx<ComboBoxEntry>();
                items.Add(new ComboBoxEntry(LoginAuthMode.Windows, "Common.cmbxItemWindows", _ctrlRes));
                items.Add(new ComboBoxEntry(LoginAuthMode.Mixed, "Common.cmbxItemIntegrated", _ctrlRes));
                return items;
            }
        }

        public LoginAuthMode LoginAuthSelected
        {
            get { return GetValue(nameof(LoginAuthSelected), LoginAuthMode.Windows); }
            set
            {
                // Each change refills the user-name suggestions for the current server and mode.
                // It takes the remembered user name for that pair if one exists; otherwise it
                // keeps the current one.
                if (SetValue(nameof(LoginAuthSelected), value))
                {
                    _loginUsernameItems.ReplaceRange(_settings.LastServerLogin.GetUsernames(LoginServer, (int)value));
                    var item = _settings.LastServerLogin.GetItem(LoginServer, (int)value);
                    if (item != null)
                        LoginUsername = item.Username;
                }
            }
        }

        [Rule(typeof (Res), "LoginView.ErrorNoUsername")]
        public string LoginUsername
        {
            get { return GetValue<string>(nameof(LoginUsername)); }
            set { SetValue(nameof(LoginUsername), value); }
        }

        [Rule(typeof (Res), "LoginView.ErrorNoUsername")]
        public string MasterAccount
        {
            get { return GetValue<string>(nameof(MasterAccount)); }
            set { SetValue(nameof(MasterAccount), value); }
        }

        [Rule(typeof (Res), "LoginView.msgEnterAccountPassword")]
        public string LoginPassword
        {
            get { return GetValue(nameof(LoginPassword), string.Empty); }
            set { SetValue(nameof(LoginPassword), value); }
        }

        [Rule(typeof (Res), "LoginView.msgInvalidAccountPassword")]
        public string LoginPasswordConfirm
        {
            get { return GetValue(nameof(LoginPasswordConfirm), string.Empty); }
            set { SetValue(nameof(LoginPasswordConfirm), value); }
        }

        private readonly ObservableCollectionEx<string> _loginServerItems = new ObservableCollectionEx<string>();
        public ObservableCollection<string> LoginServerItems
        {
            get { return _loginServerItems; }
        }

        public string SelectedLoginServer
        {
            get { return GetValue<string>(nameof(SelectedLoginServer)); }
            set
            {
                if (SetValue(nameof(SelectedLoginServer), value))
                {
                    // Uses the newly selected server rather than LoginServer. Unlike the auth-mode
                    // setter, it leaves the user name untouched in master-admin mode, where the
                    // account is entered separately.
                    _loginUsernameItems.ReplaceRange(_settings.LastServerLogin.GetUsernames(value, (int)LoginAuthSelected));
                    var item = _settings.LastServerLogin.GetItem(value, (int)LoginAuthSelected);
                    if (item != null && !IsMasterAdmin)
                        LoginUsername = item.Username;
                }
            }
        }

        private readonly ObservableCollectionEx<string> _loginUsernameItems =
            new ObservableCollectionEx<string>();
        public ObservableCollection<string> LoginUsernameItems
        {
            get { return _loginUsernameItems; }
        }

        private readonly ObservableCollectionEx<ComboBoxEntry> _languageItems =
            new ObservableCollectionEx<ComboBoxEntry>();
        public ObservableCollectionEx<ComboBoxEntry> LanguageItems
        {
            get { return _languageItems; }
        }

        public LanguageCode? SelectedLanguage
        {
            get { return GetValue<LanguageCode?>(nameof(SelectedLanguage)); }
            set
            {
                if (SetValue(nameof(SelectedLanguage), value) && value != null)
                {
                    // update locale
                    var cultureName = value.Value.ToString().Replace('_', '-');
                    if (!cultureName.Equals(_settings.UiLanguage, StringComparison.OrdinalIgnoreCase))
                    {
                        _settings.UiLanguage = cultureName;
                    }
                    // The locale is switched even when the stored setting already matched, so the
                    // resources follow the selection.
                    ResourceManagerService.ChangeLocale(cultureName);
                    NotifyPropertyChanged(nameof(LoginAuthItems), nameof(LoginAuthSelected));
                    SetHelpProvider(value.Value);
                }
                // Raised on every assignment, including unchanged or null values, so a localized
                // message re-reads its text.
                NotifyPropertyChanged(nameof(Info));
            }
        }

        /// <summary>
        /// Looks for the help file first in a folder named after the full culture, such as "en-UK".
        /// It then tries the two-letter prefix ("en"), then the application folder. If none exists,
        /// it still points at the application-folder path.
        /// </summary>
        private void SetHelpProvider(LanguageCode lc)
        {
            var basePath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            var file = Path.Combine(Path.Combine(basePath, lc.ToString().Replace('_', '-')), @"avkcs.chm");
            if (!File.Exists(file))
                file = Path.Combine(Path.Combine(basePath, lc.ToString().Substring(0, 2)), @"avkcs.chm");

            if (!File.Exists(file))
                file = Path.Combine(basePath, @"avkcs.chm");

            HelpProvider.HelpNamespace = file;
        }

        [ImportingConstructor]
        public LoginViewModel(IMessenger messenger, IAdminServiceProvider adminService,
                              ILoginView view, IAdminSettings settings, IAdminServiceSettings serviceSettings, 
                              IUIVisualizerService uiVisualizer)
        {
            // The master key is only checked while its field is shown.
            AddRule("MasterKey", new ValidateRule(
                () => !ShowMasterKey || Helper.ValidateMasterAdminKey(MasterKey)));

            AddRule("LoginUsername", new ValidateRule(() => !string.IsNullOrEmpty(LoginUsername)));

            AddRule("MasterAccount", new ValidateRule(() => !string.IsNullOrEmpty(MasterAccount)));

            AddRule("LoginPassword", new ValidateRule(() => !string.IsNullOrEmpty(LoginPassword)));

            // The confirmation must be non-empty and equal to the password only while the master
            // key or the confirmation field is shown. Otherwise it always passes.
            AddRule("LoginPasswordConfirm", new ValidateRule(() =>
                (!ShowMasterKey && !ShowPasswordConfirm) || (!string.IsNullOrEmpty(LoginPasswordConfirm) && LoginPasswordConfirm == LoginPassword)
                ));

            AddRule("LoginServer", new ValidateRule(() => !string.IsNullOrEmpty(LoginServer)));

            // Polling starts here, so the server state is first requested about two seconds after
            // construction.
            _timer.Interval = TimeSpan.FromSeconds(2);
            _timer.Tick += TimerElapsed;
            _timer.Start();

            _messenger = messenger;
            _adminService = adminService;
            _settings = settings;
            _serviceSettings = serviceSettings;
            _uiVisualizer = uiVisualizer;
            // Master-admin login is always allowed. A normal login needs the server to report
            // BootPaused or ServicesPaused, which the timer callback stores in ServerState.
            LoginCommand = new DelegateCommand(OnLogin, o => IsMasterAdmin || ServerState != null && (ServerState.State == MmsProgress.BootPaused || ServerState.State == MmsProgress.ServicesPaused));
            ActivateMasterAdminCommand = new DelegateCommand(OnActivateMasterAdmin);
            LoadedCommand = new DelegateCommand(SetFocus);
            ResetSettingsCommand = new DelegateCommand(OnResetSettings);
            AdminInfoCommand = new DelegateCommand(OnAdminInfo);
            GetLogFileCommand = new DelegateCommand(OnGetLogFile);

            _messenger.Subscribe<AdminServiceEvent>(ShowError);
            _messenger.Subscribe<LogOutEvent>(ShowLogout);

            // The remembered servers are offered only when the launcher did not supply one.
            if (HasServerFromLauncher)
                _loginServerItems.Add(_settings.ServerFromLauncher);
            else
                _loginServerItems.AddRange(_settings.LastServerLogin.GetServers());

            // Master-admin mode is restored before the login fields, so the assignments below see
            // the right mode.
            IsMasterAdmin = _settings.IsMasterAdmin;
            SelectLanguage();

            // Server fallback order: launcher server, then last-used server, then the local
            // machine name.
            var lastServer = HasServerFromLauncher ? _settings.ServerFromLauncher : _settings.LastServerLogin.Server;
            if (string.IsNullOrEmpty(lastServer))
                lastServer = Environment.MachineName;
            LoginServer = lastServer;
            // Any stored value other than Mixed selects Windows authentication.
            LoginAuthSelected = _settings.LastServerLogin.Auth == (int)LoginAuthMode.Mixed ? LoginAuthMode.Mixed : LoginAuthMode.Windows;
            var lastUser = _settings.LastServerLogin.Username;
            if (string.IsNullOrEmpty(lastUser))
                lastUser = new WindowsPrincipal(WindowsIdentity.GetCurrent()).Identity.Name;
            LoginUsername = IsMasterAdmin ? string.Empty : lastUser;
            IsDirtyValidation = false;
            // The view gets this instance as its DataContext only after all properties are
            // initialized.
            View = view;
            View.DataContext = this;
        }

        private void OnGetLogFile(object obj)
        {
            // Asynchronously fetches the status log of the server currently typed in LoginServer.
            // A non-blank result is shown in a resizable dialog. An empty or whitespace-only
            // result shows an error instead.
            _adminService.InvokeAsync<string, string>(p => p.BeginGetServerStatusLogFile, p => p.EndGetServerStatusLogFile, LoginServer,
                r =>
                {
                    if (!string.IsNullOrWhiteSpace(r))
                    {
                        // Anzeigen
                        var dialogParams = new ShowTextContentDialogViewModelParams { Text = r };
                        _uiVisualizer.ShowDialogModel<IShowTextContentDialogViewModel>(this, new DialogOptions
                        {
                            Buttons = new DialogButton[1],
                            Init = m => (m as IShowTextContentDialogViewModel)?.Init(dialogParams),
                            AllowResize = true,
                            Title = ResHelper<CtrlRes>.Get("Common.ShowLog")
                        });
                    }
                    else
                    {
                        _uiVisualizer.ShowError(ResHelper<CtrlRes>.Get("Common.NoLog"), null, null);
                    }
                });
        }

        private void TimerElapsed(object sender, EventArgs ev)
        {
            // Returning here leaves the timer running. The tick simply repeats until a server is
            // entered, master-admin mode is left and the view is visible.
            if (string.IsNullOrEmpty(LoginServer) || IsMasterAdmin || VisibleMode != Visibility.Visible)
            {
                return;
            }

            _timer.Stop();
            // The test-links setting is sent along with the server name.
            _adminService.InvokeAsync<ItemPair<string, bool>, GetServerStateResult>(p => p.BeginGetServerState, p => p.EndGetServerState,
                new ItemPair<string, bool>(LoginServer, _settings.Param.UseTestLinks), r =>
                {
                    // A busy state is replaced only by a result that has a state, or once more
                    // than ten seconds have passed since the last accepted update. For example, a
                    // busy state accepted at 0 s outlasts stateless results at about 4 s and 8 s,
                    // and is replaced at about 12 s.
                    if (ServerState?.IsBusy != true 
                        || r?.State != null
                        || (DateTime.Now - _lastServerStateUpdate) > _maxMmsServiceStartDelay)
                    {
                        _lastServerStateUpdate = DateTime.Now;
                        ServerState = r;
                    }
                    // A null result or a paused state ends polling. It resumes only when
                    // VisibleMode, LoginServer or IsMasterAdmin restarts the timer.
                    if (r == null || r.State == MmsProgress.BootPaused || r.State == MmsProgress.ServicesPaused)
                        return;

                    // Results without a state are polled more slowly, every four seconds instead
                    // of two.
                    _timer.Interval = TimeSpan.FromSeconds(r.State == null ? 4 : 2);
                    _timer.Start();
                });
        }

        private void OnResetSettings(object obj)
        {
            // After confirmation, resets the settings, publishes module and menu change events so
            // other parts rebuild, and leaves master-admin mode.
            _uiVisualizer.ShowYesNo(ResHelper<Res>.Get("LoginView.ResetWarning"), CustomDialogIcons.Warning,
                 result =>
                {
                    if (result == CustomDialogResults.Yes)
                    {
                        var lan = _settings.UiLanguage;
                        _settings.Reset();
                        _messenger.Publish(new ModuleChangedEvent(null), false);
                        _messenger.Publish(new CustomMenuChangeEvent(CustomMenuType.All, null), false);
                        IsMasterAdmin = false;
                        // The UI language is written back after Reset, so resetting doesn't change
                        // the displayed language. The selected language wins over the value saved
                        // before the reset.
                        if (SelectedLanguage != null)
                            _settings.UiLanguage = SelectedLanguage.Value.ToString().Replace('_', '-');
                        else
                           _settings.UiLanguage = lan;
                    }
                },
                null);
        }

        private void OnAdminInfo(object obj)
        {
            // Shows the about dialog, its title formatted with the application title.
            _uiVisualizer.ShowDialogModel<IInfoDialogViewModel>(this, new DialogOptions
            {
                Title = string.Format(ResHelper<CtrlRes>.Get("Common.About"), ResHelper<CtrlRes>.Get("Common.AppTitle")),
                Buttons = new[] {DialogButton.Ok}
            });
        }

        /// <summary>
        /// Focuses the first empty field in this order: master key (when shown), server, master
        /// account (in master-admin mode), user name, password. Used by LoadedCommand and after
        /// activating master-admin mode.
        /// </summary>
        public void SetFocus(object obj)
        {
            if (ShowMasterKey && string.IsNullOrEmpty(MasterKey))
            {
                View.SetFocus("MasterKey");
                return;
            }
            if (string.IsNullOrEmpty(LoginServer))
            {
                View.SetFocus("LoginServer");
                return;
            }
            if (IsMasterAdmin && string.IsNullOrEmpty(MasterAccount))
            {
                View.SetFocus("MasterAccount");
                return;
            }
            if (string.IsNullOrEmpty(LoginUsername))
            {
                View.SetFocus("LoginUsername");
                return;
            }
            if (string.IsNullOrEmpty(LoginPassword))
            {
                View.SetFocus("LoginPassword");
            }
        }

        private void SelectLanguage()
        {
            // With no available languages, the list stays empty and SelectedLanguage stays unset.
            var available = LanguageHelper.GetAvailableLanguages();
            if (available.Count < 1)
            {
                return;
            }
            foreach (var lc in available)
            {
                _languageItems.Add(new ComboBoxEntry(lc, LanguageCodeConverter.GetResourceID(lc), _ctrlRes));
            }
            LanguageCode lang;
            // The stored culture name is converted back to enum form, for example "en-UK" to
            // en_UK. Anything missing or unparsable falls back to en_UK.
            if (string.IsNullOrEmpty(_settings.UiLanguage) ||
                !Enum.TryParse(_settings.UiLanguage.Replace('-', '_'), out lang))
                lang = LanguageCode.en_UK;

            // If the chosen language isn't installed, the first available one is selected.
            // Selecting it also switches the locale and the help file.
            if (available.Any(l => l == lang))
                SelectedLanguage = lang;
            else
                SelectedLanguage = available[0];
        }

        public void ShowError(AdminServiceEvent e)
        {
            // Every event is counted, including NoError ones, so only the first event after a
            // login attempt can change the screen while it is visible.
            errorCount++;
            if (errorCount > 1 && VisibleMode == Visibility.Visible)
                return;

            if (e.Error == MmsRequestError.NoError) 
                return;

            // Clears the global busy indicator before any message is shown.
            _messenger.Publish(new GlobalBusyEvent(false), false);

            if (IsMasterAdmin && !string.IsNullOrEmpty(e.Server))
                return; // We use local masteradmin for the install server and had no connection

            // The password is cleared and the error text is shown. Making the view visible
            // restarts server-state polling.
            LoginPassword = string.Empty;
            Info = MmsRequestErrorToStringConverter.Convert(e.Error, "");
            VisibleMode = Visibility.Visible; // restart delayed calling of GetServerState

        }

        public void ShowLogout(LogOutEvent e)
        {
            // Shows the logout confirmation only when the event asks for it; otherwise any old
            // message is cleared.
            if (e.ShowInfo)
                Info = ResHelper<Res>.Get("LoginView.LogoutSuccess");
            else
                Info = string.Empty;
            _languageItems.Clear();
            // The password is cleared on logout, and making the view visible restarts polling.
            LoginPassword = string.Empty;
            VisibleMode = Visibility.Visible;
        }

        private void OnActivateMasterAdmin(object obj)
        {
            // When the master key still has to be entered, a hint asks for the master account
            // data.
            if (ShowMasterKey)
                Info = ResHelper<Res>.Get("LoginView.ProvideMasterAccountData");
            else
                Info = string.Empty;
            // Master-admin mode starts with an empty user name. Otherwise it uses the first
            // remembered login's user name, or the current Windows account when none is
            // remembered.
            LoginUsername = IsMasterAdmin
                                ? string.Empty
                                : (_settings.LastServerLogin.Logins != null && _settings.LastServerLogin.Logins.Any())
                                      ? _settings.LastServerLogin.Logins.First().Username
                                      : new WindowsPrincipal(WindowsIdentity.GetCurrent()).Identity.Name;
            SetFocus(null);
        }

        private void OnLogin(object o)
        {
            // Resetting the counter lets ShowError display the first error caused by this attempt.
            errorCount = 0;
            Login();
        }

        private void Login()
        {
            // Nothing is stored or published unless the fields needed for the current mode pass
            // their rules.
            if (!IsValid()) return;
            
            _settings.IsMasterAdmin = IsMasterAdmin;

            if (!IsMasterAdmin)
            {
                // Server lists are cleared and the view is hidden, which stops polling, before the
                // single entered login is remembered and published.
                _serviceSettings.Server.Clear();
                _settings.ServerData.Clear();
                VisibleMode = Visibility.Collapsed;

                var login = new LoginData
                    {
                        AuthMode = LoginAuthSelected,
                        Server = LoginServer,
                        Username = LoginUsername,
                        Password = LoginPassword
                    };
                // Stores the login as the last one used, keyed by server and mode, for the
                // suggestions offered next time.
                _settings.LastServerLogin.Update(login);
                if (!_settings.ServerData.Any(s => String.Compare(login.Server, s.Server, StringComparison.OrdinalIgnoreCase) == 0))
                    _settings.ServerData.Add(login);

                _messenger.Publish(new LoginEvent(new List<LoginData> { login }), false);
            }
            else
            {
                // SetMaster decides whether the master account and password are accepted. The
                // first successful sign-in also stores the entered master key.
                if (_settings.SetMaster(MasterAccount, LoginPassword))
                {
                    if (string.IsNullOrEmpty(_settings.MasterKey))
                        _settings.MasterKey = MasterKey;
                    ShowMasterKey = ShowPasswordConfirm = false;
                    VisibleMode = Visibility.Collapsed;
                    // The master admin logs in to all stored servers at once, unlike the single
                    // server of a normal login.
                    _messenger.Publish(new LoginEvent(_settings.ServerData), false);
                }
                else
                {
                    // From the third failure on, offers to delete the stored master data. Yes
                    // clears the account, password and servers and shows the confirmation field,
                    // so new credentials can be set.
                    if (++_failedLoginCount >= 3)
                    {
                        _uiVisualizer.ShowYesNo(ResHelper<Res>.Get("LoginView.AskDeleteSettings"), CustomDialogIcons.WarningAndCancel,
                            res =>
                            {
                                if (res.HasFlag(CustomDialogResults.Yes))
                                {
                                    _settings.MasterPassword = null;
                                    _settings.MasterAccount = null;
                                    _settings.ServerData.Clear();
                                    ShowPasswordConfirm = true;
                                    Info = string.Empty;
                                    LoginPassword = string.Empty;
                                    NotifyPropertyChanged("ShowRegister");
                                }
                            },
                            null);
                    }
                    else
                    {
                        // The first two failures only show a generic login error.
                        Info = ResHelper<CtrlRes>.Get("Common.LoginError");
                    }
                }
            }

        }

        /// <summary>
        /// Picks the rules to check by mode. A normal login checks only server and user name, not
        /// the password. Master-admin mode checks account and password, plus the confirmation while
        /// it is shown, plus the key while it is shown. The &amp;= operator doesn't short-circuit,
        /// so every listed field is validated and marked even after an earlier one fails.
        /// </summary>
        public bool IsValid()
        {
            bool valid = true;
            if (!IsMasterAdmin)
            {
                valid &= Validate(nameof(LoginServer), nameof(LoginUsername));
            }
            else if (ShowMasterKey)
            {
                if (!Validate(nameof(MasterKey)))
                {
                    valid = false;
                    // A wrong master key also gets an explicit message in Info.
                    Info = ResHelper<Res>.Get("LoginView.WrongMasterKey");
                }
                valid &= Validate(nameof(MasterAccount), nameof(LoginPassword), nameof(LoginPasswordConfirm));
            }
            else if (ShowPasswordConfirm)
            {
                valid &= Validate(nameof(MasterAccount), nameof(LoginPassword), nameof(LoginPasswordConfirm));
            }
            else
            {
                valid &= Validate(nameof(MasterAccount), nameof(LoginPassword));
            }
            return valid;
        }


    }
}
