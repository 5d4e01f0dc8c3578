/*
 * Builds the list of selectable console modules, shows or hides them whenever a client-tree node
 * is selected, and keeps one of them selected. Client-tree events arrive through the messenger and
 * lead to SetModules. SetModules hides every module, re-enables modules by node type and licence
 * state, and then picks the persisted module, the first visible one, or none. Selections made
 * through the property go through SetModule, which lets the module context service save pending
 * settings before the change is applied, persisted as LastModule and announced. After each rebuild
 * a telemetry record may be sent, using GUIDs chosen by MapGuid and its lookup tables.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Telemetry;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Events;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Modules;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Module.Default.Views;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Netgroups;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Default.ViewModels
{
    /// <summary>
    /// Exported as a shared MEF part, so the container hands out one instance. Its subscriptions
    /// and selection state are therefore common to every importer of IModuleSelectorViewModel.
    /// </summary>
    [Export(typeof(IModuleSelectorViewModel))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public sealed class ModuleSelectorViewModel : ViewModel, IModuleSelectorViewModel
    {
        /// <summary>
        /// Injected services, kept for the object's lifetime; _adminService is used only to send
        /// telemetry.
        /// </summary>
        private readonly IMessenger _messenger;
        private readonly IAdminServiceProvider _adminService;
        private readonly IAdminServiceSettings _serviceSettings;
        private readonly IAdminSettings _settings;
        private readonly IViewRegionManager _regionManager;
        private readonly IModuleContextService _moduleService;

        /// <summary>
        /// Stays false until the first non-null ClientTreeSelectedEvent arrives. Until then
        /// SetModule accepts only CustomerSpecificSettings, Android and Migration.
        /// </summary>
        private bool _selectionEnabled;

        /// <summary>
        /// Resolves the persisted LastModule name to a module, falling back to Dashboard when the
        /// setting is empty or is not a defined ModuleType name. Enum.IsDefined with a string
        /// compares names exactly, so "Firewall" yields the Firewall module while "12" or
        /// "firewall" yields Dashboard. It is recomputed on every read, so writes to LastModule
        /// change its result.
        /// </summary>
        private ModuleViewModel _savedModule
        {
            get
            {
                if (string.IsNullOrEmpty(_settings.LastModule)
                    || !Enum.IsDefined(typeof (ModuleType), _settings.LastModule))
                {
                    return Modules.First(m => m.Type == ModuleType.Dashboard);
                }

                return Modules.First(m => m.Type == (ModuleType) Enum.Parse(typeof (ModuleType), _settings.LastModule));
            }
        }

        /// <summary>
        /// Both lists are filled once in the constructor and are never resized; later code only
        /// changes each module's IsVisible and SelectedServers. Client modules come first in
        /// Modules, which sets the fallback order in SetModules.
        /// </summary>
        private readonly List<ModuleViewModel> _clientModules;
        private readonly List<ModuleViewModel> _serverModules;

        /// <summary>
        /// Every module is created with the shared service settings and the capabilities it needs;
        /// how those capabilities are checked is left to ModuleViewModel.
        /// </summary>
        private ModuleViewModel CreateModuleViewModel(ModuleType moduleType, Capabilities requiredCapabilities)
        {
            return new ModuleViewModel(moduleType, _serviceSettings, requiredCapabilities);
        }

        /// <summary>
        /// Ansicht des Views
        /// </summary>
        public ModuleSelector View { get; }

        /// <summary>
        /// Alle Module, die aktiv werden können.
        /// </summary>
        public List<ModuleViewModel> Modules => _clientModules.Union(_serverModules).ToList();

        /// <summary>
        /// Backing field written by SetModule's callback, OnUpdateTabBar and SetModules; only the
        /// SetModule path publishes ModuleChangedEvent.
        /// </summary>
        private ModuleViewModel _selectedModule;

        /// <summary>
        /// Aktuell ausgewähltes Modul.
        /// </summary>
        public ModuleViewModel SelectedModule
        {
            get
            {
                return _selectedModule;
            }
            set
            {
                // An assignment can be ignored by SetModule's guard, and it only takes effect once
                // the module context service runs the callback handed to it.
                SetModule(value);
            }
        }

        /// <summary>
        /// LastModuleType and LastSubModuleType remember the pair most recently sent as telemetry,
        /// so the same pair is not sent twice in a row.
        /// </summary>
        private ModuleType LastModuleType
        {
            get;
            set;
        }

        private Enum LastSubModuleType
        {
            get;
            set;
        }

        /// <summary>
        /// Central path for changing the selection: a request is rejected early or handed to the
        /// module context service, which may save pending settings and then runs the callback that
        /// applies the change.
        /// </summary>
        private void SetModule(ModuleViewModel module)
        {
            // Before any client-tree selection only the three special modules may be chosen.
            // Picking the module that is already selected is a no-op, so no save check or event
            // happens.
            if ((!_selectionEnabled
                && module.Type != ModuleType.CustomerSpecificSettings && module.Type != ModuleType.Android && module.Type != ModuleType.Migration)
                || _selectedModule == module)
            {
                return;
            }

            // The event is built with a null argument and only passed to the save check; it is not
            // published here.
            var evt = new RequestModuleChangeEvent(null);
            _moduleService.SaveSettingsIfNecessary(evt, () =>
                                                        {
                                                            // A null module never replaces the selection.
                                                            // Instead the view is reset to the current module,
                                                            // or, when nothing is selected, the default view
                                                            // region is detached and the current module becomes
                                                            // None.
                                                            if (module != null)
                                                            {
                                                                _selectedModule = module;
                                                                // This stored type name is what _savedModule reads
                                                                // back on the next client-tree selection.
                                                                _settings.LastModule = SelectedModule.Type.ToString();
                                                                NotifyPropertyChanged("SelectedModule");
                                                                _messenger.Publish(new ModuleChangedEvent(SelectedModule.Type));
                                                            }
                                                            else if(_selectedModule != null)
                                                            {
                                                                View.SetSelection(_selectedModule);
                                                            }
                                                            else
                                                            {
                                                                _regionManager.Dettach("Region_DefaultView");
                                                                _moduleService.CurrentModule = ModuleType.None;
                                                            }
                                                        });
        }

        /// <summary>
        /// Read from settings on every access; SetModules uses it to choose between all server
        /// modules and only ReportManager for a server node.
        /// </summary>
        public bool IsSuperUserMode => _settings.IsSuperUserMode;
		
		/// <summary>
        /// Initialisiert ein neues Exemplar der Klasse Dalnolio.AntiVirus.Business.Admin.Module.Default.ViewModels.ModuleSelectorViewModel.
        /// </summary>
        /// <param name="messenger">Der vom Dispatcher verwendete Meldungscontainer.</param>
        /// <param name="regionManager">Regionsmanager.</param>
        /// <param name="serviceSettings">Dienst Einstellungen.</param>
        /// <param name="settings">Einstellungen.</param>
        /// <param name="moduleService">Module Service.</param>
        [ImportingConstructor]
        public ModuleSelectorViewModel(IMessenger messenger,
            IViewRegionManager regionManager,
            IAdminServiceSettings serviceSettings,
            IAdminSettings settings,
            IModuleContextService moduleService,
            IAdminServiceProvider adminService)
        {
            _messenger = messenger;
            _serviceSettings = serviceSettings;
            _settings = settings;
            _moduleService = moduleService;
            _regionManager = regionManager;
            _adminService = adminService;

            // Order matters here because SetModules falls back to the first visible module, so
            // Dashboard wins whenever it is visible. Tasks needs both the ClientsOverview and
            // ExchangeSettings capability flags, combined into one value.
            _clientModules =
                new List<ModuleViewModel>
                {
                    CreateModuleViewModel(ModuleType.Dashboard, Capabilities.ClientsOverview),
                    CreateModuleViewModel(ModuleType.ClientsOverview, Capabilities.ClientsOverview),
                    CreateModuleViewModel(ModuleType.PostfixGateway, Capabilities.PostfixSettings),
                    CreateModuleViewModel(ModuleType.SquidGateway, Capabilities.SquidSettings),
                    CreateModuleViewModel(ModuleType.ClientSettings, Capabilities.ClientsOverview),
                    CreateModuleViewModel(ModuleType.ExchangeSettings, Capabilities.ExchangeSettings),
                    CreateModuleViewModel(ModuleType.CustomerSpecificSettings, Capabilities.None),
                    CreateModuleViewModel(ModuleType.Android, Capabilities.ClientsOverview),
                    CreateModuleViewModel(ModuleType.Migration, Capabilities.Migration),
                    CreateModuleViewModel(ModuleType.Tasks, Capabilities.ClientsOverview | Capabilities.ExchangeSettings),
                    CreateModuleViewModel(ModuleType.PolicyManager, Capabilities.PolicyManager),
                    CreateModuleViewModel(ModuleType.Firewall, Capabilities.Firewall),
                    CreateModuleViewModel(ModuleType.Patching, Capabilities.PatchManagement),
                    CreateModuleViewModel(ModuleType.Reports, Capabilities.None),
                    CreateModuleViewModel(ModuleType.Statistic, Capabilities.None),
                    CreateModuleViewModel(ModuleType.LongTerm, Capabilities.None)
                };

            // Server modules become visible only for server nodes: all of them in super-user mode,
            // otherwise just ReportManager.
            _serverModules =
                new List<ModuleViewModel>
                {
                    CreateModuleViewModel(ModuleType.ServerOverview, Capabilities.None),
                    CreateModuleViewModel(ModuleType.ServerSettings, Capabilities.None),
                    CreateModuleViewModel(ModuleType.ServerUpdate, Capabilities.None),
                    CreateModuleViewModel(ModuleType.ReportManager, Capabilities.None),
                    CreateModuleViewModel(ModuleType.LandingPageServerLicenseManagement, Capabilities.None),
                };

            // Handlers are registered before the view is created, so events published after
            // construction reach this instance; the view then binds to this object as its
            // DataContext.
            _messenger.Subscribe<ClientTreeSelectedEvent>(OnClientTreeSelected);
            _messenger.Subscribe<UpdateTabBarEvent>(OnUpdateTabBar);
            View = new ModuleSelector { DataContext = this };
        }

        /// <summary>
        /// Syncs the selection to a module chosen elsewhere. It writes the field directly, skipping
        /// the selection guard and the save check, and publishes no ModuleChangedEvent, but it
        /// still persists LastModule and refreshes bindings. e.Module is expected to be one of the
        /// listed module types.
        /// </summary>
        private void OnUpdateTabBar(UpdateTabBarEvent e)
        {
            _selectedModule = Modules.Find(x => x.Type == e.Module);
            _settings.LastModule = SelectedModule.Type.ToString();
            NotifyPropertyChanged("SelectedModule");
        }

        /// <summary>
        /// Reagiert auf die Auswahl eines Client Knotens im ClientPlugIn.
        /// </summary>
        /// <param name="e">Das Selected Ereignis.</param>
        public void OnClientTreeSelected(ClientTreeSelectedEvent e)
        {
            // A null event is ignored; selection stays disabled if no earlier event enabled it.
            if (e == null)
            {
                return;
            }

            // Once set, the flag stays true; nothing here resets it.
            _selectionEnabled = true;

            SetModules(e.Param);
        }

        /// <summary>
        /// Looks up each requested type and marks it visible. A type that is in neither list makes
        /// First throw.
        /// </summary>
        private void EnableModules(params ModuleType[] types)
        {
            foreach (var module in types)
            {
                // Modules builds a new list on each access, but that list holds the same
                // ModuleViewModel objects, so setting IsVisible changes the stored modules.
                Modules.First(m => m.Type == module).IsVisible = true;
            }
        }

        /// <summary>
        /// Rebuilds visibility for the selected tree node in three stages. First it resets modules
        /// and enables them by node type, then it hides licence-bound modules, and finally it
        /// chooses the selection and may send telemetry.
        /// </summary>
        private void SetModules(ClientTreeSelectEventParam param)
        {
            List<string> serverNames = param.ServerNames;
            // Every module receives the same server-name list instance and starts hidden, so only
            // modules enabled below end up visible.
            Modules.ForEach(
                m =>
                {
                    m.SelectedServers = serverNames;
                    m.IsVisible = false;
                });

            // This check is a separate if, not part of the else-if chain below. A group node is
            // therefore still tested against the root, path and server checks afterwards and may
            // enable more modules.
            if (param.Current.Type == ClientStoreNodeType.IserverGroup)
            {
                EnableModules(ModuleType.Dashboard, ModuleType.ClientsOverview, ModuleType.PostfixGateway, ModuleType.SquidGateway, ModuleType.ClientSettings, ModuleType.ExchangeSettings, ModuleType.Android, ModuleType.Tasks, ModuleType.PolicyManager, ModuleType.Firewall, ModuleType.Reports, ModuleType.ClientsOverview /*softwaremonitoring*/, ModuleType.Statistic);
                if (param.HasMailProtectionNode)
                {
                    EnableModules(ModuleType.CustomerSpecificSettings);
                }
            }
            // From here on the node tests are exclusive: only the first one that matches applies.
            if (param.Current.Type.IsMmsRoot())
            {
                // Root nodes show every client module except LongTerm, CustomerSpecificSettings
                // and Migration. The MMS root also shows CustomerSpecificSettings when a mail
                // protection node exists; a tenant root never does.
                _clientModules.ForEach(m => { if (m.Type != ModuleType.LongTerm && m.Type != ModuleType.CustomerSpecificSettings && m.Type != ModuleType.Migration) { m.IsVisible = true; } });
                if (param.HasMailProtectionNode)
                {
                    EnableModules(ModuleType.CustomerSpecificSettings);
                }
            }
            else if (param.Current.Type.IsTenantRoot())
            {
                _clientModules.ForEach(m => { if (m.Type != ModuleType.LongTerm && m.Type != ModuleType.CustomerSpecificSettings && m.Type != ModuleType.Migration) { m.IsVisible = true; } });
            }
            else if (param.Current.Type.IsOnWindowsLinuxMacPath())
            {
                EnableModules(ModuleType.Dashboard, ModuleType.Tasks, ModuleType.ClientSettings, ModuleType.Reports, ModuleType.ClientsOverview, ModuleType.Statistic, ModuleType.PolicyManager, ModuleType.Firewall);
            }
            else if (param.Current.Type.IsOnAndroidPath())
            {
                // Android, Migration and Mail Protection 365 nodes make no module visible. They
                // select their module directly, and matching clauses in the check below keep that
                // module selected although it stays hidden.
                SelectedModule = Modules.First(m => m.Type == ModuleType.Android);
            }
            else if (param.Current.Type.IsOnMigration())
            {
                SelectedModule = Modules.First(m => m.Type == ModuleType.Migration);
            }
            else if (param.Current.Type.IsOnMailProtection365Root() && param.HasMailProtectionNode)
            {
                SelectedModule = Modules.First(m => m.Type == ModuleType.CustomerSpecificSettings);
            }
            else if (param.Current.Type.IsExchangeNode())
            {
                EnableModules(ModuleType.Tasks, ModuleType.ClientsOverview, ModuleType.ExchangeSettings, ModuleType.Reports, ModuleType.Statistic);
            }
            else if (param.Current.Type.IsOnPostfixPath())
            {
               
                EnableModules(ModuleType.PostfixGateway,ModuleType.ClientsOverview,ModuleType.Reports);
            }
            else if (param.Current.Type.IsOnSquidPath())
            {
                EnableModules(ModuleType.SquidGateway, ModuleType.ClientsOverview, ModuleType.Reports);
            }
            else if (param.Current.Type.IsServer())
            {
                //Server Module is allowed by swritch
                if (IsSuperUserMode)
                {
                    _serverModules.ForEach(m => { m.IsVisible = true; });
                }
                else
                {
                    EnableModules(ModuleType.ReportManager);
                }
            }
           

            // The Count guard matters because All on an empty collection returns true, which would
            // hide these modules when no servers are configured.
            if (_serviceSettings.Server.Count > 0)
            {
                // Tasks, Reports and Statistic are hidden only when every known server is a home
                // server without a valid licence. A single licensed or non-home server keeps them
                // as enabled above.
                if (_serviceSettings.Server.Values.All(s => !s.IsValidLicense && s.IsHomeServer))
                {
                    Modules.First(m => m.Type == ModuleType.Tasks).IsVisible = false;
                    Modules.First(m => m.Type == ModuleType.Reports).IsVisible = false;
                    Modules.First(m => m.Type == ModuleType.Statistic).IsVisible = false;
                }
            }

            // The persisted module wins when it is visible, or when it is one of the three
            // directly selected modules and the node matches it. Example: LastModule "Android" on
            // an Android node keeps Android selected although it was never made visible. On a
            // Windows node Android is hidden, so the first visible module, Dashboard, is used
            // instead.
            if (_savedModule.IsVisible || (_savedModule.Type == ModuleType.Android && param.Current.Type.IsOnAndroidPath())
                || (_savedModule.Type == ModuleType.Migration && param.Current.Type.IsOnMigration())
                || (_savedModule.Type == ModuleType.CustomerSpecificSettings && param.Current.Type.IsOnMailProtection365Root() && param.HasMailProtectionNode))
            {
                SelectedModule = _savedModule;
            }
            else
            {
                // Modules lists client modules before server modules in construction order, so
                // Find returns the earliest visible one.
                var visibleActiveModule = Modules.Find(m => m.IsVisible);
                if (visibleActiveModule != null)
                {
                    SetModule(visibleActiveModule);
                }
                else
                {
                    // With nothing visible, the selection is cleared without the save check or a
                    // property-change notification, and listeners receive a null module and a
                    // reset category menu.
                    _selectedModule = null;
                    _messenger.Publish(new ModuleChangedEvent(null));
                    _messenger.Publish(new CustomMenuChangeEvent(CustomMenuType.CategoryMenu, null));
                }
            }

            // Telemetry is sent only when this selection matches the module context's current
            // module and a sub-module is known.
            if (_selectedModule != null
                && SelectedModule.Type == _moduleService.CurrentModule
                && _moduleService.CurrentSubModule != null)
            {
                // The static Equals calls Equals on the boxed enums, which compares type and
                // value. A repeated pair is skipped, while a change in either part triggers a
                // send.
                if (LastModuleType != _moduleService.CurrentModule || !Equals(LastSubModuleType, _moduleService.CurrentSubModule))
                {
                    // The server name comes from the module context's selected tree, not from
                    // param, and the pair is recorded right after the request is started.
                    SendTelemetry(_moduleService.SelectedClientTree.Current.ServerName, _moduleService.CurrentModule, _moduleService.CurrentSubModule);
                    LastModuleType = _moduleService.CurrentModule;
                    LastSubModuleType = _moduleService.CurrentSubModule;
                }
            }
        }

        /// <summary>
        /// Wraps the mapped GUID and the server name into a SetTelemetryParam and starts the call
        /// through the admin service's Begin/End method pair; nothing here uses a result.
        /// </summary>
        private void SendTelemetry(String server, ModuleType currentModule, Enum currentSubModule)
        {
            var telemetry = new SetTelemetryParam { Guid = MapGuid(currentModule, currentSubModule), ServerName = server };
            _adminService.InvokeAsync(s => s.BeginSetTelemetry, s => s.EndSetTelemetry, telemetry, null);
        }

        /// <summary>
        /// Picks the telemetry GUID for a module and, for modules with sub-pages, for its
        /// sub-module. Module types without a case, and sub-modules missing from their table, leave
        /// currentGuid at the default Guid, because TryGetValue writes the default on a miss. Each
        /// cast needs currentSubModule to be a non-null value of that module's enum type; otherwise
        /// the unboxing throws.
        /// </summary>
        private static Guid MapGuid(ModuleType currentModule, Enum currentSubModule)
        {
            var currentGuid = new Guid();
            switch (currentModule)
            {
                case ModuleType.Dashboard:
                    currentGuid = TelemetryGuids.Admin.Dashboard;
                    break;
                case ModuleType.ClientsOverview:
                    // Example: ClientsOverview with ClientsModule.Software looks up the clients
                    // table and yields TelemetryGuids.Admin.Clients.Software.
                    CreateClientsModuleMap().TryGetValue((ClientsModule)currentSubModule, out currentGuid);
                    break;
                case ModuleType.ClientSettings:
                    CreateClientSettingsModuleMap().TryGetValue((SettingsModule)currentSubModule, out currentGuid);
                    break;
                case ModuleType.Android:
                    currentGuid = TelemetryGuids.Admin.AndroidSettings.Common;
                    break;
                case ModuleType.Migration:
                    currentGuid = TelemetryGuids.Admin.ExchangeSettings.Common;
                    break;
                case ModuleType.CustomerSpecificSettings:
                    currentGuid = TelemetryGuids.Admin.ExchangeSettings.Common;
                    break;
                case ModuleType.ExchangeSettings:
                    CreateExchangeSettingsModuleMap().TryGetValue((ExchangeSettingsModule)currentSubModule, out currentGuid);
                    break;
                case ModuleType.Firewall:
                    CreateFirewallModuleMap().TryGetValue((FirewallModule)currentSubModule, out currentGuid);
                    break;
                case ModuleType.Tasks:
                    currentGuid = TelemetryGuids.Admin.Tasks;
                    break;
                case ModuleType.PolicyManager:
                    CreatePolicyManagerMap().TryGetValue((PolicyManagerModule)currentSubModule, out currentGuid);
                    break;
                case ModuleType.PostfixGateway:
                    CreatePostfixModuleMap().TryGetValue((PostfixModule)currentSubModule, out currentGuid);
                    break;

                case ModuleType.SquidGateway:
                    currentGuid = TelemetryGuids.Admin.Squid;
                    break;
                case ModuleType.Statistic:
                    CreateStatisticModuleMap().TryGetValue((StatisticModule)currentSubModule, out currentGuid);
                    break;
                case ModuleType.Reports:
                    CreateReportModuleMap().TryGetValue((ReportsModule)currentSubModule, out currentGuid);
                    break;
                case ModuleType.ReportManager:
                    currentGuid = TelemetryGuids.Admin.ReportManager;
                    break;
                case ModuleType.ServerUpdate:
                    CreateUpdatesModuleMap().TryGetValue((UpdatesModule)currentSubModule, out currentGuid);
                    break;
                case ModuleType.ServerOverview:
                    CreateServerModuleMap().TryGetValue((ServerModule)currentSubModule, out currentGuid);
                    break;
                case ModuleType.ServerSettings:
                    CreateServerSettingsModuleMap().TryGetValue((ServerSettingsModule)currentSubModule, out currentGuid);
                    break;
                case ModuleType.LandingPageServerLicenseManagement:
                    currentGuid = TelemetryGuids.Admin.LicenseManagement;
                    break;
            }
            return currentGuid;
        }

        /// <summary>
        /// Each Create...Map method builds a fresh dictionary on every call, linking sub-module
        /// enum values to telemetry GUIDs. A value not listed there maps to the default Guid in
        /// MapGuid.
        /// </summary>
        private static Dictionary<ExchangeSettingsModule, Guid> CreateExchangeSettingsModuleMap()
        {
            return new Dictionary<ExchangeSettingsModule, Guid>
            {
                {ExchangeSettingsModule.Common, TelemetryGuids.Admin.ExchangeSettings.Common},
                {ExchangeSettingsModule.Antispam, TelemetryGuids.Admin.ExchangeSettings.AntiSpam}
            };
        }
        private static Dictionary<FirewallModule, Guid> CreateFirewallModuleMap()
        {
            return new Dictionary<FirewallModule, Guid>
            {
                {FirewallModule.State, TelemetryGuids.Admin.Firewall.Overview},
                {FirewallModule.Rulesets, TelemetryGuids.Admin.Firewall.Rulesets}
            };
        }
        private static Dictionary<PolicyManagerModule, Guid> CreatePolicyManagerMap()
        {
            return new Dictionary<PolicyManagerModule, Guid>
            {
                {PolicyManagerModule.AppControl, TelemetryGuids.Admin.PolicyManager.AppControl},
                {PolicyManagerModule.WebContentControl, TelemetryGuids.Admin.PolicyManager.WebContentControl},
                {PolicyManagerModule.DeviceControl, TelemetryGuids.Admin.PolicyManager.DeviceControl},
                {PolicyManagerModule.InternetUsageTime, TelemetryGuids.Admin.PolicyManager.InternetUsageTime}
            };
        }
        private static Dictionary<PostfixModule, Guid> CreatePostfixModuleMap()
        {
            return new Dictionary<PostfixModule, Guid>
            {
                {PostfixModule.AntiSpam, TelemetryGuids.Admin.Postfix.AntiSpam},
                {PostfixModule.Common, TelemetryGuids.Admin.Postfix.Common}
            };
        }
        private static Dictionary<StatisticModule, Guid> CreateStatisticModuleMap()
        {
            return new Dictionary<StatisticModule, Guid>
            {
                {StatisticModule.ClientHitlist, TelemetryGuids.Admin.Statistics.ClientHitlist},
                {StatisticModule.Clients, TelemetryGuids.Admin.Statistics.Clients},
                {StatisticModule.SenderHitlist, TelemetryGuids.Admin.Statistics.SenderHitlist},
                {StatisticModule.VirusHitlist, TelemetryGuids.Admin.Statistics.VirusHitlist}
            };
        }
        /// <summary>
        /// Only the event log and the service log pages of Reports have entries; any other
        /// ReportsModule value reports the default Guid.
        /// </summary>
        private static Dictionary<ReportsModule, Guid> CreateReportModuleMap()
        {
            return new Dictionary<ReportsModule, Guid>
            {
                {ReportsModule.Evnetlog, TelemetryGuids.Admin.Logs.SecurityEvents},
                {ReportsModule.Servicelog, TelemetryGuids.Admin.Logs.Infrastucturelogs}
            };
        }
        /// <summary>
        /// Six update pages are mapped; DebitorData is reported under the login-data GUID.
        /// </summary>
        private static Dictionary<UpdatesModule, Guid> CreateUpdatesModuleMap()
        {
            return new Dictionary<UpdatesModule, Guid>
            {
                {UpdatesModule.Application, TelemetryGuids.Admin.Update.ApplicationFilesUpdate},
                {UpdatesModule.DebitorData, TelemetryGuids.Admin.Update.LoginData},
                {UpdatesModule.Signature, TelemetryGuids.Admin.Update.SignatureFilesUpdates},
                {UpdatesModule.Program, TelemetryGuids.Admin.Update.StepwiseProgramUpdates},
                {UpdatesModule.UpdateServerSettings, TelemetryGuids.Admin.Update.UpdateServerSettings},
                {UpdatesModule.Rollback, TelemetryGuids.Admin.Update.Rollback}
            };
        }
        private static Dictionary<ServerModule, Guid> CreateServerModuleMap()
        {
            return new Dictionary<ServerModule, Guid>
            {
                {ServerModule.Overview, TelemetryGuids.Admin.Server.Overview},
                {ServerModule.Logs, TelemetryGuids.Admin.Server.Logs},
                {ServerModule.TenantManagement, TelemetryGuids.Admin.Server.TenantManagement},
                {ServerModule.UserManagement, TelemetryGuids.Admin.Server.UserManagement}
            };
        }
        private static Dictionary<ServerSettingsModule, Guid> CreateServerSettingsModuleMap()
        {
            return new Dictionary<ServerSettingsModule, Guid>
            {
                {ServerSettingsModule.CleanUp, TelemetryGuids.Admin.ServerSettings.CleanUp},
                {ServerSettingsModule.Sync, TelemetryGuids.Admin.ServerSettings.Sync},
                {ServerSettingsModule.Backup, TelemetryGuids.Admin.ServerSettings.Backup},
                {ServerSettingsModule.Alert, TelemetryGuids.Admin.ServerSettings.Alert}
            };
        }
        /// <summary>
        /// SettingsModule.Pcs is reported under the Monitor GUID of the client settings group.
        /// </summary>
        private static Dictionary<SettingsModule, Guid> CreateClientSettingsModuleMap()
        {
            return new Dictionary<SettingsModule, Guid>
            {
                {SettingsModule.Antispam, TelemetryGuids.Admin.ClientSettings.AntiSpam},
                {SettingsModule.Email, TelemetryGuids.Admin.ClientSettings.Email},
                {SettingsModule.Pcs, TelemetryGuids.Admin.ClientSettings.Monitor},
                {SettingsModule.Common, TelemetryGuids.Admin.ClientSettings.Common},
                {SettingsModule.Web, TelemetryGuids.Admin.ClientSettings.Web}
            };
        }
        /// <summary>
        /// Used for the ClientsOverview module; each of the four client pages has its own GUID.
        /// </summary>
        private static Dictionary<ClientsModule, Guid> CreateClientsModuleMap()
        {
            return new Dictionary<ClientsModule, Guid>
            {
                {ClientsModule.Overview, TelemetryGuids.Admin.Clients.Overview},
                {ClientsModule.Software, TelemetryGuids.Admin.Clients.Software},
                {ClientsModule.Hardware, TelemetryGuids.Admin.Clients.Hardware},
                {ClientsModule.Messages, TelemetryGuids.Admin.Clients.Messages}
            };
        }
    }
}
