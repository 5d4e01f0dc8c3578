/*
 * Builds the clients-tree context menu from the selected node and creates the commands that menu
 * and the tree expose. The ContextMenu getter builds a new list on every read. It checks the
 * selected item's netgroup type, super-user mode, master-admin status, CurrentTree and the
 * server's connection state to choose entries, and parameterless MenuItemModel entries act as
 * separators. InitCommands assigns the DelegateCommand properties the entries point to, each with
 * its own can-execute predicate, mostly gated by IsWriteMode. Whether an entry is shown and
 * whether it is enabled are therefore decided separately. Entries read the command properties when
 * the menu is built, so InitCommands must have run first.
 */
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Netgroups;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Module.Default.Views;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabNetgroup;
using System;
using System.Collections.Generic;
using Res = Dalnolio.AntiVirus.Business.Admin.Module.Default.Resources.Res;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Default.ViewModels
{
  public sealed partial class ClientsTreeViewModel : ViewModel, IClientsTreeViewModel
  {
    #region Properties

    /// <summary>
    /// Nothing is cached: each read rebuilds the list from the current _selectedItem, so the menu
    /// always matches the selection at the moment it is opened.
    /// </summary>
    public IEnumerable<MenuItemModel> ContextMenu
    {
      get
      {
        // Refresh is the first entry and is added whatever is selected, including when nothing is.
        var context = new List<MenuItemModel> { new MenuItemModel("Id-Common.Refresh", ResHelper<Controls.Resources.Res>.Get("Common.Refresh"), RefreshCommand) };

        if (_selectedItem?.Type.CanHaveChildren() == true)
          context.Add(new MenuItemModel("Id-ClientsTree.ExpandCollapse", ResHelper<Res>.Get("ClientsTree.ExpandCollapse"), ExpandCollapseCurrentCommand));

        // Group management applies only to container nodes in the Windows/Linux/Mac/Android
        // branch; subnet-server assignment further excludes Android nodes and needs super-user
        // mode.
        if ((_selectedItem?.Type.CanHaveChildren() == true) && _selectedItem.Type.IsWindowsLinuxMacAndroidNode())
        {
          context.Add(new MenuItemModel("Id-ClientsTree.mnuNewGroup", ResHelper<Res>.Get("ClientsTree.mnuNewGroup"), NewGroupCommand));
          context.Add(new MenuItemModel("Id-ClientsTree.mnuGroupEdit", ResHelper<Res>.Get("ClientsTree.mnuGroupEdit"), EditGroupCommand));
          context.Add(new MenuItemModel("Id-ClientsTree.mnuRenameGroup", ResHelper<Res>.Get("ClientsTree.mnuRenameGroup"), RenameGroupCommand));
          if (_selectedItem.Type.IsWindowsLinuxMacNode() && this.IsSuperUserMode)
          {
            context.Add(new MenuItemModel("Id-ClientsTree.mnuItemAssignSubnetServer", ResHelper<Res>.Get("ClientsTree.mnuItemAssignSubnetServer"), AssignSubnetServerToGroupCommand));
          }
        }

        // A separator precedes the activation entries. Unauthorize is added here for
        // Windows/Linux/Mac nodes; the tenant-path block below adds it for all other nodes, so it
        // never appears twice.
        if (_selectedItem?.Type.IsWindowsLinuxMacNode() == true)
        {
          context.Add(new MenuItemModel());
          context.Add(new MenuItemModel("Id-ClientsTree.mnuClientActivate", ResHelper<Res>.Get("ClientsTree.mnuClientActivate"), ActivateCommand));
          context.Add(new MenuItemModel("Id-ClientsTree.mnuUnauthorize", ResHelper<Controls.Resources.Res>.Get("Common.btnUnauthorize"), UnauthorizeCommand));

          if (_selectedItem.Type.CanHaveChildren() && this.IsSuperUserMode)
          {
            // Update AD is offered to every super-user container here, while assign and unbind
            // also need IsAssignable.
            if (IsAssignable())
            {
              context.Add(new MenuItemModel("Id-ClientsTree.mnuItemAssignAd", ResHelper<Res>.Get("ClientsTree.mnuItemAssignAd"), AssignAdToGroupCommand));
              context.Add(new MenuItemModel("Id-ClientsTree.mnuItemUnbindAD", ResHelper<Res>.Get("ClientsTree.mnuItemUnbindAD"), UnbindADCommand));
            }
            context.Add(new MenuItemModel("Id-ClientsTree.mnuItemUpdateAD", ResHelper<Res>.Get("ClientsTree.mnuItemUpdateAD"), UpdateADCommand));
          }
        }

        if (_selectedItem?.Type.IsOnTenantPath() == true)
        {
          if (_selectedItem?.Type.IsWindowsLinuxMacNode() != true)
          {
            context.Add(new MenuItemModel("Id-ClientsTree.mnuUnauthorize", ResHelper<Controls.Resources.Res>.Get("Common.btnUnauthorize"), UnauthorizeCommand));
          }
        }
        // Migration is hidden on tenant roots and on editable groups of the standard tenant whose
        // parent is the standard Windows root. With no selection both tests pass, so
        // HasCapabilities is asked with a null server name.
        if (_selectedItem?.Type.IsTenantRoot() != true
            && !(_selectedItem?.Type.IsEditableGroup() == true
                 && _selectedItem.Item.TenantId == _IdForStandardTenant
                 && IsParentStandardWindowsLimaRoot(_selectedItem)))
        {
          if (_serviceSettings.HasCapabilities(_selectedItem?.IDParam.ServerName, Server.Infrastructure.Models.Capabilities.XdrSupport)
              && _settings.IsSuperUserMode)
          {
            context.Add(new MenuItemModel("Id-ClientsTree.mnuVoyagerMigration", ResHelper<Controls.Resources.Res>.Get("Common.MigrationToXDR"), VoyagerMigrationCommand));
          }
        }
        // Connection management needs three things: master-admin rights, one of the three
        // master/root node types, and CurrentTree equal to 1. RemoveConnection reuses
        // DeleteCommand rather than a command of its own.
        if (_selectedItem != null && IsMasterAdmin)
        {
          if (_selectedItem.Type == NetgroupType.MasterAdmin || _selectedItem.Type == NetgroupType.RootMms || _selectedItem.Type == NetgroupType.MasterDevice)
          {

            if (CurrentTree == 1)
            {
              context.Add(new MenuItemModel());
              context.Add(new MenuItemModel("Id-ClientsTree.EnableConnection", ResHelper<Res>.Get("ClientsTree.EnableConnection"), EnableConnectionCommand));
              context.Add(new MenuItemModel("Id-ClientsTree.AddConnection", ResHelper<Res>.Get("ClientsTree.AddConnection"), AddConnectionCommand));
              context.Add(new MenuItemModel("Id-ClientsTree.RemoveConnection", ResHelper<Res>.Get("ClientsTree.RemoveConnection"), DeleteCommand));
              context.Add(new MenuItemModel("Id-ClientsTree.EditConnection", ResHelper<Res>.Get("ClientsTree.EditConnection"), EditConnectionCommand));
            }
          }
        }

        // Show Log uses the same node types and tree as the connection entries but does not
        // require master-admin rights.
        if ((_selectedItem != null) && (CurrentTree == 1))
        {
          if (_selectedItem.Type == NetgroupType.MasterAdmin || _selectedItem.Type == NetgroupType.RootMms || _selectedItem.Type == NetgroupType.MasterDevice)
          {
            context.Add(new MenuItemModel());
            context.Add(new MenuItemModel("Id-Common.ShowLog", ResHelper<Controls.Resources.Res>.Get("Common.ShowLog"), ShowLogCommand));
          }
        }

        if (_selectedItem != null)
        {
          if ((_selectedItem.Type == NetgroupType.Mms) || (_selectedItem.Type == NetgroupType.SubSubRealMMS))
          {
            context.Add(new MenuItemModel());
            context.Add(new MenuItemModel("Id-Common.MenuSyncServer", ResHelper<Controls.Resources.Res>.Get("Common.MenuSyncServer"), SyncServerCommand));
          }
        }

        // This is the parent's netgroup type. It falls back to Unknown when nothing is selected or
        // the node has no parent; a non-null parent of another class would make the cast throw.
        var serverTypeMaster = ((ClientTreeItemViewModel)this._selectedItem?.Parent)?.Item.Type ?? NetgroupType.Unknown;
        // Delete is offered only while the node's server is connected, and never under Squid or
        // Postfix parents. Whether it is enabled is decided separately by DeleteCommand's
        // predicate.
        if ((_selectedItem != null) && _serviceSettings.IsConnected(_selectedItem.Item.ServerName))
        {
          if (_selectedItem.Type.IsAgent() || _selectedItem.Type.IsEditableGroup() || _selectedItem.Type.IsRssGroup() || _selectedItem.Type.IsServer())
          {
            if (!(serverTypeMaster.IsSquidNode()) && !(serverTypeMaster.IsPostfixNode()))
            {
              context.Add(new MenuItemModel());
              context.Add(new MenuItemModel("Id-Common.Delete", ResHelper<Controls.Resources.Res>.Get("Common.Delete"), DeleteCommand));
            }
          }
        }

        if (_selectedItem?.Type.IsWindowsLinuxMacNode() == true)
        {
          context.Add(new MenuItemModel());
          context.Add(new MenuItemModel("Id-ClientsTree.ImportSettings", ResHelper<Res>.Get("ClientsTree.ImportSettings"), ImportCommand));
          context.Add(new MenuItemModel("Id-ClientsTree.ExportSettings", ResHelper<Res>.Get("ClientsTree.ExportSettings"), ExportCommand));
        }

        // Agents get a separator followed by Properties, so the properties entry sits apart from
        // the import/export entries above it.
        if (this._selectedItem?.Type.IsAgent() == true)
        {
          context.Add(new MenuItemModel());
        }

        if (_selectedItem?.Type.IsAgent() == true)
        {
          context.Add(new MenuItemModel("Id-Common.Properties", ResHelper<Controls.Resources.Res>.Get("Common.Properties"), ClientDetailsCommand));
        }

        return context;
      }
    }

    /// <summary>
    /// ExpandAllCommand calls into this view, so it acts on the whole tree rather than the
    /// selection.
    /// </summary>
    public ClientsTree View { get; }
    #endregion

    #region Call State Handler


    /// <summary>
    /// A null item yields a null server name. Predicates below dereference _selectedItem right
    /// after this call, so with no selection they rely on this returning false.
    /// </summary>
    private bool IsWriteMode(ClientTreeItemViewModel item)
    {
      var serverName = item?.Item?.ServerName;
      return _serviceSettings.HasWriteMode(serverName);
    }
    #endregion

    #region Commands
    /// <summary>
    /// Besides building the commands, this subscribes to SetActivateClient so that activation
    /// raised through the settings object runs the same OnActivate path as the menu.
    /// </summary>
    private void InitCommands()
    {
      this._settings.SetActivateClient += ActivateClientHandler;

      LoadCommand = new DelegateCommand(OnLoad);
      RefreshCommand = new DelegateCommand(OnRefresh);
      AddConnectionCommand = new DelegateCommand(OnAddConnection);
      ClientInstallStatusCommand = new DelegateCommand(OnClientInstallStatus);
      ExpandAllCommand = new DelegateCommand(_ => View.ExpandCollapseAll());
      SearchClientCommand = new DelegateCommand(OnSearchClient);
      ManageInstallationPackagesCommand = new DelegateCommand(OnManageInstallationPackages);
      // Expand/collapse of the current node needs only a selection, not write mode.
      ExpandCollapseCurrentCommand = new DelegateCommand(OnExpandCollapseCurrent, _ => _selectedItem != null);
      NewGroupCommand = new DelegateCommand(OnNewGroup, _ => IsWriteMode(_selectedItem) && (_selectedItem.Type.IsEditableGroup() || _selectedItem.Type == NetgroupType.UnassignedTenantContainer));
      // Activation is limited to the two unassigned container types with no tenant assigned, on a
      // server in write mode.
      ActivateCommand = new DelegateCommand(OnActivate, _ => (IsWriteMode(_selectedItem) && (_selectedItem.Item.TenantId == null) && ((_selectedItem.Type == NetgroupType.UnassignedContainer) || (_selectedItem.Type == NetgroupType.UnassignedTenantContainer))));
      EditGroupCommand = new DelegateCommand(OnEditGroup, _ => IsWriteMode(_selectedItem) && (_selectedItem.Type.IsEditableGroup() || _selectedItem.Type == NetgroupType.UnassignedContainer || _selectedItem.Type == NetgroupType.UnassignedTenantContainer));
      RenameGroupCommand = new DelegateCommand(OnRenameGroup, _ => this.IsWriteMode(_selectedItem) && _selectedItem.Type.IsEditableGroup());
      // Unauthorize and VoyagerMigration share the same predicate: write mode, a node on the
      // tenant path, and a server that is not a secondary MMS.
      UnauthorizeCommand = new DelegateCommand(OnUnauthorize, _ =>
        this.IsWriteMode(_selectedItem)
        && _selectedItem.Type.IsOnTenantPath()
        && !_serviceSettings.IsSecondaryMms(_selectedItem.Item.ServerName));
      VoyagerMigrationCommand = new DelegateCommand(OnVoyagerMigration, _ =>
        this.IsWriteMode(_selectedItem)
        && _selectedItem.Type.IsOnTenantPath()
        && !_serviceSettings.IsSecondaryMms(_selectedItem.Item.ServerName));
      // Properties needs an agent or server with a positive ID. For example, a newly listed agent
      // with ID 0 is shown but stays disabled.
      ClientDetailsCommand = new DelegateCommand(OnShowClientDetails, _ =>
      {
        if (_selectedItem != null)
        {
          if (_selectedItem.Type.IsAgent() || _selectedItem.Type.IsServer())
          {
            return _selectedItem.Item.ID > 0;
          }
        }
        return (false);
      });
      ImportCommand = new DelegateCommand(OnImportSettings, _ => this.IsWriteMode(_selectedItem) && _selectedItem.Type.IsWindowsLinuxMacNode());
      ExportCommand = new DelegateCommand(OnExportSettings, _ => this.IsWriteMode(_selectedItem) && _selectedItem.Type.IsWindowsLinuxMacNode());
      AssignSubnetServerToGroupCommand = new DelegateCommand(OnAssignSubnetServerToGroup, _ => this.IsWriteMode(_selectedItem) && _selectedItem.Type.IsGroup());
      // AD binding is allowed only on tenant-less unassigned containers or local AD nodes, and
      // never on a secondary MMS.
      AssignAdToGroupCommand = new DelegateCommand(OnAssignADToGroup, _ => IsWriteMode(_selectedItem) && _selectedItem.Item.TenantId == null
                                                                        && ((_selectedItem.Type == NetgroupType.UnassignedContainer) || (_selectedItem.Type == NetgroupType.LocalActiveDirectory))
                                                                        && !_serviceSettings.IsSecondaryMms(_selectedItem.Item.ServerName));
      UpdateADCommand = new DelegateCommand(OnUpdateAD, _ => this.IsWriteMode(_selectedItem) && _selectedItem.Type == NetgroupType.LocalActiveDirectory
                                                             && !_serviceSettings.IsSecondaryMms(_selectedItem.Item.ServerName));
      UnbindADCommand = new DelegateCommand(OnUnbindAD, _ => this.IsWriteMode(_selectedItem) && IsUnbindable()
                                                             && !_serviceSettings.IsSecondaryMms(_selectedItem.Item.ServerName));
      // Because of the ?. operator, this check is false when nothing is selected; the connection
      // and log commands below use the same test.
      SyncServerCommand = new DelegateCommand(SyncServer, _ => _selectedItem?.Item.ID != null);
      // && binds tighter than ||, so agents must also pass IsEnabled while the other types need
      // only match. RootMms additionally requires master admin. Any type is blocked when the node
      // has an Active Directory child.
      DeleteCommand = new DelegateCommand(OnDelete, _ =>
          this.IsWriteMode(_selectedItem)
          && (_selectedItem.Type.IsAgent() && IsEnabled(_selectedItem)
              || _selectedItem.Type.IsEditableGroup()
              || _selectedItem.Type.IsRssGroup()
              || (_selectedItem.Type == NetgroupType.RootMms && IsMasterAdmin)
              || (_selectedItem.Type == NetgroupType.SubSubRealMMS)
              || (_selectedItem.Type == NetgroupType.Mms))
          && !HasActiveDirectoryChild(_selectedItem));

      EnableConnectionCommand = new DelegateCommand(OnEnableConnection, _ => _selectedItem?.Item.ID != null);
      EditConnectionCommand = new DelegateCommand(OnEditConnection, _ => _selectedItem?.Item.ID != null);
      ShowLogCommand = new DelegateCommand(OnShowLog, _ => _selectedItem?.Item.ID != null);
    }
    #endregion

    /// <summary>
    /// This tests the tree item's own ID, not Item.ID; a zero or negative value counts as not
    /// enabled.
    /// </summary>
    private static bool IsEnabled(ClientTreeItemViewModel selectedItem)
    {
      return selectedItem.ID > 0;
    }
    /// <summary>
    /// The sender is passed through as the command parameter, so OnActivate receives the event
    /// source rather than a menu argument.
    /// </summary>
    private void ActivateClientHandler(object sender, EventArgs e)
    {
      this.OnActivate(sender);
    }
  }
}
