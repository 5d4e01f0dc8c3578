/*
 * Collects the choices for a client install package: client type, tenant, scan server and host
 * address, checked by validation rules before use. The constructor takes the window from the
 * server dialog manager and puts the dialog content into it, and Init registers this instance with
 * that manager. MmsSelectionChanged resets write mode and host addresses at once, then loads scan
 * servers and tenants through the admin service. Selecting the first tenant in turn selects that
 * tenant's first scan server. Windows-specific choices live in the nested
 * SelectInstallWindowsOptions model, and several read-only properties pass its values through.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Collections.ObjectModel;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Install;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services.UIVisualizerService;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Module.Default.Dialogs;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;
using Res = Dalnolio.AntiVirus.Business.Admin.Controls.Resources.Res;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Default.ViewModels
{
    /// <summary>
    /// NonShared creation gives each import its own instance, so selections never carry over from
    /// one dialog to the next.
    /// </summary>
    [Export(typeof(ICreateInstallPackageDialogViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class CreateInstallPackageDialogViewModel : ValidationViewModel, ICreateInstallPackageDialogViewModel, IMainServerManager
    {
        private readonly IMainServerDialogManagerViewModel _mainServerManager;
        private readonly InstallHelper _helper;
        private readonly IAdminServiceSettings _serviceSettings;
        private readonly IAdminSettings _settings;
        private readonly IUISyncContext _uiSync;
        private readonly IAdminServiceProvider _adminService;
        public SelectInstallWindowsOptionsViewModel SelectInstallWindowsOptions { get; set; }
        private ObservableCollection<string> _hostAddresses;
        public ObservableCollection<string> HostAddresses
        {
            get
            {
                return _hostAddresses;
            }
            private set
            {
                _hostAddresses = value;
                NotifyPropertyChanged(nameof(HostAddresses));
                // The value must not be null, since Any is called on it; MmsSelectionChanged
                // always passes a collection. An empty list leaves the previous
                // SelectedHostAddress in place.
                if (_hostAddresses.Any())
                {
                    SelectedHostAddress = HostAddresses.FirstOrDefault();
                }
            }
        }

        /// <summary>
        /// Starting empty keeps IsSingleMmsSelected false and the tenant list cleared until servers
        /// are selected.
        /// </summary>
        private IList<string> _mmsNames = new List<string>();
        private IEnumerable<ClientTreeItem> _tenants = new List<ClientTreeItem>();
        private string _selectedHostAddress = string.Empty;

        [ImportingConstructor]
        public CreateInstallPackageDialogViewModel(IAdminServiceProvider adminService, IUIVisualizerService uiVisualizer, IMainServerDialogManagerViewModel mainServerManager, IAdminSettings settings, IUISyncContext uiSync, IAdminServiceSettings serviceSettings, InstallHelper helper)
        {
            _adminService = adminService;
            _mainServerManager = mainServerManager;
            _settings = settings;
            _serviceSettings = serviceSettings;
            _helper = helper;
            _uiSync = uiSync;
            // The options model must exist before any tenant is set, because the SelectedTenant
            // setter writes the tenant id into it.
            SelectInstallWindowsOptions = new SelectInstallWindowsOptionsViewModel(settings, _adminService,
                uiVisualizer, _serviceSettings);
            // Without a manager, View stays null and no dialog content is placed.
            if (mainServerManager != null)
            {
                View = mainServerManager.View;
                View.DataContext = this;
                mainServerManager.SetContentView(new CreateInstallPackageDialog());
            }
            // Registers the checks that run when these property names are validated, as IsValid
            // does.
            AddRule(nameof(SelectedRemoteScanServer), new ValidateRule(IsScanServerValid));
            AddRule(nameof(SelectedHostAddress), new ValidateRule(IsHostAddressValid));
        }

        private readonly List<RemoteScanServer> _remoteScanServers = new List<RemoteScanServer>();

        public ClientTreeItem SelectedTenant
        {
            get { return GetValue<ClientTreeItem>(nameof(SelectedTenant)); }
            set
            {
                SetValue(nameof(SelectedTenant), value);
                // RemoteScanServers is filtered by tenant, so it is announced again and the new
                // tenant's first scan server, or null if it has none, becomes the selection.
                SelectInstallWindowsOptions.TenantId = value?.TenantId;
                NotifyPropertyChanged(nameof(RemoteScanServers));
                SelectedRemoteScanServer = RemoteScanServers.FirstOrDefault();
            }
        }

        public bool IsMasterAdmin
        {
            get { return _settings.IsMasterAdmin; }
        }

        public bool IsWindows
        {
            get { return SelectedClientType.IsWindows(); }
        }

        public bool IsLinux
        {
            get { return SelectedClientType.IsLinux(); }
        }

        public bool IsMac
        {
            get { return SelectedClientType.IsMac(); }
        }

        public bool IsWriteMode
        {
            get { return GetValue<bool>(nameof(IsWriteMode)); }
            set { SetValue(nameof(IsWriteMode), value); }
        }

        public bool IsWindowsClassic
        {
            get { return SelectedClientType.IsWindowsClassic(); }
        }

        public bool IsLightAgent
        {
            get { return SelectedClientType.IsLightAgent(); }
        }

        public bool IsUseMmsIpVisible
        {
            get { return IsLinux || IsMac; }
        }

        public IEnumerable<RemoteScanServer> RemoteScanServers
        {
            // The filter runs on each read against the selected tenant's id, so the list follows
            // SelectedTenant without being rebuilt.
            get { return _remoteScanServers.Where(s => s.TenantId == SelectedTenant?.TenantId); }
        }

        private ObservableCollection<ClientTreeItem> _availableTenants = new ObservableCollection<ClientTreeItem>();
        public ObservableCollection<ClientTreeItem> AvailableTenants
        {
            get { return _availableTenants; }
            private set
            {
                _availableTenants = value;
                NotifyPropertyChanged(nameof(AvailableTenants));
            }
        }

        public bool IsTenantSelectionVisible
        {
            // Shown when any offered tenant has an id, and always for a master admin.
            get { return AvailableTenants.Any(item => item.TenantId != null) || IsMasterAdmin; }
        }

        public bool IsSingleMmsSelected
        {
            get { return _mmsNames.Count == 1; }
        }

        private InstallClientType _selectedClientType;
        public InstallClientType SelectedClientType
        {
            get { return _selectedClientType; }
            set
            {
                _selectedClientType = value;
                // SelectedRemoteScanServer is listed because its getter depends on IsLightAgent,
                // and SelectedHostAddress so bindings read it again.
                NotifyPropertyChanged(nameof(SelectedClientType), nameof(IsWindows), nameof(IsMac),
                    nameof(IsLinux), nameof(IsWindowsClassic), nameof(IsLightAgent),
                    nameof(SelectedRemoteScanServer), nameof(SelectedHostAddress), nameof(IsUseMmsIpVisible));
            }
        }

        [Rule(typeof(Res), "ClientInstall.ErrorInvalidScanServer")]
        public RemoteScanServer SelectedRemoteScanServer
        {
            // Outside light agent mode the getter yields null while the stored choice is kept, so
            // switching back to light agent restores it.
            get { return IsLightAgent ? GetValue<RemoteScanServer>(nameof(SelectedRemoteScanServer)) : null; }
            set { SetValue(nameof(SelectedRemoteScanServer), value); }
        }

        [Rule(typeof(Res), "ClientInstall.ErrorInvalidHostAddress")]
        public string SelectedHostAddress
        {
            get { return _selectedHostAddress; }
            set
            {
                // Only a repeated blank value is ignored; setting the same non-blank address again
                // still raises the notification.
                if (_selectedHostAddress == value && string.IsNullOrWhiteSpace(value))
                    return;

                _selectedHostAddress = value;
                NotifyPropertyChanged(nameof(SelectedHostAddress));
            }
        }

        public string LanguageCode
        {
            get { return SelectInstallWindowsOptions?.SelectedLanguageCode; }
        }

        public string ServerName
        {
            get { return SelectInstallWindowsOptions?.SelectedServer; }
        }

        public int TrustPeriodDays
        {
            // Reads as 0 when no options model exists.
            get { return SelectInstallWindowsOptions?.ValidDays ?? 0; }
        }

        public string DefaultGroup
        {
            get { return SelectInstallWindowsOptions?.DefaultGroup; }
        }

        public string LocalizedDefaultGroup
        {
            get { return SelectInstallWindowsOptions?.LocalizedDefaultGroup; }
        }

        public void Init(IEnumerable<ClientTreeItem> tenants)
        {
            _tenants = tenants;
            // Hands this instance, as IMainServerManager, to the dialog manager given to the
            // constructor, which must therefore not be null here.
            _mainServerManager.SetIMainServerManagerInterface(this, false, null);
        }

        /// <summary>
        /// A change of the selected servers loads their scan servers, tenants and Windows options
        /// anew; the host addresses offered are those of the first selected server.
        /// </summary>
        public void MmsSelectionChanged(IList<string> mmsNames)
        {
            // A null list is treated as no servers selected.
            _mmsNames = mmsNames ?? new List<string>();
            // The Count check matters: All is true on an empty list, so without it an empty
            // selection would count as write mode.
            IsWriteMode = _mmsNames.Count > 0 && _mmsNames.All(_serviceSettings.HasWriteMode);
            // Only the first server's addresses are offered; a null address list becomes empty,
            // which leaves SelectedHostAddress unchanged.
            HostAddresses = new ObservableCollection<string>(
                (_mmsNames.Count > 0 ? GetMmsNewtworkAddresses(_mmsNames[0]) : null) ?? Enumerable.Empty<string>());
            NotifyPropertyChanged(nameof(IsSingleMmsSelected));
            // The load is started with an empty completion callback, so scan servers and tenants
            // change only after this method has returned.
            _adminService.InvokeAsync(LoadRemoteScanServers(), () => { });
        }

        private IEnumerable<Task> LoadRemoteScanServers()
        {
            // The callbacks read the _mmsNames field when they run, so a newer selection made
            // meanwhile is the one they use. The result replaces the stored scan servers before
            // the Windows options are set up from a copy of the names.
            yield return _adminService.InvokeAsync<IEnumerable<string>, List<RemoteScanServer>>(b => b.BeginGetRemoteScanServers, e => e.EndGetRemoteScanServers, _mmsNames, r =>
            {
                _remoteScanServers.ReplaceRange(r);
                SelectInstallWindowsOptions.InitFromServers(_mmsNames.ToList(), true, true);
            });
            // Because it follows the first yield, this step is only created once the consumer of
            // the iterator asks for the next task.
            yield return _uiSync.Execute(() =>
            {
                // Tenants are offered only when exactly one server is selected: that server's
                // tenants, ordered by display name. With zero or several servers the list is
                // emptied.
                if (_mmsNames.Count == 1)
                    AvailableTenants.ReplaceRange(_tenants.Where(item => _mmsNames.Contains(item.ServerName))
                        .OrderBy(n => n.DisplayNameOrAlias()).ToList());
                else
                    AvailableTenants.Clear();
                // Setting the first tenant, or null on an empty list, also sets the options'
                // tenant id and the first matching scan server.
                SelectedTenant = AvailableTenants.FirstOrDefault();
                NotifyPropertyChanged(nameof(IsTenantSelectionVisible));
            });
        }

        public bool IsValid()
        {
            // Short-circuits in order: the scan server is checked only for light agents, the host
            // address always, and the Windows options only for Windows clients.
            return (!IsLightAgent || Validate(nameof(SelectedRemoteScanServer)))
                && Validate(nameof(SelectedHostAddress))
                && (IsWindows
                ? SelectInstallWindowsOptions.IsValid()
                : true);
        }

        public Control View { get; }

        public bool IsScanServerValid()
        {
            // Passes the selection's NetgroupId, null when none is selected, along with the
            // current tenant's servers and the light agent flag.
            return _helper.IsScanServerValid(SelectedRemoteScanServer?.NetgroupId, RemoteScanServers, IsLightAgent);
        }

        public bool IsHostAddressValid()
        {
            // Reads the backing field directly, the same value the getter returns.
            return _helper.IsHostAddressValid(_selectedHostAddress);
        }

        private IEnumerable<string> GetMmsNewtworkAddresses(string serverName)
        {
            // Looks up the server's settings entry by name.
            return _serviceSettings.Server[serverName].MmsNetworkAddresses;
        }
    }
}
