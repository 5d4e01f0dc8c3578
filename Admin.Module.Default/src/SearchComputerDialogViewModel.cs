/*
 * Backs a dialog that scans an IP range for computers through the admin service and acts on the
 * machines it finds. The range comes from start and end addresses or from a CIDR string, and
 * Update seeds it from the selected server's local IP. OnStartSearch gets a search Guid from the
 * service, and a 10-second DispatcherTimer then polls for results with that Guid until the search
 * reports Complete or Canceled. Found machines can be activated, unauthorized, moved or have a
 * client installed. Those commands are enabled only when write mode holds and the selected items
 * agree on state. IsBusy marks any pending service call, and OnStartSearch treats it as a cancel
 * toggle.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Net;
using System.Windows.Input;
using System.Windows.Threading;
using Dalnolio.AntiVirus.Business.Admin.Controls.Converters;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Netgroups;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Server;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Extensions;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services.UIVisualizerService;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Module.Default.Dialogs;
using Dalnolio.AntiVirus.Business.Admin.Module.Default.Resources;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabNetgroup;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Default.ViewModels;

[Export(typeof(ISearchComputerDialogViewModel))]
[PartCreationPolicy(CreationPolicy.NonShared)]
public partial class SearchComputerDialogViewModel : ViewDialogModelBase, ISearchComputerDialogViewModel, IDialogViewModel, IMainServerManager
{
    private readonly IAdminServiceProvider _adminService;

    private readonly IMainServerDialogManagerViewModel _mainServerManager;

    private readonly IAdminServiceSettings _serviceSettings;

    private readonly IAdminSettings _settings;

    private readonly IUIVisualizerService _uiVisualizer;

    /// <summary>
    /// Reused by the ContextMenu getter, which clears and refills it on every read.
    /// </summary>
    private readonly ObservableCollectionEx<MenuItemModel> _contextMenu = new ObservableCollectionEx<MenuItemModel>();

    private readonly ObservableCollectionEx<ComputerItem> _selectedComputerItems = new ObservableCollectionEx<ComputerItem>();

    /// <summary>
    /// Poll interval for search results; Tick runs on each tick while a search is active.
    /// </summary>
    private readonly DispatcherTimer _timer = new DispatcherTimer
    {
        Interval = TimeSpan.FromSeconds(10.0)
    };

    private string _endIPStr;

    /// <summary>
    /// Search id returned by the service; Tick sends it back so the service knows which search to
    /// report on.
    /// </summary>
    private Guid _guid = Guid.Empty;

    /// <summary>
    /// Selected server names. Only the first entry is used, for write mode, the exchange-only
    /// check, the local IP lookup and every service call.
    /// </summary>
    private IList<string> _mmsNames = new List<string>();

    /// <summary>
    /// Server the running search was started on, fixed at start so Tick keeps polling that server
    /// even if the selection changes.
    /// </summary>
    private string _serverName = string.Empty;

    private string _startIPStr;

    public ObservableCollectionEx<ComputerItem> ComputerItems { get; } = new ObservableCollectionEx<ComputerItem>();


    public ICommand StartSearchCommand { get; }

    public ICommand SelectionChangedCommand { get; }

    public ICommand ActivateCommand { get; }

    public ICommand UnAuthorizeCommand { get; }

    public ICommand InstallClientCommand { get; }

    public ICommand MoveClientCommand { get; }

    public ICommand CloseCommand { get; }

    /// <summary>
    /// Set after activation or unauthorization succeeds, so the caller can tell that the client
    /// tree changed while the dialog was open.
    /// </summary>
    public bool ClientTreeNeedsRefresh { get; private set; }

    public bool IsBusy
    {
        get
        {
            return GetValue<bool>();
        }
        set
        {
            SetValue(value);
        }
    }

    public bool SearchInProgress
    {
        get
        {
            return GetValue<bool>();
        }
        set
        {
            SetValue(value);
        }
    }

    [Rule(typeof(Res), "SearchComputerDialog.WrongIPFormat", "WrongFormat")]
    public string StartIPStr
    {
        get
        {
            return _startIPStr;
        }
        set
        {
            // Editing an end of the range by hand clears CidrRange, so the two inputs never
            // describe different ranges.
            if (!(_startIPStr == value))
            {
                _startIPStr = value;
                NotifyPropertyChanged("StartIPStr");
                // Goes through the CidrRange setter; TryCidrToRange gets an empty string, splits
                // it into zero parts and returns without touching the range.
                CidrRange = string.Empty;
            }
        }
    }

    [Rule(typeof(Res), "SearchComputerDialog.WrongIPFormat", "WrongFormat")]
    [Rule(typeof(Res), "SearchComputerDialog.IPFormatMismatch", "IPFormatMismatch")]
    public string EndIPStr
    {
        get
        {
            return _endIPStr;
        }
        set
        {
            if (!(_endIPStr == value))
            {
                _endIPStr = value;
                NotifyPropertyChanged("EndIPStr");
                CidrRange = string.Empty;
            }
        }
    }

    [Rule(typeof(Res), "SearchComputerDialog.WrongCIDRFormat", "WrongCIDRFormat")]
    public string CidrRange
    {
        get
        {
            return GetValue<string>();
        }
        set
        {
            // SetValue returns true only on a change, so the range is recomputed only when the
            // CIDR text really changes.
            if (SetValue(value))
            {
                // TryCidrToRange writes the backing fields, not StartIPStr and EndIPStr, so the
                // CIDR text it just derived from is not cleared again.
                TryCidrToRange();
            }
        }
    }

    /// <summary>
    /// Stored directly in the admin settings as SearchCompPing rather than in view-model state, so
    /// it lives as long as the settings object does.
    /// </summary>
    public bool ShowOnlyReachable
    {
        get
        {
            return _settings.SearchCompPing;
        }
        set
        {
            if (_settings.SearchCompPing != value)
            {
                _settings.SearchCompPing = value;
                NotifyPropertyChanged("ShowOnlyReachable");
            }
        }
    }

    public IEnumerable<MenuItemModel> ContextMenu
    {
        get
        {
            // Rebuilt on each read with the current resource strings; each entry is bound to one
            // of the dialog's commands.
            _contextMenu.Clear();
            _contextMenu.Add(new MenuItemModel("Id-SearchComputerDialog.btnActivate", ResHelper<Res>.Get("SearchComputerDialog.btnActivate"), ActivateCommand));
            _contextMenu.Add(new MenuItemModel("Id-SearchComputerDialog.btnDeactivate", ResHelper<Res>.Get("SearchComputerDialog.btnDeactivate"), UnAuthorizeCommand));
            // Entry built with no arguments, placed between the activation pair and the move and
            // install pair.
            _contextMenu.Add(new MenuItemModel());
            _contextMenu.Add(new MenuItemModel("Id-Common.mnuItemMoveClient", ResHelper<Dalnolio.AntiVirus.Business.Admin.Controls.Resources.Res>.Get("Common.mnuItemMoveClient"), MoveClientCommand));
            _contextMenu.Add(new MenuItemModel("Id-Common.mnuItemInstallClient", ResHelper<Dalnolio.AntiVirus.Business.Admin.Controls.Resources.Res>.Get("Common.mnuItemInstallClient"), InstallClientCommand));
            return _contextMenu;
        }
    }

    /// <summary>
    /// Same collection the can-execute predicates read, so the view must fill it for the commands
    /// to enable.
    /// </summary>
    public ObservableCollection<ComputerItem> SelectedComputerItems => _selectedComputerItems;

    public bool IsWriteMode
    {
        get
        {
            if (_mmsNames.Count > 0)
            {
                // Write access comes from the settings entry of the first selected server name. With no
                // server selected, write mode is false.
                return _serviceSettings.Server.ContainsKey(_mmsNames.FirstOrDefault()) && _serviceSettings.Server[_mmsNames.FirstOrDefault()].IsWriteMode;
            }
            return false;
        }
    }

    public bool IsMasterAdmin
    {
        get
        {
            return GetValue("IsMasterAdmin", defaultValue: false);
        }
        set
        {
            SetValue(value);
        }
    }

    [ImportingConstructor]
    public SearchComputerDialogViewModel(IAdminSettings settings, IAdminServiceProvider adminService, IUIVisualizerService uiVisualizer, IAdminServiceSettings serviceSettings, IMainServerDialogManagerViewModel mainServerManager)
    {
        _adminService = adminService;
        _settings = settings;
        _mainServerManager = mainServerManager;
        _serviceSettings = serviceSettings;
        _uiVisualizer = uiVisualizer;
        // Both ends must parse as an IPv4 or IPv6 address; empty or null text fails this rule.
        AddRule("StartIPStr", new ValidateRule("WrongFormat", () => IPAddress.TryParse(StartIPStr, out var _)));
        AddRule("EndIPStr", new ValidateRule("WrongFormat", () => IPAddress.TryParse(EndIPStr, out var _)));
        AddRule("EndIPStr", new ValidateRule("IPFormatMismatch", delegate
        {
            // Mismatch is reported only when both ends parse and their address families differ.
            // Unparsable input is left to the WrongFormat rule.
            if (string.IsNullOrEmpty(EndIPStr) && string.IsNullOrEmpty(StartIPStr))
            {
                return true;
            }
            if (!IPAddress.TryParse(EndIPStr, out var endAddress))
            {
                return true;
            }
            return !IPAddress.TryParse(StartIPStr, out var startAddress) || endAddress.AddressFamily == startAddress.AddressFamily;
        }));
        AddRule("CidrRange", new ValidateRule("WrongCIDRFormat", delegate
        {
            // An empty CIDR is valid because the explicit start and end fields can be used
            // instead.
            if (string.IsNullOrEmpty(CidrRange))
            {
                return true;
            }
            string[] parts = CidrRange.Split(new char[1] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            // Checks only the shape "address/number". A prefix outside the address width still
            // passes here, and TryCidrToRange then leaves the range unchanged.
            return parts.Length == 2 && IPAddress.TryParse(parts[0], out _) && int.TryParse(parts[1], out var _);
        }));
        // Search is disabled when the first selected server is exchange-only; with no server, the
        // first name passed is null.
        StartSearchCommand = new DelegateCommand(OnStartSearch, (object _) => !_serviceSettings.IsExchangeOnly(_mmsNames.FirstOrDefault()));
        SelectionChangedCommand = new DelegateCommand(OnSelectionChanged);
        // Activation requires every selected item to be not yet activated, so a mixed selection
        // disables it.
        ActivateCommand = new DelegateCommand(OnActivate, (object _) => IsWriteMode && _selectedComputerItems.Any() && _selectedComputerItems.All((ComputerItem item) => !item.Activated));
        // Unauthorize requires every selected item to be both activated and authorized.
        UnAuthorizeCommand = new DelegateCommand(OnUnAuthorize, (object _) => IsWriteMode && _selectedComputerItems.Any() && _selectedComputerItems.All((ComputerItem item) => item.Activated && item.IsAuthorized));
        MoveClientCommand = new DelegateCommand(OnMoveClient, CanExecuteMoveClients);
        // Install requires every selected item to be activated and to have no client installed.
        InstallClientCommand = new DelegateCommand(OnInstallClient, (object _) => IsWriteMode && _selectedComputerItems.Any() && _selectedComputerItems.All((ComputerItem item) => !item.IsClientInstalled && item.Activated));
        CloseCommand = new DelegateCommand(OnClose);
        _timer.Tick += Tick;
        IsMasterAdmin = _settings.IsMasterAdmin;
        // The dialog uses the main server manager's view as its own, makes itself that view's data
        // context and places the search content inside it.
        View = _mainServerManager.View;
        View.DataContext = this;
        _mainServerManager.SetContentView(new SearchComputerDialog());
    }

    public void MmsSelectionChanged(IList<string> mmsNames)
    {
        // Changing the server re-evaluates write mode and reseeds the range from the new server's
        // local IP, replacing any range typed so far.
        _mmsNames = mmsNames;
        NotifyPropertyChanged("IsWriteMode");
        Update();
    }

    public System.Windows.Controls.Control View { get; }

    public void Init()
    {
        // Registers this instance with the manager before the first Update.
        _mainServerManager.SetIMainServerManagerInterface(this);
        Update();
    }

    public bool IsValid()
    {
        // If either end is blank but a CIDR was typed, the range is derived first so that
        // validation sees the computed ends.
        if (string.IsNullOrWhiteSpace(EndIPStr) || string.IsNullOrWhiteSpace(StartIPStr))
        {
            if (!string.IsNullOrWhiteSpace(CidrRange))
            {
                TryCidrToRange();
            }
        }
        bool result = Validate("StartIPStr", "EndIPStr", "CidrRange");
        // Notifies all three fields so the view shows the new validation state, even where a value
        // did not change.
        NotifyPropertyChanged("StartIPStr", "EndIPStr", "CidrRange");
        return result;
    }

    private void Update()
    {
        // Cleared in the callback; while set, the start command acts as cancel.
        IsBusy = true;
        _adminService.InvokeAsync((Func<IAdminServiceAsync, Func<string, AsyncCallback, object, IAsyncResult>>)((IAdminServiceAsync b) => b.BeginGetLocalIP), (Func<IAdminServiceAsync, Func<IAsyncResult, string>>)((IAdminServiceAsync e) => e.EndGetLocalIP), _mmsNames.FirstOrDefault(), delegate(string r)
        {
            IsBusy = false;
            if (r?.Split('.').Length == 4)
            {
                // Assigned through the properties, so any CIDR text is cleared.
                StartIPStr = r.Substring(0, r.LastIndexOf(".", StringComparison.InvariantCulture)) + ".0";
                EndIPStr = r.Substring(0, r.LastIndexOf(".", StringComparison.InvariantCulture)) + ".255";
            }
            else
            {
                StartIPStr = "192.168.0.0";
                EndIPStr = "192.168.255.255";
            }
        });
    }

    private bool CanExecuteMoveClients(object a)
    {
        // Move needs a non-empty selection that is all RSS nodes or all non-nodes, fully
        // activated, with no RSS agent, in write mode. All items must also share the same first
        // tech-root compatible netgroup type and the same server name. The later First() calls
        // rely on these checks.
        if (_selectedComputerItems.Any() && (_selectedComputerItems.All((ComputerItem item) => item.Type.IsRssNode()) || _selectedComputerItems.All((ComputerItem item) => !item.Type.IsRssNode())) && _selectedComputerItems.All((ComputerItem item) => item.Activated) && _selectedComputerItems.All((ComputerItem item) => !item.Type.IsRssAgent()) && _selectedComputerItems.All((ComputerItem _) => IsWriteMode) && _selectedComputerItems.Select((ComputerItem item) => item.Type.GetCompatibleNetgroupTypes().FirstOrDefault((NetgroupType tmp) => tmp.IsTechRoot())).Distinct().Count() == 1 && _selectedComputerItems.Select((ComputerItem s) => s.ServerName).Distinct().Count() == 1)
        {
            return true;
        }
        return false;
    }

    private void TryCidrToRange()
    {
        try
        {
            string[] parts = CidrRange.Split(new char[1] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length != 2)
            {
                return;
            }
            if (!IPAddress.TryParse(parts[0], out var address))
            {
                return;
            }
            if (!int.TryParse(parts[1], out var prefixLength))
            {
                return;
            }
            // Bytes are reversed because BitArray stores the first byte's least significant bit at
            // index 0. After reversal, index 0 is the lowest bit of the last octet, and a 4-byte
            // IPv4 address gives 32 bits while IPv6 gives 128.
            BitArray bitArray = new BitArray(address.GetAddressBytes().Reverse().ToArray());
            for (int bit = bitArray.Length - prefixLength - 1; bit >= 0; bit--)
            {
                bitArray[bit] = false;
            }
            byte[] addressBytes = new byte[bitArray.Length / 8];
            bitArray.CopyTo(addressBytes, 0);
            _startIPStr = new IPAddress(addressBytes.Reverse().ToArray()).ToString();
            for (int bit = bitArray.Length - prefixLength - 1; bit >= 0; bit--)
            {
                bitArray[bit] = true;
            }
            bitArray.CopyTo(addressBytes, 0);
            _endIPStr = new IPAddress(addressBytes.Reverse().ToArray()).ToString();
            // Both fields are notified together because the backing fields were written directly.
            NotifyPropertyChanged("EndIPStr", "StartIPStr");
        }
        catch
        {
        }
    }

    private void OnMoveClient(object obj)
    {
        // Items without a NetgroupID are left out of the IDs handed to the move dialog.
        IEnumerable<int> netgroupIds = from i in _selectedComputerItems
            where i.NetgroupID.HasValue
            select i.NetgroupID.Value;
        _uiVisualizer.ShowDialogModel<IMoveClientDialogViewModel>(this, new DialogOptions
        {
            AllowResize = true,
            Title = ResHelper<Dalnolio.AntiVirus.Business.Admin.Controls.Resources.Res>.Get("MoveClientDialog.Title"),
            Init = delegate(object o)
            {
                (o as MoveClientDialogViewModel)?.Update(_selectedComputerItems.First().ServerName, _selectedComputerItems.Select((ComputerItem item) => item.Type), netgroupIds);
            },
            Click = delegate(object o, DialogButton b)
            {
                // Buttons other than commit return true at once and save nothing.
                if (!b.IsCommit())
                {
                    return true;
                }
                // A refused target shows an error and returns false instead of saving.
                if ((o as MoveClientDialogViewModel)?.IsSelectionAllowed() == false)
                {
                    _uiVisualizer.ShowError(ResHelper<Dalnolio.AntiVirus.Business.Admin.Controls.Resources.Res>.Get("MoveClientDialog.msgSelectionNotAllowed"));
                    return false;
                }
                NetgroupType type = _selectedComputerItems.First().Type;
                IsBusy = true;
                (o as MoveClientDialogViewModel)?.Save(new IDsParamElem(_selectedComputerItems.First().ServerName, _selectedComputerItems.Select((ComputerItem item) => item.NetgroupID.Value)), type, delegate(string newPath)
                {
                    // On completion every selected item gets the new path, so the grid reflects
                    // the move without a new search.
                    foreach (ComputerItem selectedComputerItem in _selectedComputerItems)
                    {
                        selectedComputerItem.FullPath = newPath;
                    }
                    IsBusy = false;
                });
                return true;
            }
        });
    }

    private void OnInstallClient(object obj)
    {
        IsBusy = true;
        InstallHelper installHelper = CompositionResolver.Instance.Resolve<InstallHelper>();
        // Each selected item must carry a NetgroupID. One without throws InvalidOperationException
        // while the IDs are built, and the first item's NetgroupID is passed separately.
        _adminService.InvokeAsync(installHelper.RemoteInstallClientTask(this, _selectedComputerItems.First().NetgroupID, new IDsParam(_selectedComputerItems.Select((ComputerItem item) => item.NetgroupID.HasValue ? new IDParam(item.ServerName, item.NetgroupID.Value) : throw new InvalidOperationException())), true), delegate
        {
            IsBusy = false;
        });
    }

    public void Cancel()
    {
        // Resets local state only; this method makes no call to the service. It does nothing
        // unless a call or a search is marked busy.
        if (IsBusy)
        {
            IsBusy = false;
            _timer.Stop();
            SearchInProgress = false;
        }
    }

    private void OnStartSearch(object obj)
    {
        // IsBusy is also set by Update and by the item actions, so pressing start at those times
        // cancels instead of starting a new search.
        if (!IsBusy)
        {
            if (IsValid())
            {
                // Sends a 500 ms timeout per address and the reachability setting, and always
                // targets the first selected server.
                _adminService.InvokeAsync((Func<IAdminServiceAsync, Func<SearchClientsParam, AsyncCallback, object, IAsyncResult>>)((IAdminServiceAsync b) => b.BeginStartClientSearch), (Func<IAdminServiceAsync, Func<IAsyncResult, SearchClientsResult>>)((IAdminServiceAsync e) => e.EndStartClientSearch), new SearchClientsParam
                {
                    StartIP = StartIPStr,
                    EndIP = EndIPStr,
                    TimeoutMS = 500,
                    ShowOnlyReachable = ShowOnlyReachable,
                    ServerName = _mmsNames[0]
                }, delegate(SearchClientsResult r)
                {
                    _guid = r.Guid;
                    // An empty Guid means the service did not start a search, so the results, the
                    // timer and the busy state are left untouched.
                    if (!(_guid == Guid.Empty) && !(_guid == default(Guid)))
                    {
                        _serverName = _mmsNames[0];
                        // Earlier results are cleared only after a search has actually started.
                        ComputerItems.Clear();
                        _timer.Start();
                        SearchInProgress = true;
                        IsBusy = true;
                    }
                });
            }
        }
        else
        {
            Cancel();
        }
    }

    private void Tick(object sender, EventArgs args)
    {
        _adminService.InvokeAsync((Func<IAdminServiceAsync, Func<GetClientSearchStateParam, AsyncCallback, object, IAsyncResult>>)((IAdminServiceAsync b) => b.BeginGetSearchClientData), (Func<IAdminServiceAsync, Func<IAsyncResult, GetClientSearchStateResult>>)((IAdminServiceAsync e) => e.EndGetSearchClientData), new GetClientSearchStateParam
        {
            Guid = _guid,
            ServerName = _serverName
        }, delegate(GetClientSearchStateResult result)
        {
            // Machines from each poll are appended to the list, not swapped in, and each item is
            // stamped with the server the search ran on.
            if (result.Machines != null)
            {
                ComputerItems.AddRange(result.Machines.Select((ClientSearchItem item) => new ComputerItem
                {
                    IsAuthorized = item.IsAuthorized,
                    NetgroupID = item.NetgroupID,
                    IsClientInstalled = item.IsClientInstalled,
                    Adress = item.IP,
                    Name = item.Name,
                    ServerName = _serverName,
                    Type = item.ClientType,
                    FullPath = GroupNameConverter.CreateLocalizedGroupNamePath(item.FullPath, item.GroupNetgroupTypes),
                    ProgramVersion = item.ProgramVersion
                }));
            }
            // Any other result state keeps the timer running, so polling continues every 10
            // seconds.
            if (result.Result == ClientSearchResult.Complete || result.Result == ClientSearchResult.Canceled)
            {
                SearchInProgress = false;
                IsBusy = false;
                _timer.Stop();
            }
        });
    }

    private void OnActivate(object obj)
    {
        // Needs a selected server, because the activation target is built from the first server
        // name.
        if (_mmsNames == null || _mmsNames.Count < 1)
        {
            return;
        }
        IsBusy = true;
        // Sends the ActivationName of each selected item not yet activated, paired with an IDParam
        // for the first server and ID 0.
        _adminService.InvokeAsync((Func<IAdminServiceAsync, Func<CollectionItemPair<string, IDParam>, AsyncCallback, object, IAsyncResult>>)((IAdminServiceAsync b) => b.BeginActivateClients), (Func<IAdminServiceAsync, Func<IAsyncResult, List<ItemPair<string, int>>>>)((IAdminServiceAsync e) => e.EndActivateClients), new CollectionItemPair<string, IDParam>(SelectedComputerItems.Where((ComputerItem item) => !item.Activated).Select((ComputerItem item) => item.ActivationName), new IDParam(_mmsNames[0], 0)), delegate(List<ItemPair<string, int>> r)
        {
            IsBusy = false;
            // A null or empty reply only clears IsBusy; no item changes and the tree is not
            // flagged.
            if (r != null && r.Count != 0)
            {
                using (IEnumerator<ComputerItem> enumerator = (from item in SelectedComputerItems
                    where !item.Activated
                    select item).GetEnumerator())
                {
                    while (enumerator.MoveNext())
                    {
                        ComputerItem cur = enumerator.Current;
                        // Replies are matched to items by activation name, ignoring case, and
                        // unmatched items keep their NetgroupID.
                        ItemPair<string, int> itemPair = r.Find((ItemPair<string, int> item) => string.Equals(item.Key, cur.ActivationName, StringComparison.OrdinalIgnoreCase));
                        if (itemPair != null)
                        {
                            cur.NetgroupID = itemPair.Value;
                        }
                    }
                }
                // Can-execute depends on item state that has just changed, so the command is asked
                // to re-query it.
                ActivateCommand.RaiseCanExecuteChanged();
                ClientTreeNeedsRefresh = true;
            }
        });
    }

    private void OnUnAuthorize(object obj)
    {
        // Same server precondition as OnActivate, since every ID is paired with the first server
        // name.
        if (_mmsNames == null || _mmsNames.Count < 1)
        {
            return;
        }
        IsBusy = true;
        // Only items that have a NetgroupID are sent, and Authorize is set to false.
        _adminService.InvokeAsync((Func<IAdminServiceAsync, Func<UpdateAuthorizationParam, AsyncCallback, object, IAsyncResult>>)((IAdminServiceAsync b) => b.BeginUpdateAuthorization), (Func<IAdminServiceAsync, Action<IAsyncResult>>)((IAdminServiceAsync e) => e.EndUpdateAuthorization), new UpdateAuthorizationParam
        {
            NetgroupIDs = new IDsParam(SelectedComputerItems.Where((ComputerItem item) => item.NetgroupID.HasValue).Select((ComputerItem item) => new IDParam(_mmsNames[0], item.NetgroupID.Value))),
            Authorize = false
        }, delegate
        {
            IsBusy = false;
            // The callback marks every selected item unauthorized, including ones left out of the
            // request for having no NetgroupID.
            foreach (ComputerItem selectedComputerItem in SelectedComputerItems)
            {
                selectedComputerItem.IsAuthorized = false;
            }
            ActivateCommand.RaiseCanExecuteChanged();
            ClientTreeNeedsRefresh = true;
        });
    }

    private void OnClose(object obj)
    {
        // Passes true when asking the host to close the dialog.
        RaiseCloseRequest(true);
    }
}
