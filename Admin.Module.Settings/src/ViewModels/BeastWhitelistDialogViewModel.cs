/*
 * Backs a dialog that lists whitelist items loaded from the admin service, lets the user mark
 * items for deletion, and sends those deletions to the server only when saved. The constructor
 * takes over the main server manager's view, makes itself the data context and installs the dialog
 * content. Init then registers it with the manager and supplies the tenants, the tenant-server
 * mapping and the current tree node. MmsSelectionChanged reloads the list. Pending deletions build
 * up in private lists that Save sends and audits and that Load throws away.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Module.Settings.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.Composition;
    using System.Globalization;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using Admin.Controls.Helpers;
    using Admin.Controls.TriggerActions;
    using Admin.Controls.ViewModels;
    using Admin.Database.Infrastructure;
    using Admin.Database.Infrastructure.Settings;
    using Admin.Database.Infrastructure.Tenant;
    using Admin.Database.Infrastructure.Helper;
    using Admin.Infrastructure.Events;
    using Admin.Infrastructure.Extensions;
    using Admin.Infrastructure.Services;
    using Admin.Infrastructure.Services.UIVisualizerService;
    using Admin.Infrastructure.UiComposition;
    using Admin.Infrastructure.ViewModels;
    using Admin.Module.Settings.Dialogs;
    using Admin.Server.Infrastructure.Contracts.Log;
    using static Admin.Server.Infrastructure.Models.TabNetgroup;
    using Admin.Controls.Converters;

    [Export(typeof(IBeastWhitelistDialogViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class BeastWhitelistDialogViewModel : ViewModel, IBeastWhitelistDialogViewModel, IDialogViewModel, IMainServerManager
    {
        private readonly IUIVisualizerService _uiVisualizer;

        private readonly IMainServerDialogManagerViewModel _mainServerManager;

        private readonly IAdminServiceProvider _adminService;

        /// <summary>
        /// Server name reported in the deletion audit entry; set by OnDelete and not reset by Save
        /// or Load, so a later audit can reuse an earlier value.
        /// </summary>
        private string _deletedFileServerName;

        private IList<string> _mmsNames = new List<string>();

        /// <summary>
        /// Pending deletions, filled by OnDelete in the same order as _deletedFileNames; Save sends
        /// these IDs and Load clears both lists.
        /// </summary>
        private List<IDParam> _deletedIDs = new List<IDParam>();

        private List<string> _deletedFileNames = new List<string>();

        /// <summary>
        /// Sent as the request to the load call, so Init must fill it before the first Load.
        /// </summary>
        private List<CollectionItemPair<long?, string>> _tenantServerMapping = new List<CollectionItemPair<long?, string>>();

        private readonly ObservableCollectionEx<Database.Infrastructure.Settings.BeastWhitelistItem> _listEntries = new ObservableCollectionEx<Database.Infrastructure.Settings.BeastWhitelistItem>();

        /// <summary>
        /// Rebuilt on every selection event and read by OnDelete and the delete command's enable
        /// check.
        /// </summary>
        private ObservableCollectionEx<Database.Infrastructure.Settings.BeastWhitelistItem> _selectedItems = new ObservableCollectionEx<Database.Infrastructure.Settings.BeastWhitelistItem>();

        [ImportingConstructor]
        public BeastWhitelistDialogViewModel(
            IUIVisualizerService uiVisualizer,
            IMainServerDialogManagerViewModel mainServerManager,
            IAdminSettings settings,
            IAdminServiceProvider adminService)
        {
            this._uiVisualizer = uiVisualizer;
            this._adminService = adminService;
            this._mainServerManager = mainServerManager ?? throw new ArgumentNullException(nameof(mainServerManager));
            // Comparing with true makes a null settings object count as not super user and not
            // master admin.
            this.IsSuperUser = settings?.IsSuperUserMode == true;
            this.IsMasterAdmin = settings?.IsMasterAdmin == true;

            this.SelectionChangedCommand = new DelegateCommand(this.OnSelectionChanged);
            // Delete is enabled only while something is selected; OnSelectionChanged re-raises
            // CanExecuteChanged so the button follows the selection.
            this.DeleteCommand = new DelegateCommand(this.OnDelete, o => this.SelectedItems != null && this.SelectedItems.Any());

            this.View = mainServerManager.View;
            this.View.DataContext = this;

            mainServerManager.SetContentView(new BeastWhitelistDialog());
        }

        public Control View { get; private set; }

        public ICommand DeleteCommand { get; private set; }

        public ICommand SelectionChangedCommand { get; private set; }

        public bool IsMasterAdmin { get; private set; }

        public bool IsBusy
        {
            get => this.GetValue<bool>();
            set => this.SetValue(value);
        }

        public ObservableCollectionEx<Database.Infrastructure.Settings.BeastWhitelistItem> ListEntries => this._listEntries;

        public ObservableCollectionEx<Database.Infrastructure.Tenant.TenantItem> TenantItems { get; } = new ObservableCollectionEx<Database.Infrastructure.Tenant.TenantItem>();

        public ObservableCollectionEx<Database.Infrastructure.Settings.BeastWhitelistItem> SelectedItems => this._selectedItems;

        public bool IsSuperUser { get; private set; }

        public ClientTreeSelectEventParam CurrentTreeItem { get => this.GetValue<ClientTreeSelectEventParam>(); set => this.SetValue(value); }

        public void Init(List<CollectionItemPair<long?, string>> tenantServerMapping, TenantItem[] tenantsItems, ClientTreeSelectEventParam currenTreeItem)
        {
            this._mainServerManager.SetIMainServerManagerInterface(this, true, null);
            this.TenantItems.ReplaceRange(tenantsItems);
            // Copies the given mapping into the field's own list, which Load later sends to the
            // service.
            this._tenantServerMapping.ReplaceRange(tenantServerMapping);
            this.CurrentTreeItem = currenTreeItem;
        }

        /// <summary>
        /// With no pending deletions the action runs at once; otherwise it runs only after two
        /// chained async calls, the delete and then the audit log entry, have both completed.
        /// </summary>
        public void Save(Action action, string currentNodeName = null, NetgroupType currentNodeType = NetgroupType.None)
        {
            if (action == null)
            {
                throw new ArgumentNullException(nameof(action));
            }

            if (this._deletedIDs.Any())
            {
                // delete whitelist items and create auditing event
                this.IsBusy = true;
                this._adminService.InvokeAsync(s => s.BeginDeleteBeastWhitelistItems, s => s.EndDeleteBeastWhitelistItems, new IDsParam(this._deletedIDs), () =>
                {
                    this._deletedIDs.Clear();
                    this.IsBusy = false;

                    // auditing
                    this.IsBusy = true;
                    // Reads CurrentTreeItem.Current, so Init must have supplied a tree item before
                    // a save with pending deletions.
                    AuditingData auditingData = new AuditingData(AuditingDataType.DeleteWhiteListBeast, currentNodeName, currentNodeType) { Server = this._deletedFileServerName, NetgroupId = this.CurrentTreeItem.Current.ID };
                    // Keys are 1-based positions, so two deleted paths are logged under "1" and
                    // "2".
                    for (int i = 0; i < this._deletedFileNames.Count; i++)
                    {
                        auditingData.Data.Add((i + 1).ToString(CultureInfo.InvariantCulture), this._deletedFileNames[i]);
                    }

                    // Cleared only after being copied into the audit data, while the IDs were
                    // already cleared once the delete finished.
                    this._deletedFileNames.Clear();

                    this._adminService.InvokeAsync(s => s.BeginPutAuditingIntoServerLog, s => s.EndPutAuditingIntoServerLog, auditingData, () =>
                    {
                        this.IsBusy = false;
                        action();
                    });
                });
            }
            else
            {
                action();
            }
        }

        public void MmsSelectionChanged(IList<string> mmsNames)
        {
            // The prompt appears only for a master admin with pending deletions; in every other
            // case the reload below drops unsaved deletions without asking.
            if (this._deletedIDs.Any() && this.IsMasterAdmin)
            {
                this._uiVisualizer.ShowYesNo(
                    ResHelper<Controls.Resources.Res>.Get("Common.MsgTextSaveSettings"),
                    CustomDialogIcons.Question,
                    (a) =>
                    {
                        // Yes saves first and reloads only from the save callback, so the reload
                        // sees the server state after the delete; any other answer reloads at once
                        // and discards the pending deletions.
                        if (a == CustomDialogResults.Yes)
                        {
                            this.Save(() =>
                            {
                                this._mmsNames = mmsNames;
                                this.Load();
                            });
                            return;
                        }

                        this._mmsNames = mmsNames;
                        this.Load();
                    },
                    null);
            }
            else
            {
                this._mmsNames = mmsNames;
                this.Load();
            }
        }

        private void Load()
        {
            this.IsBusy = true;

            // The callback fills in tenant names, replaces the whole list and clears pending
            // deletions, because the freshly loaded list no longer reflects local removals.
            this._adminService.InvokeAsync<List<CollectionItemPair<long?, string>>, List<Database.Infrastructure.Settings.BeastWhitelistItem>>(s => s.BeginGetBeastWhitelistItems, s => s.EndGetBeastWhitelistItems, this._tenantServerMapping, r =>
            {
                TenantNameConverter tenantNameConverter = new TenantNameConverter();

                // Loops over a copy of the result list, but the items are the same objects, so the
                // tenant names set here appear in the list passed to ReplaceRange.
                foreach (var item in r.ToList())
                {
                    item.TenantName = tenantNameConverter.GetNameFromTenants(item.TenantId, this.TenantItems);
                }

                this.ListEntries.ReplaceRange(r);
                this._deletedIDs.Clear();
                this._deletedFileNames.Clear();
                this.IsBusy = false;
            });
        }

        private void OnSelectionChanged(object obj)
        {
            // Only selector events rebuild the selection; any other argument still refreshes the
            // delete command's state below.
            if (obj is MapSelectorEventArgs args)
            {
                this.SelectedItems.Clear();

                foreach (var treeItem in args.SelectedItems.Cast<Database.Infrastructure.Settings.BeastWhitelistItem>())
                {
                    this.SelectedItems.Add(treeItem);
                }
            }

            this.DeleteCommand.RaiseCanExecuteChanged();
        }

        private void OnDelete(object args)
        {
            // dirty hack because of KeyTrigger
            if (args is MapKeyboardEventArgs keyArgs && keyArgs.Key != Key.Delete)
            {
                return;
            }

            if (this.SelectedItems != null)
            {
                // Names and IDs are appended rather than replaced, so repeated deletes before a
                // save add up into one batch.
                this._deletedFileNames.AddRange(this.SelectedItems.Select((item) => item.ApplicationPath));
                this._deletedIDs.AddRange(this.SelectedItems.Select((item) => item.IDParam));
                // Only the first selected item that has a server name sets the audit server; if
                // none has one, the earlier value stays.
                var selectedItemWithServerNameWrapper = this.SelectedItems.FirstOrDefault(item => !string.IsNullOrEmpty(item.ServerName));
                if (selectedItemWithServerNameWrapper != null)
                {
                    this._deletedFileServerName = selectedItemWithServerNameWrapper.ServerName;
                }

                // Removes the items only from the displayed list; nothing changes on the server
                // until Save sends _deletedIDs.
                this._listEntries.RemoveRange(this.SelectedItems);
            }
        }
    }
}
