/*
 * Lets the user pick a target group in a server's client tree and moves the chosen clients into
 * it. Update loads every node of one server and, side by side, asks whether the clients may cross
 * tenants. It keeps the full node list for lookups and a filtered list of candidate targets, from
 * which Load builds tree children on demand. SaveTask is a sequence of tasks run in order by the
 * admin service: it checks for name clashes, may delete jobs or ask about preserving jobs and
 * exclusions, then starts the move. It also builds the slash-joined path of the target that Save
 * hands to its caller.
 */
using Dalnolio.AntiVirus.Business.Admin.Controls.Dialogs;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Controls.TriggerActions;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Client;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Netgroups;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Events;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services.UIVisualizerService;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabNetgroup;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows.Input;

namespace Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels
{
  /// <summary>
  /// MEF creates a new instance for each import because of the NonShared policy, so each dialog
  /// gets its own view and tree state.
  /// </summary>
  [Export(typeof (IMoveClientDialogViewModel))]
  [PartCreationPolicy(CreationPolicy.NonShared)]
  public class MoveClientDialogViewModel : ViewModel, IMoveClientDialogViewModel, IDialogViewModel
  {
    private readonly IAdminServiceProvider _adminService;
    private readonly IMessenger _messenger;
    private readonly IUIVisualizerService _uiVisualizer;
    private readonly IAdminSettings _settings;
    private readonly IAdminServiceSettings _serviceSettings;
    /// <summary>
    /// Slash-joined path of the chosen target, rebuilt on each SaveTask run and passed to Save's
    /// callback; it stays empty when nothing is selected.
    /// </summary>
    private string _path;

    /// <summary>
    /// Types of the clients being moved, set by Update and checked by IsSelectionAllowed.
    /// </summary>
    private IEnumerable<NetgroupType> _moveClientsNetGrouptype;
    private bool _canBeMovedToOtherTenant = true;
    /// <summary>
    /// Receives the id of the node-load call through the ref argument in Update; SaveTask cancels
    /// that call if it runs while IsBusy is still set.
    /// </summary>
    private Guid _taskId = Guid.Empty;
    private readonly ObservableCollectionEx<ClientTreeItemViewModel> _items = new ObservableCollectionEx<ClientTreeItemViewModel>();
    /// <summary>
    /// Subset of _allItems that may serve as move targets; Load builds tree children only from this
    /// list.
    /// </summary>
    private readonly List<ClientTreeItem> _cachedItems = new List<ClientTreeItem>();
    /// <summary>
    /// Every node returned by the server, used to find the moved items by ID and for the name clash
    /// check.
    /// </summary>
    private readonly List<ClientTreeItem> _allItems = new List<ClientTreeItem>();

    public System.Windows.Controls.Control View { get;  private set; }

    public ICommand LoadCommand { get; private set; }

    public ObservableCollection<ClientTreeItemViewModel> Items
    {
      get { return _items; }
    }

    public ClientTreeItemViewModel SelectedNetgroupItem
    {
      get { return GetValue<ClientTreeItemViewModel>("SelectedNetgroupItem"); }
      set { SetValue("SelectedNetgroupItem", value); }
    }

    public bool IsBusy
    {
      get { return GetValue<bool>("IsBusy"); }
      set { SetValue("IsBusy", value); }
    }

    [ImportingConstructor]
    public MoveClientDialogViewModel(IAdminServiceProvider adminService, IAdminSettings settings, IMessenger messenger, IUIVisualizerService uiVisualizer,
      IAdminServiceSettings serviceSettings)
    {
      _adminService = adminService;
      _messenger = messenger;
      _settings = settings;
      _uiVisualizer = uiVisualizer;
      _serviceSettings = serviceSettings;
      // Bound in the view to the tree's load-on-demand request; OnLoad unpacks the argument.
      LoadCommand = new DelegateCommand(OnLoad);
      // The view is created once here and bound to this instance.
      View = new MoveClientDialog();
      View.DataContext = this;
    }

    public void Save(IDsParamElem netgroupIds, NetgroupType netgroupType, Action<string> action = null)
    {
      // InvokeAsync runs the tasks SaveTask yields one after another, then the callback receives
      // the path SaveTask set, or an empty string when no target was selected.
      _adminService.InvokeAsync(SaveTask(netgroupIds, netgroupType), () =>
      {
        if (action != null)
          action(_path);
      });
    }

    public IEnumerable<System.Threading.Tasks.Task> SaveTask(IDsParamElem netgroupIDs, NetgroupType netgroupType)
    {
      // Reset first so that an early exit leaves an empty path for Save's callback.
      _path = string.Empty;
      if(SelectedNetgroupItem == null)
        yield break;

      if (IsBusy)
      {
        // While the tree is still loading, that load is cancelled and no move is sent, but the
        // path below is still built.
        _adminService.Cancel(_taskId);
      }
      else
      {
        // Takes the full tree records of the moved clients by matching their IDs against the
        // loaded nodes.
        ClientTreeItem[] items = _allItems.Where(clientTreeItem => netgroupIDs.IDs.Contains(clientTreeItem.ID)).ToArray();
        if (CheckExistsNameInTargetTenant(items, SelectedNetgroupItem.Item))
        {
          _uiVisualizer.ShowError(ResHelper<Resources.Res>.Get("MoveClientDialog.ErrorSourceNameExistInTarget"));
          yield break;
        }
        long? tenantId = SelectedNetgroupItem.Item.TenantId;
        // Moving into a tenant from items that have no tenant requires their backup and restore
        // jobs to be checked first.
        if (tenantId.HasValue)
        {
          if (items.Any(i => !i.TenantId.HasValue))
          {
            IDsParam ids = items.ToIDsParam();
            LoadJobsResult jobsResult = new LoadJobsResult();
            // Each yield return pauses the sequence until that call or dialog finishes, so
            // jobsResult is filled before it is read.
            yield return _adminService.InvokeAsync<LoadJobsParam, LoadJobsResult>(b => b.BeginLoadJobs,
              b => b.EndLoadJobs,
              new LoadJobsParam { NetgroupIDs = ids, NetgroupIdsForBackupJobs = ids, VerboseView = false},
              r =>
              {
                jobsResult = r;
              });

            if (jobsResult.BackupJobs.Count > 0 || jobsResult.RestoreJobs.Count > 0)
            {
              bool continueExecution = true;
              // Answering No ends the whole save with no move sent; Yes deletes the listed backup
              // and restore jobs, with an empty scan job list, before the move.
              yield return _uiVisualizer.ShowYesNo(ResHelper<Resources.Res>.Get("MoveClientDialog.WarningMoveWithUnsupportedJobs"), CustomDialogIcons.Warning,
                r => { continueExecution = r == CustomDialogResults.Yes; }, ResHelper<Resources.Res>.Get("MoveClientDialog.WarningMoveWithUnsupportedJobsTitle"));
              if (continueExecution)
              {
                var jobsToDelete = new JobIDsParam
                {
                  BackupJobIDs = new IDsParam(jobsResult.BackupJobs.Select(b => b.IDParam)),
                  RestoreJobIDs = new IDsParam(jobsResult.RestoreJobs.Select(b => b.IDParam)),
                  ScanJobIDs = new IDsParam()
                };
                yield return _adminService.InvokeAsync<JobIDsParam>(
                  b => b.BeginDeleteJobs,
                  e => e.EndDeleteJobs,
                  jobsToDelete,
                  null);
              }
              else
                yield break;
            }
          }
        }

        bool preserveJobs = false;
        // A null setting means no choice was ever saved, so the user is asked; Android and
        // Exchange nodes skip the question and keep false.
        if (_settings.PreserveClientJobs == null)
        {
          if (!netgroupType.IsAndroidNode() && !netgroupType.IsExchangeNode())
              yield return _uiVisualizer.ShowDialogModel<IYesNoSaveDialogViewModel>(this, new DialogOptions
              {
                  Buttons = new[] { DialogButton.Yes, DialogButton.No },
                  IsModal = true,
                  Title = ResHelper<Resources.Res>.Get("YesNoSaveDialog.TitleMoveClient"),
                  Init = o =>
                  {
                      (o as IYesNoSaveDialogViewModel)?.Init(ResHelper<Resources.Res>.Get("YesNoSaveDialog.QuestionSaveJobs"), "", "", "");
                  },
                  Click = (o, b) =>
                  {
                      preserveJobs = b == DialogButton.Yes;
                      // The answer is stored only when the dialog's save-selection flag is set, so
                      // later moves read it from settings without asking.
                      if (o is YesNoSaveDialogViewModel v && v.SaveSelection)
                      {
                          _settings.PreserveClientJobs = preserveJobs;
                      }
                      return true;
                  }
              });
        }
        else
          preserveJobs = _settings.PreserveClientJobs.Value;

        bool preserveExclusions = false;
        // Same rule as for jobs, applied to exclusions.
        if (_settings.PreserveClientExclusions == null)
        {
          if (!netgroupType.IsAndroidNode() && !netgroupType.IsExchangeNode())
              yield return _uiVisualizer.ShowDialogModel<IYesNoSaveDialogViewModel>(this, new DialogOptions
              {
                  Buttons = new[] { DialogButton.Yes, DialogButton.No },
                  IsModal = true,
                  Title = ResHelper<Resources.Res>.Get("YesNoSaveDialog.TitleMoveClient"),
                  Init = o =>
                  {
                      (o as IYesNoSaveDialogViewModel)?.Init(ResHelper<Resources.Res>.Get("YesNoSaveDialog.QuestionSaveExclusions"), "", "", "");
                  },
                  Click = (o, b) =>
                  {
                      preserveExclusions = b == DialogButton.Yes;
                      if (o is YesNoSaveDialogViewModel v && v.SaveSelection)
                      {
                          _settings.PreserveClientExclusions = preserveExclusions;
                      }
                      return true;
                  }
              });
        }
        else
          preserveExclusions = _settings.PreserveClientExclusions.Value;

        // The move starts without a yield, so the sequence goes straight on to build the path; on
        // completion IsBusy is cleared and a ClientTreeReloadEvent is published.
        _adminService.InvokeAsync<MoveClientParam>(b => b.BeginMoveClient, b => b.EndMoveClient, new MoveClientParam
        {
          PreserveClientJobs = preserveJobs,
          PreserveClientExclusions = preserveExclusions,
          TargetNetgroupID = SelectedNetgroupItem.Item.IDParam,
          NetgroupIDs = netgroupIDs
        }, () =>
               {
                 IsBusy = false;
                 _messenger.Publish(new ClientTreeReloadEvent(true));
               });
      }

      // Walks up through Parent links and then reverses; for Server > Group A > Sub with Sub
      // selected, [Sub, Group A, Server] becomes "Server/Group A/Sub".
      List<string> list = new List<string>() { SelectedNetgroupItem.Name };
      for (ClientTreeItemViewModel clientTreeItemViewModel = SelectedNetgroupItem; clientTreeItemViewModel.Parent != null;
        clientTreeItemViewModel = clientTreeItemViewModel.Parent as ClientTreeItemViewModel)
        list.Add((clientTreeItemViewModel.Parent as ClientTreeItemViewModel)?.Name);
      list.Reverse();
      _path = EnumerableExtensions.Join(list, "/", false);
    }

    /// <summary>
    /// True when an agent in the target's tenant has the same name as a moved item under EqualsI
    /// but a different ID, and both or neither have type Undefined; two null tenant ids also count
    /// as the same tenant.
    /// </summary>
    private bool CheckExistsNameInTargetTenant(IEnumerable<ClientTreeItem> sourceItems, ClientTreeItem modelTarget)
    {
      long? destTenantId = modelTarget.TenantId;
      //check name exists in target tenant
      return _allItems.Where(item => item.TenantId == destTenantId && item.Type.IsAgent()).Any(item => sourceItems.Any(sItem =>
          IsAllOrNoneClientsOfType(NetgroupType.Undefined, item, sItem) &&
          item.Name.EqualsI(sItem.Name) &&
          item.ID != sItem.ID));
    }

    /// <summary>
    /// True when every item has the given type or none does; for a pair, one Undefined and one
    /// other type gives false.
    /// </summary>
    private bool IsAllOrNoneClientsOfType(NetgroupType type, params ClientTreeItem[] items)
    {
      return items.All(item => item.Type == type) || items.All(item=>item.Type!=type);
    }

    public void Update(string serverName, IEnumerable<NetgroupType> selectedTypes, IEnumerable<int> netgroupIds)
    {
      _moveClientsNetGrouptype = selectedTypes;
      _items.Clear();
      // Stays set until the node load answers; SaveTask reads it to decide between cancelling and
      // moving.
      IsBusy = true;
      var idsParam = new IDsParam(netgroupIds.Select(n => new IDParam(serverName, n)));
      // This call and the node load run side by side. _canBeMovedToOtherTenant keeps true until
      // its answer arrives; a negative answer rebuilds any nodes already built.
      _adminService.InvokeAsync<IDsParam, bool>(b => b.BeginCanBeMovedToOtherTenant, b => b.EndCanBeMovedToOtherTenant,
        idsParam, r =>
        {
          _canBeMovedToOtherTenant = r;
          if (!r)
          {
            // The selection may lie in a tenant that is now hidden, so it is dropped, and each
            // root is reloaded so Load filters out items that have a tenant.
            SelectedNetgroupItem = null;
            foreach (ClientTreeItemViewModel root in _items)
            {
              root.IsLoadOnDemandEnabled = true;
              Load(root);
            }
          }
        });
      _adminService.InvokeAsync<GetNodesParam, List<ClientTreeItem>>(b => b.BeginGetNodes, b => b.EndGetNodes, new GetNodesParam
      {
          ServerNames = new List<string> { serverName }
      }, ref _taskId, r =>
      {
        IsBusy = false;
        // A null or empty answer leaves _allItems, _cachedItems and the tree as they were, with no
        // root added.
        if (r == null || r.Count == 0)
        {
          return;
        }
        _allItems.ReplaceRange(r);
        _cachedItems.ReplaceRange(r
            .Where(item =>
            {
                // Only group-like nodes can be targets. One is kept when every selected type is
                // compatible with it, or when the type is a light agent and the node is on the
                // Windows/Linux/Mac path or IsRssGroup holds. Self-activated groups are always
                // left out.
                if (item.Type.IsEditableGroup() || item.Type.IsTechRoot() || item.Type.IsRssGroup() || item.Type.IsTenantRoot())
                {
                    if (selectedTypes.All(type => item.Type.IsCompatibleType(type) ||
                                                  type.IsLightAgent() &&
                                                  (item.Type.IsOnWindowsLinuxMacPath() || item.Type.IsRssGroup())))
                    {
                        return !item.Type.IsSelfActivatedGroup();
                    }
                }
                return false;
            })
            .ToList());
        // A single root for this server is added and set expanded.
        ClientTreeItemViewModel viewModel = this.GetRoot(serverName, r);
        this._items.Add(viewModel);
        viewModel.IsExpanded = true;
      });
    }

    /// <summary>
    /// Builds a virtual root that is not one of the loaded items, so its children come from
    /// _cachedItems by matching ParentID to its ID.
    /// </summary>
    private ClientTreeItemViewModel GetRoot(string serverName, List<ClientTreeItem> items)
    {
      ClientTreeItemViewModel viewModel;
      // For this case items must hold a UhdsRootNetgroup item, because First throws without one.
      if (!_settings.IsMasterAdmin && !_settings.IsSuperUserMode)
      {
        // for singe tenant admin virtual root is tenant
        viewModel = new ClientTreeItemViewModel(null,
          new ClientTreeItem
          {
            ServerName = serverName,
            Name = items.First(item => item.Type == NetgroupType.UhdsRootNetgroup).DisplayName,
            Type = NetgroupType.UhdsRootNetgroup,
            ID = items.First(item => item.Type == NetgroupType.UhdsRootNetgroup).ID
          })
        {
          IsLoadOnDemandEnabled = true
        };
      }
      else
      {
        // fot masted admin virtual root is server
        viewModel = new ClientTreeItemViewModel(null,
          new ClientTreeItem
          {
            ServerName = serverName,
            Name = string.IsNullOrEmpty(_serviceSettings.Server[serverName].Alias)
              ? serverName
              : _serviceSettings.Server[serverName].Alias + " (" + serverName + ")",
            Type = NetgroupType.ServerClientTree,
            ID = items.FirstOrDefault(item => item.Type == NetgroupType.ServerClientTree)?.ID ?? 0
          })
        {
          IsLoadOnDemandEnabled = true
        };
      }
      return viewModel;
    }

    private void OnLoad(object obj)
    {
      // Ignores any argument that is not a MapEventArgs wrapping a ClientTreeItemViewModel.
      if (obj is MapEventArgs && ((obj as MapEventArgs)?.RadTreeViewItemItem is ClientTreeItemViewModel))
        Load((obj as MapEventArgs)?.RadTreeViewItemItem as ClientTreeItemViewModel);
    }

    private void Load(ClientTreeItemViewModel parent, Action<List<TreeViewItemViewModel>> action = null)
    {
      // A node that is already loaded keeps its children, and the callback gets them as they are.
      if (!parent.IsLoadOnDemandEnabled)
      {
        if (action != null)
          action(parent.Children.ToList());
        return;
      }
      
      IEnumerable<ClientTreeItem> clientTreeItems;
      // When cross-tenant moves are allowed, UhdsRootNetgroup items without a tenant sort first
      // (true comes before false in descending order), then the rest by name; otherwise items with
      // a tenant are hidden.
      if (_canBeMovedToOtherTenant)
        clientTreeItems = _cachedItems.Where(item => item.ParentID == parent.Item.ID)
          .OrderByDescending(item => item.Type == NetgroupType.UhdsRootNetgroup && !item.TenantId.HasValue)
          .ThenBy(item => item.Name);
      else
        clientTreeItems =
          _cachedItems.Where(item => item.ParentID == parent.Item.ID && !item.TenantId.HasValue)
            .OrderBy(item => item.Name);
      // Clearing first lets the reload from Update replace children built before the tenant answer
      // arrived.
      parent.Children.Clear();
      foreach (ClientTreeItem clientTreeItem in clientTreeItems)
      {
        ClientTreeItemViewModel viewModel = new ClientTreeItemViewModel(parent, clientTreeItem);
        // Agents are leaves here, so they are never offered for expansion.
        if (viewModel.Item.Type.IsAgent())
          viewModel.IsLoadOnDemandEnabled = false;
        parent.Children.Add(viewModel);
      }
      // Marks the node as loaded so later expansions reuse its children.
      parent.IsLoadOnDemandEnabled = false;
      if (action != null)
        action(parent.Children.ToList());
    }

    public bool IsSelectionAllowed()
    {
        // A target qualifies when it is compatible with every moved type and is not one of the two
        // virtual root types used by GetRoot.
        return SelectedNetgroupItem != null 
            && _moveClientsNetGrouptype.All(tmp => SelectedNetgroupItem.Type.IsCompatibleType(tmp) 
                                               && SelectedNetgroupItem.Type != NetgroupType.UhdsRootNetgroup 
                                               && SelectedNetgroupItem.Type != NetgroupType.ServerClientTree);
    }

    public bool HasSelection()
    {
        if (SelectedNetgroupItem == null)
            return false;
        return true;
    }
  }
}
