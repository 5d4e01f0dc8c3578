/*
 * Backs the client details dialog, which shows one client and lets its comment be edited. Init or
 * Update requests the details asynchronously. Completion builds Item, snapshots the comment and
 * decides whether editing is allowed. Save sends the comment only when it has changed and no load
 * is pending, and then returns true so the dialog can close. During a load, Save cancels the
 * request instead. Alias shows a configured server alias when one exists.
 */
using System;
using System.ComponentModel.Composition;
using Dalnolio.AntiVirus.Business.Admin.Controls.Dialogs;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Client;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Netgroups;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Control = System.Windows.Controls.Control;

namespace Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels;

[Export(typeof(IClientDetailsDialogViewModel))]
[PartCreationPolicy(CreationPolicy.NonShared)]
public class ClientDetailsDialogViewModel : ViewModel, IClientDetailsDialogViewModel
{

    #region Properties

    public Control View { get; private set; }

    public bool IsBusy
    {
        get => GetValue<bool>();
        set => SetValue(value);
    }

    public bool IsWriteMode
    {
        get => GetValue<bool>();
        set => SetValue(value);
    }

    public ClientDetailsDataViewModel? Item
    {
        get => GetValue<ClientDetailsDataViewModel?>();
        private set
        {
            SetValue(value);
            // Alias is computed from Item, so setting Item must also raise Alias's change
            // notification.
            NotifyPropertyChanged(nameof(Alias));
        }
    }

    public string Alias
    {
        get
        {
            if (Item?.ClientViewItem == null) return string.Empty;

            // Servers are matched case-insensitively. For example, alias "Main" for server "srv1"
            // gives "Main (srv1)". A missing entry or an empty alias falls back to the bare server
            // name.
            var loginData = _adminSettings.ServerData.Find(s => string.Compare(s.Server, Item.ClientViewItem.ServerName, StringComparison.OrdinalIgnoreCase) == 0);
            if (!string.IsNullOrEmpty(loginData?.Alias))
                return $"{loginData.Alias} ({loginData.Server})";
                
            return Item.ClientViewItem.ServerName;
        }
    }

    public bool ShowSubnetServer { get; private set; }

    #endregion

    #region Constructor
    /// <summary>
    /// Handle of the pending details request. It is updated through ref and used by Save to cancel
    /// a running load.
    /// </summary>
    private Guid _taskId = Guid.Empty;
    private readonly IAdminServiceProvider _adminService;
    private readonly IAdminServiceSettings _serviceSettings;
    private readonly IAdminSettings _adminSettings;

    [ImportingConstructor]
    public ClientDetailsDialogViewModel(IAdminServiceSettings serviceSettings, IAdminServiceProvider adminService, IAdminSettings adminSettings)
    {
        _adminService = adminService;
        _serviceSettings = serviceSettings;
        _adminSettings = adminSettings;
        View = new ClientDetailsDialog{DataContext = this};
    }

    #endregion

    #region Methods

    /// <summary>
    /// Loads the details of the client that a tree item shows.
    /// </summary>
    public void Init(ClientTreeItemViewModel item)
    {
        if (item != null)
            Update(item.IDParam);
    }

    public void Update(IDParam netgroupId)
    {
        // Read from the settings of the netgroup's own server. It is true when that server is not
        // the home server.
        ShowSubnetServer = !_serviceSettings.Server[netgroupId.ServerName].IsHomeServer;
        IsBusy = true;
        _adminService.InvokeAsync<IDParam, ClientDetailsData>(
            a => a.BeginGetClientDetails,
            a => a.EndGetClientDetails,
            netgroupId,
            ref _taskId,
            a =>
            {
                IsBusy = false;
                // A null result keeps the previous Item and comment snapshot, but write mode is
                // still recomputed below.
                if (a != null)
                {
                    Item = new ClientDetailsDataViewModel(a);
                    if (Item?.NetgroupItem != null)
                        _oldComment = Item.NetgroupItem.Comment;
                }
                // Editing needs both a writable server and a loaded netgroup item that is not an
                // AD client. With no Item the pattern fails, so the result is false.
                IsWriteMode = _serviceSettings.Server[netgroupId.ServerName].IsWriteMode
                              && Item?.NetgroupItem is
                              {
                                  IsADClient: false
                              };
                
            });
    }

    public bool Save()
    {
        // Compares the current comment with the snapshot taken at load time. A comment changed
        // from null to empty counts as a change.
        if (!IsBusy && Item?.NetgroupItem != null && _oldComment != Item.NetgroupItem.Comment)
        {
            // The final argument is null, so nothing here reacts when the update completes. The
            // dialog closes right away.
            _adminService.InvokeAsync<UpdateCommentParam>(
                a => a.BeginUpdateComment,
                a => a.EndUpdateComment,
                new UpdateCommentParam
                {
                    NetgroupIDs = new IDsParam(Item.NetgroupItem.IDParam),
                    Comment = Item.NetgroupItem.Comment
                },
                null
            );
            return true; // We can and want to close view
        }

        if (IsBusy)
        {
            // A pending details load is cancelled, and false is returned either way.
            _adminService.Cancel(_taskId);
        }

        return false;
    }

    #endregion
    #region String Fields

    /// <summary>
    /// Comment as loaded. It is the baseline Save uses to detect an edit.
    /// </summary>
    private string? _oldComment;

    #endregion
}
