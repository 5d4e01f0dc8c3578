/*
 * Drives a dialog in which the user picks one hardware device, either from the local machine or
 * from a client reached through a server and tenant. UpdateView stores tenant names and groups
 * client entries by server and by server plus tenant. After that, selecting a server fills the
 * tenant list, selecting a tenant fills the machine list, and selecting a machine loads its
 * devices. A machine with an empty ServerName is read through DeviceHelper at once; any other is
 * queried through the admin service as a cancellable sequence of tasks. Both paths keep the
 * unfiltered devices in _allDeviceItems, show only those matching FilterType in DeviceItems, and
 * select the device automatically when exactly one remains.
 */
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Controls.TriggerActions;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services.UIVisualizerService;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Module.PolicyManager.Dialogs;
using Dalnolio.AntiVirus.Business.Admin.Module.PolicyManager.Resources;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabDevice;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Input;
using ControlsRes = Dalnolio.AntiVirus.Business.Admin.Controls.Resources.Res;
using BrowseClientResultError = Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Node.BrowseClientResultError;
using DeviceType = Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabDevice.Type;
using WhitelistType = Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabClientdevicewhitelist.Type;

namespace Dalnolio.AntiVirus.Business.Admin.Module.PolicyManager.ViewModels
{
    /// <summary>
    /// MEF exports this under IHardwareSelectorViewModel, and NonShared gives every import its own
    /// instance, so selections and loaded devices belong to one dialog.
    /// </summary>
    [Export(typeof(IHardwareSelectorViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class HardwareSelectorViewModel : ViewModel, IHardwareSelectorViewModel, IDialogViewModel
    {
        /// <summary>
        /// Identifies the remote device query in progress, with Guid.Empty meaning none; OnCancel
        /// hands it to the admin service to stop that query.
        /// </summary>
        private Guid _activeGuid = Guid.Empty;
        private readonly IAdminServiceProvider _adminService;
        /// <summary>
        /// Every device of the last load before filtering, so a change of FilterType can refilter
        /// DeviceItems without a new query.
        /// </summary>
        private List<DeviceInfoItemViewModel> _allDeviceItems = new List<DeviceInfoItemViewModel>();
        /// <summary>
        /// Set once to BusType.Unknown in the constructor and sent with both the local and the
        /// remote device query.
        /// </summary>
        private readonly BusType _busType;
        private DeviceType _deviceType;
        private NameParam _selectedMachine;
        private string _selectedServer;
        private long? _selectdTenantId;
        private IAdminSettings _settings;
        private readonly IAdminServiceSettings _serviceSettings;
        private string[] _server;
        /// <summary>
        /// Client entries per server name, searched by LoadTenants for the tenants of the selected
        /// server.
        /// </summary>
        private IGrouping<string, ClientTreeItem>[] _serverGrp;
        /// <summary>
        /// Client entries per server and tenant id; Tuple compares by value, so equal pairs share
        /// one group, which LoadMachinesNames looks up for the current selection.
        /// </summary>
        private IGrouping<Tuple<string, long?>, ClientTreeItem>[] _tenantGrp;
        private readonly IUISyncContext _uiSync;
        private readonly IUIVisualizerService _uiVisualizer;
        /// <summary>
        /// Unknown is the filter until UpdateView sets another.
        /// </summary>
        private WhitelistType _filterType = WhitelistType.Unknown;
        /// <summary>
        /// Tenant id to name, filled by UpdateView, where the first name seen for a duplicate id is
        /// kept.
        /// </summary>
        private readonly Dictionary<long, string> _tenants = new Dictionary<long, string>();

        [ImportingConstructor]
        public HardwareSelectorViewModel(IAdminServiceProvider adminService, IAdminSettings settings, IAdminServiceSettings serviceSettings,
                                         IUISyncContext uiSync, IUIVisualizerService uiVisualizer)
        {
            _adminService = adminService;
            _settings = settings;
            _serviceSettings = serviceSettings;
            _uiSync = uiSync;
            _uiVisualizer = uiVisualizer;
            _busType = BusType.Unknown;
            CancelCommand = new DelegateCommand(OnCancel);
            SelectionChangedCommand = new DelegateCommand(OnSelectionChanged);
            // The view is created here and bound to this instance, so a dialog host only needs
            // View.
            View = new HardwareSelector();
            View.DataContext = this;
        }

        public ICommand CancelCommand { get; private set; }
        public ICommand SelectionChangedCommand { get; private set; }

        /// <summary>
        /// A device stays visible when its ValidFlags hold every bit of the filter: with a filter
        /// of 6, flags 7 pass because 7 &amp; 6 is 6, while flags 4 fail because 4 &amp; 6 is 4.
        /// </summary>
        public WhitelistType FilterType
        {
            get { return _filterType; }
            set
            {
                if (value != _filterType)
                {
                    _filterType = value;
                    NotifyPropertyChanged("FilterType");
                    // This keeps devices whose ValidFlags contain every bit of the filter,
                    // re-applied to the list already loaded.
                    DeviceItems.ReplaceRange(_allDeviceItems.Where(o => (o.DeviceInfoItem.ValidFlags & (int)_filterType) == (int)_filterType));
                }
            }
        }

        public string SelectedServer
        {
            get { return _selectedServer; }
            set
            {
                // Assigning the current value does nothing, so tenants are reloaded only when the
                // server really changes; null is stored without loading anything.
                if (value != _selectedServer)
                {
                    _selectedServer = value;
                    NotifyPropertyChanged("SelectedServer");

                    if (value != null)
                        LoadTenants();
                }
            }
        }

        /// <summary>
        /// Computed from Servers; UpdateView raises its change notification after refilling the
        /// list.
        /// </summary>
        public bool IsServerVisible => Servers.Count > 1;
        public ObservableCollectionEx<NameParam> Clients { get; } = new ObservableCollectionEx<NameParam>();
        /// <summary>
        /// LoadTenants raises the notification for this after rebuilding the tenant list; an Azure
        /// server never shows tenants.
        /// </summary>
        public bool IsTenantVisible => _tenants.Count > 1 && !_serviceSettings.IsAzureEnvironment(SelectedServer);
        public ObservableCollectionEx<DeviceInfoItemViewModel> DeviceItems { get; } = new ObservableCollectionEx<DeviceInfoItemViewModel>();
        public ObservableCollectionEx<string> Servers { get; } = new ObservableCollectionEx<string>();
        public ObservableCollectionEx<KeyValuePair<long?, string>> Tenants { get; } = new ObservableCollectionEx<KeyValuePair<long?, string>>();

        public long? SelectedTenantId
        {
            get { return _selectdTenantId; }
            set
            {
                // A changed tenant rebuilds the machine list, which selects the local search entry
                // and so loads devices again.
                if (SelectedTenantId != value)
                {
                    _selectdTenantId = value;
                    NotifyPropertyChanged("SelectedTenantId");
                    LoadMachinesNames();
                }
            }
        }

        /// <summary>
        /// Rebuilds Clients with the local search entry, whose ServerName is empty, in first place
        /// and selected, which runs the SelectedMachine setter and loads local devices. It reads
        /// _tenantGrp, so UpdateView has to run first.
        /// </summary>
        private void LoadMachinesNames()
        {
            Clients.Clear();
            if (SelectedServer != null && !_serviceSettings.IsAzureEnvironment(SelectedServer))
            {
                // Both parts of the key must match, so a null SelectedTenantId finds only clients
                // whose TenantId is also null.
                IGrouping<Tuple<string, long?>, ClientTreeItem> items = _tenantGrp.FirstOrDefault(item => item.Key.Item1 == SelectedServer && item.Key.Item2 == SelectedTenantId);
                if (items != null)

                    Clients.ReplaceRange(items.Select(item => item.NameParam)
                                              .OrderBy(x => x.Name));
                var localSearch = new NameParam(string.Empty, ResHelper<ControlsRes>.Get("Common.LocalSearch"));
                Clients.Insert(0, localSearch);
                SelectedMachine = localSearch;
            }
            else
            {
                var localSearch = new NameParam(string.Empty, ResHelper<ControlsRes>.Get("Common.LocalSearch"));
                Clients.Add(localSearch);
                SelectedMachine = localSearch;
            }
            // The count is 1 only when no client was added, so the single local entry is assigned
            // again and the setter runs a second time.
            if (Clients.Count == 1)
            {
                SelectedMachine = Clients.First();
            }
        }

        public NameParam SelectedMachine
        {
            get { return _selectedMachine; }
            set
            {
                _selectedMachine = value;
                NotifyPropertyChanged("SelectedMachine");
                // The value must not be null, as ServerName is read without a check; there is no
                // change check either, so every assignment reloads devices.
                if (string.IsNullOrEmpty(_selectedMachine.ServerName))
                {
                    FromLocalMachine();
                }
                else
                {
                    Init(_selectedMachine);
                }
            }
        }

        public DeviceInfoItem SelectedDeviceInfoItem
        {
            get { return GetValue<DeviceInfoItem>("SelectedDeviceInfoItem"); }
            set { SetValue("SelectedDeviceInfoItem", value); }
        }

        public bool IsBusy
        {
            get { return GetValue<bool>("IsBusy"); }
            set { SetValue("IsBusy", value); }
        }

        public Control View { get; private set; }

        /// <summary>
        /// QueryDevices must run first: it returns the device count, and GetDeviceInfo then reads
        /// each device by index, so a count of 3 reads indices 0, 1 and 2.
        /// </summary>
        public void FromLocalMachine()
        {
            uint deviceCount = DeviceHelper.QueryDevices(_busType, _deviceType);
            _allDeviceItems.Clear();
            for (uint i = 0; i < deviceCount; i++)
            {
                DeviceInfoItem deviceInfo = DeviceHelper.GetDeviceInfo(i);
                // TAVAWIN-171 [BZ 47299] DeviceType=PortableDevice/BusType=Unknown da auch Windows Phone etc. teilweise enthalten ist
                if (deviceInfo.BusType == BusType.Unknown && deviceInfo.DeviceType == Server.Infrastructure.Models.TabDevice.Type.WPD)
                {
                    continue;
                }

                _allDeviceItems.Add(new DeviceInfoItemViewModel(deviceInfo));
            }

            // Applies the same bit filter as FilterType to the freshly read devices.
            DeviceItems.ReplaceRange(_allDeviceItems.Where(o => (o.ValidFlags & (int)_filterType) == (int)_filterType));
            // Only a single match is selected automatically; with none or several the previous
            // selection stays.
            if (DeviceItems.Count == 1)
            {
                SelectedDeviceInfoItem = DeviceItems.First().DeviceInfoItem;
            }
        }

        private void OnSelectionChanged(object obj)
        {
            if (obj is MapSelectorEventArgs arg)
            {
                // SingleOrDefault gives null for an empty selection, which clears
                // SelectedDeviceInfoItem, and throws if more than one item arrives.
                var newSelection = arg.SelectedItems.Cast<DeviceInfoItemViewModel>().SingleOrDefault();
                SelectedDeviceInfoItem = newSelection?.DeviceInfoItem;
            }
        }

        /// <summary>
        /// Resets all lookup data for a new dialog use, then starts the cascade of server, tenant
        /// and machine selection that ends in a device load.
        /// </summary>
        public void UpdateView(DeviceType deviceType, WhitelistType filterType, IEnumerable<string> validServerNames,
                               IEnumerable<ClientTreeItem> clientTreeItems, IEnumerable<Admin.Database.Infrastructure.Tenant.TenantItem> tenantItems)
        {
            _tenants.Clear();
            foreach (var item in tenantItems)
            {
                if (!_tenants.ContainsKey(item.Id))
                    _tenants.Add(item.Id, item.Name);
            }

            // Materialized once so the three queries below read the client entries from one list.
            var items = clientTreeItems.ToList();

            _server = items.Select(item => item.ServerName).Distinct().ToArray();
            _serverGrp = items.GroupBy(item => item.ServerName).ToArray();
            _tenantGrp = items.GroupBy(item => Tuple.Create(item.ServerName, item.TenantId)).ToArray();

            // Device type and filter are set before a server is chosen, because that choice leads
            // to a device load that must use the new values.
            _deviceType = deviceType;
            FilterType = filterType;

            Servers.ReplaceRange(validServerNames);
            if (Servers.Any())
            {
                SelectedServer = Servers.First();
            }
            else
            {
                // Without servers the machine list is built from the current SelectedServer, which
                // leaves only the local search entry when that is null.
                LoadMachinesNames();
            }

            NotifyPropertyChanged("IsServerVisible");
        }

        private void Init(NameParam machineName)
        {
            IsBusy = true;
            // _activeGuid is passed by reference and is what OnCancel later hands to Cancel; the
            // completion callback clears the busy state and resets it to Guid.Empty.
            _adminService.InvokeAsync(ConnectTask(machineName), ref _activeGuid, () =>
                                                                                {
                                                                                    IsBusy = false;
                                                                                    _activeGuid = Guid.Empty;
                                                                                });
        }

        private void OnCancel(object obj)
        {
            // Busy state and the query id are reset here as well as in the completion callback of
            // Init.
            _adminService.Cancel(_activeGuid);
            IsBusy = false;
            _activeGuid = Guid.Empty;
        }

        /// <summary>
        /// Rebuilds Tenants for the selected server and makes sure the machine list follows, either
        /// through the SelectedTenantId setter or by a direct call.
        /// </summary>
        private void LoadTenants()
        {
            if (!_serviceSettings.IsAzureEnvironment(SelectedServer))
            {
                IGrouping<string, ClientTreeItem> items = _serverGrp.FirstOrDefault(item => item.Key == SelectedServer);
                if (items != null)
                {
                    // Each tenant id of the server's clients appears once; a null id is looked up
                    // as 0, so every such id must be in _tenants or the indexer throws
                    // KeyNotFoundException.
                    var tenants = items.DistinctBy(item => item.TenantId)
                                   .Select(item => new KeyValuePair<long?, string>(item.TenantId, _tenants[item.TenantId.GetValueOrDefault()]));

                    Tenants.ReplaceRange(tenants);
                }
                else
                {
                    Tenants.Clear();
                }

                // The first tenant becomes the selection, or null when the list is empty.
                long? tenantId = Tenants.Any() ? Tenants.First().Key : null;
                if (SelectedTenantId != tenantId)
                {
                    SelectedTenantId = tenantId;
                }
                else
                {
                    // The setter would skip an unchanged id, for example null on both the old and
                    // the new server, so the machine list is rebuilt here instead.
                    LoadMachinesNames();
                }
            }
            else
            {
                // In Azure no tenant list is shown; the machine list offers only the local search.
                Tenants.Clear();
                LoadMachinesNames();
            }

            NotifyPropertyChanged("IsTenantVisible");
        }

        /// <summary>
        /// Yields the tasks of one remote load in order; the admin service runs the sequence and
        /// Init's callback follows its end.
        /// </summary>
        private IEnumerable<Task> ConnectTask(NameParam machineName)
        {
            DeviceInfoResult result = null;

            // result is assigned in the callback of this call and is read below only once the
            // iterator resumes after this task.
            yield return _adminService.InvokeAsync<DeviceInfoQuery, DeviceInfoResult>(service => service.BeginGetDeviceInfo, service => service.EndGetDeviceInfo,
                                                                                      new DeviceInfoQuery
                                                                                      {
                                                                                          MachineName = machineName.Name,
                                                                                          DeviceType = _deviceType,
                                                                                          ServerName = machineName.ServerName, BusType = _busType
                                                                                      },
                                                                                      r => result = r);

            if (result.Error == BrowseClientResultError.NotClearlyIdentifiable)
            {
                string message = ResHelper<Res>.Get("HardwareSelector.ClientNotClearlyIdentifiable");

                // Devices from an earlier load are removed so none is shown for a client that
                // could not be identified.
                yield return _uiSync.Execute(() => DeviceItems.Clear());
                if (!string.IsNullOrEmpty(message))
                {
                    yield return _uiVisualizer.ShowWarning(message); // Wait for the user to close the message because otherwise the 'until' term will lead to the wrong display of the error dialog.
                }
            }
            else
            {
                // This is empty when the result has no Items.
                _allDeviceItems = result.Items?.Select(item => new DeviceInfoItemViewModel(item)).ToList() ?? new List<DeviceInfoItemViewModel>();
                // Collection changes go through _uiSync so the bound lists are changed in the UI
                // context; a single match is selected as in the local path.
                yield return _uiSync.Execute(() =>
                                             {
                                                 DeviceItems.ReplaceRange(_allDeviceItems?.Where(o => (o.DeviceInfoItem.ValidFlags & (int)_filterType) == (int)_filterType));
                                                 if (DeviceItems.Count == 1)
                                                 {
                                                     SelectedDeviceInfoItem = DeviceItems.First().DeviceInfoItem;
                                                 }
                                             });
            }
        }
    }
}
