/*
 * Keeps the tenant list for the servers behind the selected client-tree node, and runs tenant
 * create, edit and delete through dialogs and asynchronous admin-service calls. Once Attach has
 * subscribed, a tree-selection message replaces _currentTreeItem and reloads Tenants. Grid
 * selection events fill SelectedTenants and re-check which commands can run. Add and edit check
 * the dialog and name uniqueness before sending the tenant, then update Tenants from the service
 * result. Delete first asks the service for the agent child count of the selected tenants and goes
 * on only when it is zero; each write callback publishes a client-tree reload.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Controls.TriggerActions;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Netgroups;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Tenant;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Events;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Extensions;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Models;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services.UIVisualizerService;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Module.ServerSettings.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Module.ServerSettings.Views;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabNetgroup;
using Dalnolio.AntiVirus.Business.Admin.Module.ServerSettings.Resources;

namespace Dalnolio.AntiVirus.Business.Admin.Module.ServerSettings.PresentationModels;

/// <summary>
/// Each import gets its own instance, and so its own View and its own messenger subscription.
/// </summary>
[PartCreationPolicy(CreationPolicy.NonShared)]
[Export(typeof(ITenantManagementViewModel))]
public class TenantManagementViewModel : ViewModel, ITenantManagementViewModel, IAttachable
{
    private readonly IAdminServiceProvider _adminService;

    private readonly IMessenger _messenger;

    private readonly IAdminSettings _adminSettings;

    private readonly IAdminServiceSettings _serviceSettings;

    private readonly IUIVisualizerService _uiVisualizer;

    /// <summary>
    /// Stays null until the first tree selection, so Load only clears the list, IsWriteMode is
    /// false and AddCommand is disabled.
    /// </summary>
    private ClientTreeSelectEventParam _currentTreeItem;

    public ObservableCollectionEx<TenantItemViewModel> Tenants { get; } = new ObservableCollectionEx<TenantItemViewModel>();

    public ObservableCollectionEx<TenantItemViewModel> SelectedTenants { get; } = new ObservableCollectionEx<TenantItemViewModel>();

    public bool IsWriteMode
    {
        get
        {
            // Write mode applies only to client and admin-group-server nodes.
            if (_currentTreeItem != null && (_currentTreeItem.Current.Type == NetgroupType.TypeClient || _currentTreeItem.Current.Type == NetgroupType.AdminGroupServer))
            {
                // Every server name must be in the settings and have write mode, and a home server
                // must also hold a valid license. With no server names, All yields true.
                return _currentTreeItem.ServerNames.All((string item) => _serviceSettings.Server.ContainsKey(item) && _serviceSettings.HasWriteMode(item) && (!_serviceSettings.Server[item].IsHomeServer || _serviceSettings.Server[item].IsValidLicense));
            }

            return false;
        }
    }

    public ICommand AddCommand { get; private set; }

    public ICommand DeleteCommand { get; private set; }

    public ICommand EditCommand { get; private set; }

    public ICommand SelectionChangedCommand { get; private set; }

    public bool IsBusy
    {
        get
        {
            // Backed by the base class property store; it reads false until first set.
            return GetValue("IsBusy", defaultValue: false);
        }
        private set
        {
            SetValue("IsBusy", value);
        }
    }

    public Control View { get; }

    [ImportingConstructor]
    public TenantManagementViewModel(IUIVisualizerService uiVisualizer, IAdminServiceSettings serviceSettings, IAdminServiceProvider adminService, IMessenger messenger, IAdminSettings adminSettings)
    {
        _uiVisualizer = uiVisualizer;
        _serviceSettings = serviceSettings;
        _adminService = adminService;
        _messenger = messenger;
        _adminSettings = adminSettings;
        // The view is built here and bound to this instance, so each view model owns exactly one
        // view.
        View = new TenantManagementView
        {
            DataContext = this,
        };
        InitCommands();
        // At construction no tree item is set yet, so this only clears Tenants and raises the
        // IsWriteMode change.
        Init();
    }

    public void Attach()
    {
        // Until Attach runs, selections are never received and the list stays empty; Dettach must
        // remove the same handler.
        _messenger.Subscribe<ClientTreeSelectedEvent>(OnClientTreeSelected);
    }

    public void Dettach()
    {
        _messenger.Unsubscribe<ClientTreeSelectedEvent>(OnClientTreeSelected);
    }

    public void OnClientTreeSelected(ClientTreeSelectedEvent e)
    {
        _currentTreeItem = e.Param.DeepClone();
        // IsWriteMode and the command predicates read the stored selection, so it is set before
        // Load runs.
        Load();
    }

    private void Init()
    {
        Load();
    }

    private void Load()
    {
        // A missing or empty selection clears the list without calling the service.
        // SelectedTenants is left as it is.
        if (_currentTreeItem == null || _currentTreeItem.ServerNames.Count == 0)
        {
            Tenants.Clear();
            NotifyPropertyChanged("IsWriteMode");
            return;
        }

        // IsWriteMode depends only on the selection, so it is raised before the asynchronous read
        // and not in its callback.
        NotifyPropertyChanged("IsWriteMode");
        IsBusy = true;
        // One call reads the tenants of all selected servers. The callback always clears IsBusy,
        // but a null result leaves the previous Tenants in place.
        _adminService.InvokeAsync((IAdminServiceAsync b) => b.BeginReadTenants, (IAdminServiceAsync b) => b.EndReadTenants, _currentTreeItem.ServerNames, delegate (List<TenantItem> a)
        {
            IsBusy = false;
            if (a != null)
            {
                // Each returned tenant is wrapped and given the alias that the admin settings map
                // to its server name.
                Tenants.ReplaceRange(a.Select((TenantItem item) => new TenantItemViewModel(item)
                {
                    Alias = _adminSettings.GetServerAlias(item.ServerName),
                }));
            }
        });
    }

    private void InitCommands()
    {
        SelectionChangedCommand = new DelegateCommand(OnSelectionChanged);
        // Adding needs exactly one server, because AddTenant calls Single() on the server names.
        AddCommand = new DelegateCommand(AddTenant, (object _) => _currentTreeItem?.ServerNames?.Count == 1);
        DeleteCommand = new DelegateCommand(DeleteTenants, (object _) => SelectedTenants.Any());
        // Editing needs exactly one selected tenant and write mode on every selected server.
        EditCommand = new DelegateCommand(EditTenant, (object _) => SelectedTenants.Count == 1 && IsWriteMode);
    }

    private void OnSelectionChanged(object obj)
    {
        // Only MapSelectorEventArgs replaces the selection; any other argument just re-checks the
        // commands.
        if (obj is MapSelectorEventArgs)
        {
            SelectedTenants.ReplaceRange((obj as MapSelectorEventArgs).SelectedItems.Cast<TenantItemViewModel>());
        }

        // Every predicate reads SelectedTenants or the tree selection, so all three are re-checked
        // after each selection event.
        DeleteCommand.RaiseCanExecuteChanged();
        EditCommand.RaiseCanExecuteChanged();
        AddCommand.RaiseCanExecuteChanged();
    }

    private void EditTenant(object a)
    {
        // The dialog works on the object returned by Clone(); the list entry is swapped only after
        // the service replies.
        TenantItem tenant = SelectedTenants.First()?.TenantItem.Clone();
        if (tenant != null)
        {
            _uiVisualizer.ShowDialogModel<IEditTenantViewModel>(this, new DialogOptions
            {
                Title = ResHelper<Res>.Get("TenantManagement.lblDlgTitleEdit"),
                Init = delegate (object o)
                { 
                    (o as IEditTenantViewModel)?.UpdateView(tenant, _currentTreeItem.ServerNames, isNew: false);
                },
                Click = delegate (object o, DialogButton b)
                {
                    // Validation failures return false. Every other path, including a non-commit
                    // button, returns true.
                    if (b.IsCommit())
                    {
                        IEditTenantViewModel editTenantViewModel = o as IEditTenantViewModel;
                        if (editTenantViewModel != null && !editTenantViewModel.IsValid())
                        {
                            return false;
                        }
                        // Entries whose Identifier or Id matches the edited tenant are skipped. A
                        // tenant with Id 5 named "A" can therefore be saved as "A" again, while
                        // "B" fails if another tenant is named "B".
                        if (Tenants.Where((TenantItemViewModel item) => item.Identifier != tenant.Identifier && item.TenantItem.Id != tenant.Id).Select((TenantItemViewModel item) => item.TenantName).Contains(tenant.Name))
                        {
                            _uiVisualizer.ShowError(ResHelper<Res>.Get("TenantManagement.msgTenantNameNotUnique"));
                            return false;
                        }
                        // This is null when the dialog model is not an IEditTenantViewModel.
                        tenant.LoginUsers = editTenantViewModel?.GetSelectedLoginUsers();
                        // The entry is captured before the asynchronous call, so a later selection
                        // change does not redirect the replacement.
                        TenantItemViewModel editedItem = SelectedTenants.First();
                        _adminService.InvokeAsync((IAdminServiceAsync b2) => b2.BeginUpdateTenant, (IAdminServiceAsync e2) => e2.EndUpdateTenant, tenant, delegate (TenantItem result)
                        {
                            if (result == null)
                            {
                                _uiVisualizer.ShowError(ResHelper<Res>.Get("TenantManagement.msgSaveError"));
                            }
                            // The reload is published whether or not the save succeeded.
                            _messenger.Publish(new ClientTreeReloadEvent(true), false);
                            // A reload can refill Tenants before this callback runs, so the old
                            // entry is replaced only if it is still present.
                            if (result != null && Tenants.Contains(editedItem))
                            {
                                Replace(editedItem, new TenantItemViewModel(result));
                            }
                        });
                    }
                    return true;
                },
            });
        }
    }

    private void Replace(TenantItemViewModel oldItem, TenantItemViewModel newItem)
    {
        // Remove and insert at one index so the edited tenant keeps its place. Callers first
        // confirm that oldItem is in the list.
        int index = Tenants.IndexOf(oldItem);
        Tenants.RemoveAt(index);
        Tenants.Insert(index, newItem);
    }

    private void DeleteTenants(object obj)
    {
        // From the keyboard only the Delete key acts. Other invocations, such as a button, go
        // straight on.
        if (obj is MapKeyboardEventArgs mapKeyboardEventArgs && mapKeyboardEventArgs.Key != Key.Delete)
        {
            return;
        }

        IEnumerable<long> enumerable = SelectedTenants.Select((TenantItemViewModel item) => item.TenantItem.Id);
        // Counts the children of the selected tenants on their servers, limited to the netgroup
        // types for which IsAgent() is true.
        _adminService.InvokeAsync((IAdminServiceAsync b) => b.BeginGetChildrenCountByTenantId, (IAdminServiceAsync b) => b.EndGetChildrenCountByTenantId, new GetChildrenCountByTenantIdParam
        {
            ServerNames = SelectedTenants.Select((TenantItemViewModel item) => item.ServerName).ToList(),
            TenantIds = enumerable.ToArray(),
            NetgroupTypes = (from item in Enum.GetValues(typeof(NetgroupType)).Cast<NetgroupType>()
                             where item.IsAgent()
                             select item).ToArray()
        }, delegate (int result)
        {
            // Any nonzero total blocks the whole deletion; no tenant is removed.
            if (result > 0)
            {
                _uiVisualizer.ShowError(ResHelper<Res>.Get("TenantManagement.msgTenantNotEmpty"));
            }
            else
            {
                RemoveTenants();
            }
        });
    }

    private void RemoveTenants()
    {
        // The selection is captured before the confirmation dialog, so the delete call and the
        // list removal use the same set even if the selection changes meanwhile.
        List<TenantItem> selectedTenants = SelectedTenants.Select((TenantItemViewModel tenant) => tenant.TenantItem).ToList();
        string[] notDeletedUsers = GetNotDeletedUsers();
        // When no shared users exist, only the base confirmation text is shown, followed by an
        // empty line.
        string confirmMessage = ((notDeletedUsers.Length != 0) ? string.Format(ResHelper<Res>.Get("TenantManagement.msgDelTenantExcludedUsers"), string.Join(", ", notDeletedUsers)) : string.Empty);
        _uiVisualizer.ShowYesNo(ResHelper<Res>.Get("TenantManagement.msgDelTenant") + "\n" + confirmMessage, CustomDialogIcons.Question, delegate (CustomDialogResults r)
        {
            if (r == CustomDialogResults.Yes)
            {
                IsBusy = true;
                // The callback ignores the service result. ToList materialises the matches before
                // RemoveRange changes Tenants.
                _adminService.InvokeAsync((IAdminServiceAsync b) => b.BeginDeleteTenants, (IAdminServiceAsync b) => b.EndDeleteTenants, selectedTenants, delegate
                {
                    Tenants.RemoveRange(Tenants.Where((TenantItemViewModel item) => selectedTenants.Contains(item.TenantItem)).ToList());
                    _messenger.Publish(new ClientTreeReloadEvent(true), false);
                    IsBusy = false;
                });
            }
        }, ResHelper<Res>.Get("TenantManagement.ConfirmDelete"));
    }

    /// <summary>
    /// Retrieves users of the tenants to delete that are also assigned to a tenant not selected for deletion
    /// </summary>
    private string[] GetNotDeletedUsers()
    {
        IEnumerable<TenantItem> delTenants = SelectedTenants.Select((TenantItemViewModel tenant) => tenant.TenantItem);
        IEnumerable<TenantItemViewModel> source = Tenants.Where((TenantItemViewModel tenant) => !SelectedTenants.Contains(tenant));
        IEnumerable<string> nonSelectedTenantUsers = source.SelectMany((TenantItemViewModel tenant) => tenant.TenantItem.LoginUsers ?? Enumerable.Empty<TenantLoginData>()).Select((TenantLoginData tenant) => tenant.UserName).Distinct();
        // Deleting T1 with users u1 and u2 while unselected T2 has u2 and u3 returns ["u2"]. No
        // Distinct is applied, so two deleted tenants that both list u2 give ["u2", "u2"].
        return delTenants.SelectMany((TenantItem tenant) => (tenant.LoginUsers ?? Enumerable.Empty<TenantLoginData>()).Where((TenantLoginData loginUser) => nonSelectedTenantUsers.Contains(loginUser.UserName))).Select((TenantLoginData tenant) => tenant.UserName)
            .ToArray();
    }

    private void AddTenant(object a)
    {
        // Safe only because AddCommand allows exactly one server name. More or fewer would throw
        // here.
        string serverName = _currentTreeItem.ServerNames.Single();
        // The dialog fills this empty tenant through UpdateView with isNew set.
        TenantItem tenant = new TenantItem();
        _uiVisualizer.ShowDialogModel<IEditTenantViewModel>(this, new DialogOptions
        {
            Title = ResHelper<Res>.Get("TenantManagement.lblDlgTitleCreate"),
            Init = delegate (object o)
            {
                (o as IEditTenantViewModel)?.UpdateView(tenant, _currentTreeItem.ServerNames, isNew: true);
            },
            Click = delegate (object o, DialogButton b)
            {
                if (b.IsCommit())
                {
                    IEditTenantViewModel editTenantViewModel = o as IEditTenantViewModel;
                    if (editTenantViewModel != null && !editTenantViewModel.IsValid())
                    {
                        return false;
                    }
                    // A new tenant is compared with every loaded tenant name using exact string
                    // equality.
                    if (Tenants.Select((TenantItemViewModel item) => item.TenantName).Contains(tenant.Name))
                    {
                        _uiVisualizer.ShowError(ResHelper<Res>.Get("TenantManagement.msgTenantNameNotUnique"));
                        return false;
                    }
                    tenant.LoginUsers = editTenantViewModel?.GetSelectedLoginUsers();
                    IsBusy = true;
                    _adminService.InvokeAsync((IAdminServiceAsync b2) => b2.BeginCreateTenant, (IAdminServiceAsync e2) => e2.EndCreateTenant, new CreateTenantParam
                    {
                        ServerName = serverName,
                        Tenant = tenant,
                    }, delegate (TenantItem result)
                    {
                        if (result == null)
                        {
                            _uiVisualizer.ShowError(ResHelper<Res>.Get("TenantManagement.msgCreateError"));
                        }
                        else
                        {
                            // The service's returned item is added, not the local tenant object.
                            Tenants.Add(new TenantItemViewModel(result));
                        }
                        // The tree reload is published on both success and failure before IsBusy
                        // clears.
                        _messenger.Publish(new ClientTreeReloadEvent(true), false);
                        IsBusy = false;
                    });
                }
                return true;
            },
        });
    }
}
