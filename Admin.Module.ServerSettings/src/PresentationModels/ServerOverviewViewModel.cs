/*
 * Backs the server overview screen. It lists the servers that belong to the nodes picked in the
 * client tree, tracks which rows the user has selected, and offers commands that act on that
 * selection. After Attach subscribes to the messenger, each client-tree selection event is copied
 * and passed to LoadMmsServer, which fetches overview data through the admin service and replaces
 * Items with row models that carry local aliases. Selection events from the view update
 * SelectedItems and re-check each command's availability, which depends on server type,
 * authorization, auto-update state and whether the user has write access. Commands either open
 * dialogs or make asynchronous service calls, and then reload the rows, ask the tree to reload, or
 * patch the selected rows in place.
 */
using Dalnolio.AntiVirus.Business.Admin.Controls.Converters;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Controls.Resources;
using Dalnolio.AntiVirus.Business.Admin.Controls.TriggerActions;
using Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Client;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Netgroups;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.ServerSettings;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Events;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Extensions;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services.UIVisualizerService;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Module.ServerSettings.Resources;
using Dalnolio.AntiVirus.Business.Admin.Module.ServerSettings.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Module.ServerSettings.Views;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Input;
using Telerik.Windows.Controls;
using Res = Dalnolio.AntiVirus.Business.Admin.Module.ServerSettings.Resources.Res;

namespace Dalnolio.AntiVirus.Business.Admin.Module.ServerSettings.PresentationModels
{
  /// <summary>
  /// Viewmodel for server overview
  /// </summary>
  [Export(typeof(IServerOverviewViewModel))]
  [PartCreationPolicy(CreationPolicy.NonShared)]
  public class ServerOverviewViewModel : ViewModel, IServerOverviewViewModel, IAttachable
  {
    /// <summary>
    /// Rows bound to the view. In this class they are only ever replaced as a whole by ReplaceRange
    /// when overview data arrives.
    /// </summary>
    private readonly ObservableCollectionEx<ServerItemViewModel> _items = new ObservableCollectionEx<ServerItemViewModel>();
    /// <summary>
    /// The selection as reported by the view's selection events. Most CanExecute checks read it, so
    /// it stays correct only if every view selection change is routed through
    /// SelectedServerChangedCommand.
    /// </summary>
    private readonly ObservableCollectionEx<ServerItemViewModel> _selectedItems = new ObservableCollectionEx<ServerItemViewModel>();
    /// <summary>
    /// One collection instance is kept and refilled by the ContextMenu getter, so bindings always
    /// see the same object.
    /// </summary>
    private readonly ObservableCollectionEx<MenuItemModel> _contextMenu = new ObservableCollectionEx<MenuItemModel>();

    private readonly IUIVisualizerService _uiVisualizer;
    private readonly IAdminServiceProvider _adminService;
    private readonly IAdminServiceSettings _serviceSettings;
    private readonly IUISyncContext _uiSync;
    private readonly IMessenger _messenger;
    private readonly IAdminSettings _settings;

    /// <summary>
    /// Deep copy of the last client-tree selection. It stays null until the first event that
    /// carries a payload, and while it is null LoadMmsServer disables the UI and loads nothing.
    /// </summary>
    private ClientTreeSelectEventParam _currentTreeItem;

    [ImportingConstructor]
    public ServerOverviewViewModel(IUIVisualizerService uiVisualizer, IAdminServiceProvider adminService, IAdminServiceSettings serviceSettings,
      IUISyncContext uiSync, IAdminSettings settings, IMessenger messenger)
    {
      _uiVisualizer = uiVisualizer;
      _adminService = adminService;
      _serviceSettings = serviceSettings;
      _uiSync = uiSync;
      _messenger = messenger;
      _settings = settings;

      // Without settings, IsMasterAdmin keeps its default of false.
      if (settings != null)
      {
        IsMasterAdmin = settings.IsMasterAdmin;
      }

      // The setup wizard needs write access and exactly one selected row whose type is Server. Two
      // selected rows, or one subnet server, disables it.
      SetupWizardCommand = new DelegateCommand(SetupWizard, o => UIEnabled && _selectedItems.Count == 1 && _selectedItems.First().ServerType == Server.Infrastructure.Models.TabNetgroup.NetgroupType.Server);
      // Deleting needs write access, at least one selected row, and no selected row of type
      // Server. For example, selecting one Server row and one SubnetServer row disables the
      // command.
      DeleteServerCommand = new DelegateCommand(DeleteServer, o => UIEnabled
                                                                  && _selectedItems.Any() && SelectedItems.All(item => item.ServerType != Server.Infrastructure.Models.TabNetgroup.NetgroupType.Server));
      RefreshCommand = new DelegateCommand(Refresh);
      ServerDetailsCommand = new DelegateCommand(OnServerDetails, o => SelectedItems.Count == 1);
      // Sync needs exactly one selected row, and that row must be an authorized subnet server.
      // UIEnabled is not part of this check.
      SyncServerCommand = new DelegateCommand(SyncServer, o => SelectedItems.Count == 1 && SelectedItems.All(item => item.ServerType == Server.Infrastructure.Models.TabNetgroup.NetgroupType.SubnetServer && item.Authorized));
      // Binding clients needs write access and exactly one selected row that is either a Server or
      // an authorized SubnetServer.
      BindClientCommand = new DelegateCommand(OnAssignClients, o => SelectedItems.Count == 1 && (SelectedItems.First().ServerType == Server.Infrastructure.Models.TabNetgroup.NetgroupType.Server || (SelectedItems.First().ServerType == Server.Infrastructure.Models.TabNetgroup.NetgroupType.SubnetServer && SelectedItems.First().Authorized)) && UIEnabled);
      // Authorizing accepts any number of selected rows, as long as all of them are subnet servers
      // that are not yet authorized.
      AuthorizeServerCommand = new DelegateCommand(OnAuthorize, o => SelectedItems.Any() && SelectedItems.All(item => item.ServerType == Server.Infrastructure.Models.TabNetgroup.NetgroupType.SubnetServer && !item.Authorized));
      SelectedServerChangedCommand = new DelegateCommand(OnSelectedServerChanged);
      // Like authorization, this accepts any number of rows, provided all of them are subnet
      // servers whose AllowAutoUpdate is false.
      AllowAutoUpdateCommand = new DelegateCommand(AllowAutoUpdate, o => SelectedItems.Any() && SelectedItems.All(item => item.ServerType == Server.Infrastructure.Models.TabNetgroup.NetgroupType.SubnetServer && item.AllowAutoUpdate == false));

      // Each instance builds its own view (the export is NonShared) and becomes its data context,
      // so the view's bindings resolve against this object.
      View = new ServerOverview();
      View.DataContext = this;
    }

    public Control View { get; private set; }

    /// <summary>
    /// Read from settings once at construction and not refreshed afterwards.
    /// </summary>
    public bool IsMasterAdmin { get; private set; }

    /// <summary>
    /// Set to true before the load, client-assignment and sync calls, and cleared in their
    /// completion callbacks. Delete, authorize and auto-update calls do not touch it.
    /// </summary>
    public bool IsBusy
    {
      get { return GetValue<bool>("IsBusy"); }
      set { SetValue("IsBusy", value); }
    }

    /// <summary>
    /// True only when every server name in the current tree selection has write mode. When nothing
    /// is selected it is false.
    /// </summary>
    public bool UIEnabled
    {
      get { return GetValue<bool>("UIEnabled"); }
      private set { SetValue("UIEnabled", value); }
    }

    public ObservableCollectionEx<ServerItemViewModel> Items => _items;

    public ObservableCollectionEx<ServerItemViewModel> SelectedItems => _selectedItems;

    /// <summary>
    /// Each read clears the shared collection and rebuilds it in a fixed order. The parameterless
    /// entries sit between the groups, and every other entry is bound to one of the commands, so
    /// its availability follows that command's CanExecute.
    /// </summary>
    public ObservableCollectionEx<MenuItemModel> ContextMenu
    {
      get
      {
        _contextMenu.Clear();
        _contextMenu.Add(new MenuItemModel("Id-Common.Refresh", ResHelper<Controls.Resources.Res>.Get("Common.Refresh"), RefreshCommand));
        _contextMenu.Add(new MenuItemModel());
        _contextMenu.Add(new MenuItemModel("Id-ClientSetupAgentDialog.lblDlgTitel", ResHelper<Controls.Resources.Res>.Get("ClientSetupAgentDialog.lblDlgTitel"), SetupWizardCommand));
        _contextMenu.Add(new MenuItemModel("Id-Common.Delete", ResHelper<Controls.Resources.Res>.Get("Common.Delete"), DeleteServerCommand));

        _contextMenu.Add(new MenuItemModel());
        _contextMenu.Add(new MenuItemModel("Id-Common.MenuSyncServer", ResHelper<Controls.Resources.Res>.Get("Common.MenuSyncServer"), SyncServerCommand));

        _contextMenu.Add(new MenuItemModel());
        _contextMenu.Add(new MenuItemModel("Id-ManageServerDialog.btnBindClient", ResHelper<Res>.Get("ManageServerDialog.btnBindClient"), BindClientCommand));

        _contextMenu.Add(new MenuItemModel());
        _contextMenu.Add(new MenuItemModel("Id-Common.btnAuthorize", ResHelper<Controls.Resources.Res>.Get("Common.btnAuthorize"), AuthorizeServerCommand));

        _contextMenu.Add(new MenuItemModel("Id-ManageServerDialog.btnAllowAutoUpdate", ResHelper<Res>.Get("ManageServerDialog.btnAllowAutoUpdate"), AllowAutoUpdateCommand));

        _contextMenu.Add(new MenuItemModel());
        _contextMenu.Add(new MenuItemModel("Id-Common.Properties", ResHelper<Controls.Resources.Res>.Get("Common.Properties"), ServerDetailsCommand));

        return _contextMenu;
      }
    }

    #region Commands

    public ICommand DeleteServerCommand { get; private set; }
    public ICommand RefreshCommand { get; private set; }
    public ICommand ServerDetailsCommand { get; private set; }
    public ICommand SyncServerCommand { get; private set; }
    public ICommand BindClientCommand { get; private set; }
    public ICommand AuthorizeServerCommand { get; private set; }
    public ICommand SelectedServerChangedCommand { get; private set; }
    public ICommand SetupWizardCommand { get; private set; }
    public ICommand AllowAutoUpdateCommand { get; private set; }

    #endregion

    #region commands

    private void SetupWizard(object obj)
    {
      // The wizard receives the first selected row's server name, or null when nothing is
      // selected. The command's CanExecute already requires exactly one row.
      _uiVisualizer.ShowDialogModel<IClientSetupAgentDialogViewModel>(this, new DialogOptions
      {
        Buttons = null,
        Title = ResHelper<Controls.Resources.Res>.Get("ClientSetupAgentDialog.lblDlgTitel"),
        Init = o => (o as IClientSetupAgentDialogViewModel)?.Init(SelectedItems.Count != 0 ? SelectedItems.First().ServerName : null),
        IsGlobalScrollViewerEnabled = false
      });
    }

    public void OnAssignClients(object obj)
    {
      // Relies on BindClientCommand allowing exactly one selected row. The captured row is used
      // later in the dialog callbacks, even if the selection changes meanwhile.
      var mmsItem = _selectedItems.First();
      _uiVisualizer.ShowDialogModel<IServerBindClientDialogViewModel>(this, new DialogOptions
      {
        AllowResize = true,
        Title = ResHelper<Res>.Get("ServerBindClientDialog.lblDlgTitel") + " - " + mmsItem.Name,

        Init = o => (o as IServerBindClientDialogViewModel)?.Init(mmsItem.ServerItem),
        Click = (o, b) =>
        {
          // Any result other than a commit ends here without a service call.
          if (!b.IsCommit())
          {
            return true;
          }

          var clients = o as ServerBindClientDialogViewModel;
          // Pairs the server's name with the netgroup IDs of the clients chosen in the dialog.
          var ids = new IDsParamElem(mmsItem.ServerName, clients.SelectedClients.Select(item => item.NetgroupID));

          // If the user committed without choosing any client, no assignment request is sent.
          if (!ids.IDs.Any())
          {
            return true;
          }

          IsBusy = true;
          // After the assignment completes, the rows are reloaded so the new bindings show.
          // LoadMmsServer sets IsBusy to true again for its own fetch.
          _adminService.InvokeAsync(c => c.BeginAssignSubnetMms,
                                    c => c.EndAssignSubnetMms,
                                    new UpdateNetgroupSubnetMmsParam { NetgroupIDs = ids, ServerNetgroupID = mmsItem.NetgroupID },
                                    () =>
                                    {
                                      IsBusy = false;
                                      LoadMmsServer();
                                    });
          return true;
        }
      });
    }

    private void OnSelectedServerChanged(object obj)
    {
      if (obj is MapSelectorEventArgs)
      {
        // A selector event replaces the whole selection. A selection-change event removes the
        // removed items and appends the added items.
        _selectedItems.ReplaceRange((obj as MapSelectorEventArgs).SelectedItems.Cast<ServerItemViewModel>());
      }
      else if (obj is MapEventArgs)
      {
        // Removals run before additions. An item listed in both RemovedItems and AddedItems
        // therefore ends up selected: it is removed and then appended again.
        foreach (var removed in ((obj as MapEventArgs)?.EventArgs as SelectionChangeEventArgs).RemovedItems.Cast<ServerItemViewModel>().ToList())
        {
          _selectedItems.Remove(removed);
        }
        _selectedItems.AddRange(((obj as MapEventArgs)?.EventArgs as SelectionChangeEventArgs).AddedItems.Cast<ServerItemViewModel>());
      }

      // Every command whose CanExecute reads the selection is re-queried. Refresh and
      // selection-changed have no condition and are left out.
      DeleteServerCommand.RaiseCanExecuteChanged();
      BindClientCommand.RaiseCanExecuteChanged();
      ServerDetailsCommand.RaiseCanExecuteChanged();
      SetupWizardCommand.RaiseCanExecuteChanged();
      SyncServerCommand.RaiseCanExecuteChanged();
      AuthorizeServerCommand.RaiseCanExecuteChanged();
      AllowAutoUpdateCommand.RaiseCanExecuteChanged();
    }

    /// <summary>
    /// Yields the load steps lazily. The first fetches overview data for the selected server nodes
    /// and replaces Items with new row models, each aliased from settings by server name. The
    /// second re-checks BindClientCommand on the UI thread.
    /// </summary>
    private IEnumerable<Task> LoadMmsServerTask()
    {
      yield return _adminService.InvokeAsync<IDsParam, List<ServerItem>>(c => c.BeginGetServerOverviewData,
                                                                         c => c.EndGetServerOverviewData,
                                                                         _currentTreeItem.SelectedServerNodes.ToIDsParam(),
                                                                         r => Items.ReplaceRange(r.Select<ServerItem, ServerItemViewModel>(item => new ServerItemViewModel(item)
                                                                         {
                                                                           Alias = _settings.GetServerAlias(item.ServerName)
                                                                         })));
      // Goes through the UI sync context because the CanExecute notification reaches bound
      // controls.
      yield return _uiSync.Execute(() => BindClientCommand.RaiseCanExecuteChanged());
    }

    private void LoadMmsServer()
    {
      // A missing tree selection, or one with no server names, disables the write-dependent
      // commands and leaves the existing rows untouched.
      if (_currentTreeItem == null || _currentTreeItem.ServerNames.Count == 0)
      {
        UIEnabled = false;
        return;
      }

      // Example: if the tree selection spans servers A and B, and only A has write mode, UIEnabled
      // becomes false. Setup, delete and bind are then unavailable, while sync, authorize and
      // details still follow their own conditions.
      UIEnabled = _currentTreeItem.ServerNames.All(s => _serviceSettings.HasWriteMode(s));
      IsBusy = true;
      // IsBusy is cleared by the completion callback once the whole task sequence has run.
      _adminService.InvokeAsync(LoadMmsServerTask(), () => IsBusy = false);
    }

    private void DeleteServer(object obj)
    {
      if (SelectedItems.Any())
      {
        // The selection is read only when the user confirms, so rows selected at that moment are
        // deleted by their NetgroupIDParam.
        _uiVisualizer.ShowYesNo(ResHelper<Controls.Resources.Res>.Get("Common.ConfirmDelete"), CustomDialogIcons.Question,
          r =>
          {
            if (r == CustomDialogResults.Yes)
            {
              _adminService.InvokeAsync(c => c.BeginDeleteServer, c => c.EndDeleteServer,
                new IDsParam(SelectedItems.Select(item => item.NetgroupIDParam)),
                 () => _messenger.Publish(new ClientTreeReloadEvent(true)));
            }
          });
      }
    }

    private void OnAuthorize(object obj)
    {
      // Sends one request that authorizes every selected row, identified by NetgroupIDParam.
      _adminService.InvokeAsync(c => c.BeginUpdateAuthorization,
                                c => c.EndUpdateAuthorization,
                                new UpdateAuthorizationParam
                                {
                                  Authorize = true,
                                  NetgroupIDs = new IDsParam(_selectedItems.Select(item => item.NetgroupIDParam))
                                },
                                () =>
                                {
                                  // The local rows are updated in place rather than reloaded. The
                                  // three commands whose conditions read Authorized are then
                                  // re-checked on the UI thread.
                                  foreach (var item in _selectedItems)
                                  {
                                    item.Authorized = true;
                                  }
                                  _uiSync.Execute(() =>
                                  {
                                    AuthorizeServerCommand.RaiseCanExecuteChanged();
                                    SyncServerCommand.RaiseCanExecuteChanged();
                                    BindClientCommand.RaiseCanExecuteChanged();
                                  });
                                });
    }

    /// <summary>
    /// A null event keeps the previous tree selection but still reloads, so it acts as a refresh.
    /// </summary>
    public void OnClientTreeSelected(ClientTreeSelectedEvent e)
    {
      if (e != null)
      {
        // The copy keeps this view model unaffected by later changes to the event's parameter
        // object.
        _currentTreeItem = e.Param.DeepClone();
      }

      LoadMmsServer();
    }

    private void Refresh(object obj)
    {
      LoadMmsServer();
    }

    public void OnServerDetails(object obj)
    {
      // The dialog title comes from the localized name of the first selected row's server type,
      // and the dialog shows that row's ServerItem.
      var title = NodeTypeToLocalizedStringConverter.Convert(_selectedItems.First().ServerType);
      _uiVisualizer.ShowDialogModel<IServerDetailsDialogViewModel>(this, new DialogOptions
      {
        Title = title,
        Init = o => (o as IServerDetailsDialogViewModel)?.UpdateView(_selectedItems.First().ServerItem)
      });
    }

    private void SyncServer(object obj)
    {
      if (SelectedItems.Any())
      {
        IsBusy = true;
        // Each selected row is sent as its server name paired with its display name. When the call
        // completes, a confirmation message is shown.
        _adminService.InvokeAsync(c => c.BeginSyncSubnetServer,
                                  c => c.EndSyncSubnetServer,
                  new NamesParam(SelectedItems.Select(item => new NameParam(item.ServerName, item.Name))),
                  () =>
                  {
                    IsBusy = false;
                    _uiVisualizer.ShowInformation(ResHelper<Controls.Resources.Res>.Get("Common.msgSyncSubnetserver"));
                  });
      }
    }

    private void AllowAutoUpdate(object obj)
    {
      // Enables auto-update for all selected rows by NetgroupIDParam. On completion the rows are
      // marked locally, which makes the command unavailable for them.
      _adminService.InvokeAsync(c => c.BeginAllowSubnetAutoUpdate,
        c => c.EndAllowSubnetAutoUpdate,
        new IDsParam(SelectedItems.Select(item => item.NetgroupIDParam)),
        () =>
        {
          foreach (var item in _selectedItems)
          {
            item.AllowAutoUpdate = true;
          }
          _uiSync.Execute(() => AllowAutoUpdateCommand.RaiseCanExecuteChanged());
        });
    }

    /// <summary>
    /// Arrives through the messenger only while attached. Filters are applied to the view only if
    /// the view is a ServerOverview.
    /// </summary>
    public void OnNotificationBarRequestEvent(RequestModuleSelectEvent e)
    {
      // Only unauthorized-server requests are handled. Resetting the stored request type lets
      // each request apply its filters once.
      if (e != null && e.RequestType == NotificationBarRequestType.UnAuthServers)
      {
        (View as ServerOverview)?.ApplyFilters(_settings, e.RequestType);
        _settings.NotificationBarRequestType = null;
      }
    }
    #endregion

    #region Implementation of IAttachable

    /// <summary>
    /// Until this runs, no tree selection is received, so Items stays empty. It must be paired with
    /// Dettach to stop the handlers from running.
    /// </summary>
    public void Attach()
    {
      _messenger.Subscribe<RequestModuleSelectEvent>(OnNotificationBarRequestEvent);
      _messenger.Subscribe<ClientTreeSelectedEvent>(OnClientTreeSelected);
    }

    public void Dettach()
    {
      // Removes the same two handlers that Attach registered.
      _messenger.Unsubscribe<RequestModuleSelectEvent>(OnNotificationBarRequestEvent);
      _messenger.Unsubscribe<ClientTreeSelectedEvent>(OnClientTreeSelected);
    }

    #endregion
  }
}
