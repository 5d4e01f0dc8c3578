/*
 * Backs a dialog in which the user picks an authorized MMS node and assigns it to a set of
 * netgroups. UpdateView stores the netgroup IDs and starts an asynchronous load of MMS nodes from
 * those netgroups' server. Save sends the selected node's ID together with the stored IDs, and
 * once the call completes it closes the dialog and runs the caller's callback. Both requests pass
 * _taskId by reference so the service can update it. IsBusy is set before each request and cleared
 * in its completion callback. UpdateView has to run before Save, because Save uses _netgroupIDs
 * with a null-forgiving operator.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Linq;
using Dalnolio.AntiVirus.Business.Admin.Controls.Dialogs;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Netgroups;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabNetgroup;
using Control = System.Windows.Controls.Control;

namespace Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels;

[Export(typeof(IAssignSubnetServerDialogViewModel))]
[PartCreationPolicy(CreationPolicy.NonShared)]
public class AssignSubnetServerDialogViewModel : ViewDialogModelBase, IAssignSubnetServerDialogViewModel
{
    #region Properties

    public ClientTreeItem? SelectedMmsItem
    {
        get => GetValue<ClientTreeItem?>();
        set => SetValue(value);
    }

    public ObservableCollection<ClientTreeItem> MmsItems => _mmsItems;

    public bool IsBusy
    {
        get => GetValue<bool>();
        set => SetValue(value);
    }

    public Control View { get; }

    #endregion

    #region Fields

    private readonly IAdminServiceProvider _adminService;
    /// <summary>
    /// Backs MmsItems and is filled only in UpdateView's callback. Nothing in this class clears it.
    /// </summary>
    private readonly ObservableCollectionEx<ClientTreeItem> _mmsItems = [];
    private IDsParamElem _netgroupIDs;
    private Guid _taskId;

    #endregion

    #region Properties

    public string? NewServerName { get; private set; }

    #endregion

    #region Методы

    public void UpdateView(IDsParamElem netgroupIDs)
    {
        _netgroupIDs = netgroupIDs;
        IsBusy = true;
        // The request is limited to the netgroups' own server and to the MmsStd and MmsGroup node
        // types.
        _adminService.InvokeAsync<GetNodesParam, List<ClientTreeItem>>(
            _taskId,
            a => a.BeginGetNodes,
            a => a.EndGetNodes,
            new GetNodesParam
            {
                ServerNames = [_netgroupIDs.ServerName],
                NodeTypes = [NetgroupType.MmsStd, NetgroupType.MmsGroup]
            },
            ref _taskId,
            r =>
            {
                IsBusy = false;
                // IsBusy is cleared before the null check, so the busy state ends even when no
                // list comes back.
                if (r == null) return;
                // Only nodes flagged Authorized are offered for selection.
                _mmsItems.AddRange(r.Where(x => x.Authorized));
            }
        );
    }

    public bool Save(Action? action)
    {
        // With no node selected, no request is sent and the caller gets false.
        if (SelectedMmsItem == null)
        {
            return false;
        }

        IsBusy = true;
        _adminService.InvokeAsync<UpdateNetgroupSubnetMmsParam>(
            _taskId,
            a => a.BeginAssignSubnetMms,
            a => a.EndAssignSubnetMms,
            new UpdateNetgroupSubnetMmsParam
            {
                ServerNetgroupID = SelectedMmsItem.ID,
                NetgroupIDs = _netgroupIDs!
            },
            ref _taskId,
            () =>
            {
                IsBusy = false;
                // The close request and the caller's action run only when the server call
                // completes. Save itself returns true as soon as the request is started.
                RaiseCloseRequest(true);
                action?.Invoke();
            }
        );
        return true;
    }

    #endregion

    #region Construction and Destruction

[ImportingConstructor]
    public AssignSubnetServerDialogViewModel(IAdminServiceProvider adminService)
    {
        _adminService = adminService;
        // Each instance is non-shared and builds its own dialog with itself as the data context.
        View = new AssignSubnetServerDialog {DataContext = this};
    }

    #endregion
}
