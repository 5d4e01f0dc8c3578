/*
 * Backs the dialog for installing a client: the MEF-created view model builds its own dialog view
 * and binds the view to itself. Init sets defaults, reads server names, languages and host
 * addresses for the first server, and then starts an async sequence. That sequence loads remote
 * scan servers and then chooses the client type and related fields from the netgroup's stored
 * install data. IsBusy stays true until that sequence's completion callback runs. Validate checks
 * the root password, the user name and the scan server selection through the base class's rule and
 * attribute validation.
 */
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Install;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Server;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Extensions;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services.UIVisualizerService;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;
using Dalnolio.AntiVirus.Business.Admin.Controls.Dialogs;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Input;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Controls.Resources;

namespace Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels
{
    /// <summary>
    /// MEF export with NonShared creation, so each import gets its own view model and, through the
    /// constructor, its own dialog view.
    /// </summary>
    [Export(typeof(IInstallClientDialogViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class InstallClientDialogViewModel : ViewDialogModelBase, IInstallClientDialogViewModel
    {
        /// <summary>
        /// Kept readonly so the CollectionChanged handler attached in the constructor stays on the
        /// one instance; callers refill it with ReplaceRange instead of replacing it.
        /// </summary>
        private readonly ObservableCollectionEx<string> _languageCodes = new ObservableCollectionEx<string>();
        private readonly IAdminServiceSettings _serviceSettings;
        private readonly IAdminSettings _settings;
        private readonly IAdminServiceProvider _adminService;
        private string _rootPW = string.Empty;
        /// <summary>
        /// May hold -1 when the placeholder entry from SelectFirstRemoteScanServerForLightAgents is
        /// selected.
        /// </summary>
        private int? _selectedRemoteScanServerId;
        private string _username = string.Empty;
        private readonly IUIVisualizerService _uiVisualizer;
        private readonly IMessenger _messenger;

        private IEnumerable<string> ServerNames
        {
            get => _serverNames;
            // DownloadRssCommand's can-execute check reads ServerNames, so every assignment must
            // tell the command to re-query it.
            set
            {
                _serverNames = value;
                DownloadRssCommand.RaiseCanExecuteChanged();
            }
        }
        private AdditionalFeatures _additionalFeatures;
        private readonly InstallHelper _helper;
        /// <summary>
        /// Starts as an empty list, so the capability checks and the command predicate work before
        /// Init runs.
        /// </summary>
        private IEnumerable<string> _serverNames = new List<string>();
        private bool _isSelectionEnabled;
        private bool _isPortSelectionEnabled;
        private InstallClientType _selectedClientType;
        private bool _isSubnetServer;
        private readonly IUISyncContext _uiSync;

        public ICommand DownloadRssCommand { get; private set; }

        public ObservableCollection<RemoteScanServer> RemoteScanServers { get; } =
            new ObservableCollection<RemoteScanServer>();

        /// <summary>
        /// Bestimmt ob ein längerer Vorgang läuft (z.B. Holen der Remote-Scan-Server).
        /// </summary>
        public bool IsBusy
        {
            get => GetValue<bool>();
            private set => SetValue(value);
        }

        /// <summary>
        /// All returns true on an empty sequence, so with no server names this reports the
        /// capability as present; the same holds for HasPostfixCapability.
        /// </summary>
        public bool HasSquidCapability => ServerNames.All(s => _serviceSettings.HasCapabilities(s, Capabilities.Squid));

        public bool HasPostfixCapability
            => ServerNames.All(s => _serviceSettings.HasCapabilities(s, Capabilities.Postfix));


        public AdditionalFeatures AdditionalFeatures
        {
            get => _additionalFeatures;
            set
            {
                if (value == _additionalFeatures)
                {
                    return;
                }

                _additionalFeatures = value;
                NotifyPropertyChanged(nameof(AdditionalFeatures));
            }
        }

        public bool IsSubnetServer
        {
            get => _isSubnetServer;
            set
            {
                if (value == _isSubnetServer)
                {
                    return;
                }

                _isSubnetServer = value;
                NotifyPropertyChanged(nameof(IsSubnetServer));
            }
        }

        public bool IsLinux => SelectedClientType.IsLinux();

        public bool IsMac => SelectedClientType.IsMac();

        public bool IsSelectionEnabled
        {
            get => _isSelectionEnabled;
            set
            {
                _isSelectionEnabled = value;
                NotifyPropertyChanged(nameof(IsSelectionEnabled));
            }
        }

        public bool IsPortSelectionEnabled
        {
            get => _isPortSelectionEnabled;
            set
            {
                _isPortSelectionEnabled = value;
                NotifyPropertyChanged(nameof(IsPortSelectionEnabled));
            }
        }

        /// <summary>
        /// Requires both the IsLinux extension result and the exact Linux enum value.
        /// </summary>
        public bool IsLinuxPluginVisible => IsLinux && SelectedClientType == InstallClientType.Linux;

        /// <summary>
        /// Raised from the LanguageCodes CollectionChanged handler as well as from
        /// SelectedClientType, because it depends on both the type and the count.
        /// </summary>
        public bool IsLanguageVisible => SelectedClientType.IsWindows() && LanguageCodes.Count > 1;
        public bool IsLightAgent => SelectedClientType.IsLightAgent();

        public ObservableCollectionEx<string> LanguageCodes => _languageCodes;

        [LocalizableRequired(typeof(Res), "Common.FieldMayNotBeEmpty")]
        public string RootPW
        {
            get => _rootPW;
            set
            {
                if (_rootPW == value)
                {
                    return;
                }

                _rootPW = value;
                NotifyPropertyChanged(nameof(RootPW));
            }
        }

        public InstallClientType SelectedClientType
        {
            get => _selectedClientType;
            set
            {
                _selectedClientType = value;
                // The derived flags have no setters of their own, so their change notifications
                // are raised here.
                NotifyPropertyChanged(
                    nameof(SelectedClientType), nameof(IsLinux), nameof(IsMac), nameof(IsLinuxPluginVisible),
                    nameof(IsLightAgent), nameof(IsLanguageVisible));
            }
        }

        [LocalizableRequired(typeof(Res), "Common.ChooseLanguage")]
        public string SelectedLanguageCode
        {
            get => GetValue<string>();
            set => SetValue(value);
        }

        public string SelectedServer
        {
            get => GetValue<string>(string.Empty);
            set
            {
                // The language list is refilled only when SetValue reports a change. The new
                // server's InstalledLanguages replace the list, and a code matching the UI
                // language is preferred. For example, a UiLanguage of "de_DE" becomes "de-DE",
                // which is compared case-insensitively; if nothing matches, the first code is
                // used.
                if (SetValue(value))
                {
                    LanguageCodes.ReplaceRange(_serviceSettings.Server[SelectedServer].InstalledLanguages);
                    if (LanguageCodes.Count > 0)
                    {
                        SelectedLanguageCode = LanguageCodes.FirstOrDefault(l => l.Equals(
                            _settings.UiLanguage.Replace('_', '-'),
                            StringComparison.OrdinalIgnoreCase)) ?? LanguageCodes.First();
                    }
                }
            }
        }

        [LocalizableRequired(typeof(Res), "Common.FieldMayNotBeEmpty")]
        [Rule(typeof(Res), "Common.WrongUPNSAMNAME")]
        public string Username
        {
            get => _username;
            set
            {
                if (_username == value)
                {
                    return;
                }

                _username = value;
                NotifyPropertyChanged(nameof(Username));
            }
        }

        [Rule(typeof(Res), "ClientInstall.ErrorInvalidScanServer")]
        public int? SelectedRemoteScanServerId
        {
            get => _selectedRemoteScanServerId;
            set
            {
                _selectedRemoteScanServerId = value;
                NotifyPropertyChanged(nameof(SelectedRemoteScanServerId));
            }
        }

        public Control View { get; }

        public ObservableCollection<string> HostAddresses { get; private set; }

        public string SelectedHostAddress { get; set; }

        [ImportingConstructor]
        public InstallClientDialogViewModel(
            IAdminSettings settings,
            IAdminServiceProvider adminService,
            IAdminServiceSettings serviceSettings,
            IUISyncContext uiSync,
            IUIVisualizerService visualizerService,
            IMessenger messenger,
            InstallHelper helper)
        {
            _settings = settings;
            _adminService = adminService;
            _serviceSettings = serviceSettings;
            _helper = helper;
            _uiSync = uiSync;
            _uiVisualizer = visualizerService;
            _messenger = messenger;
            // Enabled only when exactly one server is targeted and that server has a non-empty
            // CryptedUrlFriendlyUpdateLogin in the service settings. An unknown server name yields
            // "" and so disables the command.
            DownloadRssCommand =
                new DelegateCommand(DownloadRss,
                    o => ServerNames.Count() == 1 &&
                         !string.IsNullOrEmpty(
                             _serviceSettings
                                 .Server
                                 .ContainsKey(ServerNames.FirstOrDefault()) ?
                                     _serviceSettings.Server[ServerNames.First()].CryptedUrlFriendlyUpdateLogin : ""));
            _languageCodes.CollectionChanged +=
                (sender, args) => { NotifyPropertyChanged(nameof(IsLanguageVisible)); };
            // Attaches the code-based checks that the Rule attributes on
            // SelectedRemoteScanServerId and Username refer to.
            AddRule(nameof(SelectedRemoteScanServerId),
                new ValidateRule(IsScanServerValid));
            AddRule(nameof(Username), new ValidateRule(IsUserNameValid));

            View = new InstallClientDialog
            {
                DataContext = this
            };
        }

        /// <summary>
        /// Builds a query string from the first server's encrypted update login and the two-letter
        /// ISO name of the current UI culture, then navigates to it. The null or empty check
        /// returns quietly when no server is set.
        /// </summary>
        private void DownloadRss(object parameter)
        {
            var serverName = ServerNames.FirstOrDefault();
            if (!string.IsNullOrEmpty(serverName))
            {
                NavigationHelper.Navigate(
                    "https://www.vendor.example/rd/vrss-admin?l" +
                    "=" + _serviceSettings.Server[serverName]
                        .CryptedUrlFriendlyUpdateLogin + "&" + "lang" + "=" +
                    System.Threading.Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName);
            }
        }

        /// <summary>
        /// Throws for any install type not listed, including SubnetServer; that is why
        /// InitFromInstallInfo handles SubnetServer before calling this.
        /// </summary>
        private InstallClientType GetInstallClientTypeFromInstallType(TabInstallinfo.InstallType clientType)
        {
            switch (clientType)
            {
                case TabInstallinfo.InstallType.Standard:
                    return InstallClientType.Standard;
                case TabInstallinfo.InstallType.Simple:
                    return InstallClientType.SimpleClient;
                case TabInstallinfo.InstallType.Linux:
                    return InstallClientType.Linux;
                case TabInstallinfo.InstallType.Mobile:
                    return InstallClientType.MobileClient;
                case TabInstallinfo.InstallType.Mac:
                    return InstallClientType.Mac;
                default:
                    throw new ArgumentOutOfRangeException(nameof(clientType));
            }
        }

        /// <summary>
        /// Resets the selection flags first, because the async init below may lock them again for
        /// netgroups that already carry install data.
        /// </summary>
        public void Init(int? netgroupId, IDsParam netgroupIds, List<string> languageCodes = null)
        {
            IsSelectionEnabled = true;
            IsPortSelectionEnabled = true;
            IsSubnetServer = false;

            // A null ServerNames becomes an empty list. Only the first name is used later for host
            // addresses and the install config lookup.
            ServerNames = netgroupIds.ServerNames ?? new List<string>();
            var serverName = ServerNames.FirstOrDefault();
            // Runs before the async init, so it sees the SelectedClientType left from construction
            // or an earlier Init.
            ProcessLanguageForWindows(languageCodes);

            // Clears the base class's dirty-validation state after the programmatic assignments
            // above.
            IsDirtyValidation = false;

            if (_serviceSettings.Server != null)
            {
                // Host addresses come only from the first server. When that server is unknown, the
                // list is empty and SelectedHostAddress keeps its previous value.
                var addresses = serverName != null && _serviceSettings.Server.ContainsKey(serverName)
                    ? _serviceSettings.Server[serverName].MmsNetworkAddresses
                    : null;

                if (addresses != null)
                {
                    HostAddresses = new ObservableCollection<string>(addresses);

                    SelectedHostAddress = HostAddresses.FirstOrDefault();
                }
                else
                {
                    HostAddresses = new ObservableCollection<string>();
                }
            }

            // Cleared only by the completion callback passed with the InitAsync sequence.
            IsBusy = true;

            // Wir bekommen ggf. die Init-Informationen. Diese ersetzen die Sichtbarkeiten der Control-Elemente.
            _adminService.InvokeAsync(InitAsync(netgroupId, serverName), () => { IsBusy = false; });
        }

        /// <summary>
        /// An iterator, so each step runs only when the consumer advances past the previous yield.
        /// Remote scan servers are therefore requested before the client type is decided.
        /// </summary>
        private IEnumerable<Task> InitAsync(int? netgroupId, string serverName)
        {
            yield return _adminService.InvokeAsync<IEnumerable<string>, List<RemoteScanServer>>(s => s.BeginGetRemoteScanServers, s => s.EndGetRemoteScanServers,
                ServerNames, (r) =>
                {
                    // Keeps only servers without a TenantId and then picks a default. The
                    // dirty-validation state is reset again because that pick is programmatic.
                    RemoteScanServers.ReplaceRange(r.Where(x => !x.TenantId.HasValue));
                    SelectFirstRemoteScanServerForLightAgents();
                    IsDirtyValidation = false;
                });

            // With no netgroup there is nothing stored to load, so the Windows defaults are
            // applied through the UI sync context.
            if (netgroupId == null)
            {
                yield return
                    _uiSync.Execute(() =>
                    {
                        InitFromNetgroupType(TabNetgroup.NetgroupType.Windows);
                    });
            }
            else 
            {
                yield return _adminService.InvokeAsync<IDParam, InstallConfigInfoItem>(
                s => s.BeginGetInstallConfigInfo,
                s => s.EndGetInstallConfigInfo,
                new IDParam(serverName, netgroupId.Value), (r) =>
                {
                    // A null result leaves all defaults in place. Otherwise a stored InstallConfig
                    // wins over a bare InstallInfoType, and the netgroup type is the last
                    // fallback.
                    if (r == null)
                        return;

                    if (r.InstallConfig != null)
                    {
                        InitFromInstallConfig(r.InstallConfig);
                    }
                    else if(r.InstallInfoType.HasValue)
                    {
                        InitFromInstallInfo(r.InstallInfoType.Value, r.AdditionalFeatures);
                    }
                    else
                    {
                        InitFromNetgroupType(r.NetgroupType);
                    }
                });
            }
        }


        /// <summary>
        /// Delegates to the shared InstallHelper, passing IsLightAgent so the check can depend on
        /// the client type.
        /// </summary>
        public bool IsScanServerValid()
        {
            return _helper.IsScanServerValid(SelectedRemoteScanServerId, RemoteScanServers, IsLightAgent);
        }

        /// <summary>
        /// Only Standard and SimpleClient need a user name; every other type passes. That name must
        /// contain a backslash or @ and may not begin or end with either. For example,
        /// "DOMAIN\admin" and "admin@corp" pass, while "admin", "\admin" and "admin@" fail.
        /// </summary>
        public bool IsUserNameValid()
        {
            return (SelectedClientType != InstallClientType.Standard &&
                    SelectedClientType != InstallClientType.SimpleClient) ||
                   (!string.IsNullOrEmpty(Username) && !Username.StartsWith("\\") && !Username.EndsWith("\\") &&
                    !Username.StartsWith("@") && !Username.EndsWith("@") &&
                    (Username.Contains("\\") || Username.Contains("@")));
        }

        /// <summary>
        /// Checks only these three properties, so attribute rules on other properties, such as
        /// SelectedLanguageCode, are not part of this result.
        /// </summary>
        public bool Validate()
        {
            return Validate(nameof(RootPW), nameof(Username), nameof(SelectedRemoteScanServerId));
        }

        private void ProcessLanguageForWindows(List<string> languageCodes)
        {
            if (IsLinux)
            {
                return;
            }

            // Without explicit codes, the first configured server is selected; its setter then
            // fills LanguageCodes from that server's installed languages.
            if (languageCodes == null || languageCodes.Count == 0)
            {
                SelectedServer = _settings.ServerData.Select(s => s.Server).FirstOrDefault();
            }
            else
            {
                LanguageCodes.ReplaceRange(languageCodes);
                SelectedLanguageCode = LanguageCodes.FirstOrDefault(l => l.Equals(_settings.UiLanguage.Replace('_', '-'),
                        StringComparison.OrdinalIgnoreCase)) ?? LanguageCodes.First();
            }

            // Clears the selection when no languages were found, so no earlier code remains
            // selected against an empty list.
            SelectedLanguageCode = LanguageCodes.Count > 0 ? SelectedLanguageCode : string.Empty;
        }

        /// <summary>
        /// Without an authorized server, including the case of an empty list, a "---" placeholder
        /// with NetgroupId -1 is placed first. This guarantees that index 0 exists before it is
        /// read. For example, with servers A (unauthorized) and B (unauthorized), the list becomes
        /// "---", A, B and -1 is selected.
        /// </summary>
        private void SelectFirstRemoteScanServerForLightAgents()
        {
            if (RemoteScanServers.All(r => !r.IsAuthorized))
            {
                RemoteScanServers.Insert(0, new RemoteScanServer { Name = "---", NetgroupId = -1 });
            }

            SelectedRemoteScanServerId = RemoteScanServers[0].NetgroupId;
        }

        private void InitFromNetgroupType(TabNetgroup.NetgroupType netgroupType)
        {
            SelectedClientType = MapNetgrooupTypeToInstallClientType(netgroupType);

            // Only the Root netgroup leaves the client type selectable; every other netgroup type
            // fixes it to the mapped type.
            if (netgroupType != TabNetgroup.NetgroupType.Root)
            {
                IsSelectionEnabled = false;
            }

            IsDirtyValidation = false;
        }

        private void InitFromInstallInfo(TabInstallinfo.InstallType installInfoType, AdditionalFeatures additionalFeatures)
        {
            // A subnet server only sets the flag and leaves the client type and selection state
            // unchanged.
            if (installInfoType == TabInstallinfo.InstallType.SubnetServer)
            {
                IsSubnetServer = true;
                return;
            }

            IsSelectionEnabled = false;
            SelectedClientType = GetInstallClientTypeFromInstallType(installInfoType);
            AdditionalFeatures = additionalFeatures;
            // Repeats notifications already raised by the setters, and also raises
            // SelectedRemoteScanServerId, which this method does not change.
            NotifyPropertyChanged(nameof(SelectedClientType), nameof(SelectedRemoteScanServerId),
                nameof(IsSelectionEnabled));
        }

        private void InitFromInstallConfig(InstallConfigItem installConfig)
        {
            IsSelectionEnabled = false;
            IsPortSelectionEnabled = false;

            Username = installConfig.UserName;

            SelectedClientType = GetInstallClientTypeFromInstallType(installConfig.InstallType);

            SelectedRemoteScanServerId = installConfig.RemoteScanServerId;

            // A plain cast that keeps any numeric value as given, whether or not it matches a
            // defined flag.
            AdditionalFeatures = (AdditionalFeatures)installConfig.AdditionalFeatures;

            // SelectedHostAddress is an auto-property and raises no change notification, so the
            // view sees this value only if it reads the property again.
            SelectedHostAddress = installConfig.SelectedHostAddress;

            SelectedLanguageCode = installConfig.Language;

            NotifyPropertyChanged(nameof(Username), nameof(SelectedClientType), nameof(SelectedRemoteScanServerId),
                nameof(AdditionalFeatures), nameof(IsSelectionEnabled));
        }

        /// <summary>
        /// Any unlisted type, such as Root, falls back to Standard instead of throwing, unlike
        /// GetInstallClientTypeFromInstallType.
        /// </summary>
        private InstallClientType MapNetgrooupTypeToInstallClientType(TabNetgroup.NetgroupType netgroupType)
        {
            switch (netgroupType)
            {
                case TabNetgroup.NetgroupType.Windows:
                    return InstallClientType.Standard;
                case TabNetgroup.NetgroupType.Linux:
                    return InstallClientType.Linux;
                case TabNetgroup.NetgroupType.Mac:
                    return InstallClientType.Mac;
                case TabNetgroup.NetgroupType.MobileDevice:
                    return InstallClientType.MobileClient;
                case TabNetgroup.NetgroupType.Simple:
                    return InstallClientType.SimpleClient;
                default:
                    return InstallClientType.Standard;
            }
        }
    }
}
