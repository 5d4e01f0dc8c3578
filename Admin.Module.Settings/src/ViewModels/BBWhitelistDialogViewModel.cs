/*
 * Backs a dialog that lists behavior blocker whitelist entries and lets the user delete them, with
 * the deletions held back until a save. The constructor places the dialog inside the main server
 * dialog manager's view, and Init must run before any loading, because the tenant list and
 * tenant-server mapping it stores are what Load queries and uses to label entries. A delete only
 * takes entries off the visible list and records their IDs, paths and a server name. Save then
 * sends one delete request, followed by an audit log entry, and only afterwards runs the caller's
 * continuation. A fresh load drops any pending deletions.
 */
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Controls.Resources;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Globalization;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using Dalnolio.AntiVirus.Business.Admin.Controls.TriggerActions;
using Dalnolio.AntiVirus.Business.Admin.Controls.Converters;
using Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Settings;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Tenant;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Events;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Extensions;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services.UIVisualizerService;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Log;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabNetgroup;
using Dalnolio.AntiVirus.Business.Admin.Module.Settings.Dialogs;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Settings.ViewModels
{
    /// <summary>
    /// A new instance is created on each import, so each dialog has its own pending deletion state.
    /// </summary>
    [Export(typeof(IBBWhitelistDialogViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class BBWhitelistDialogViewModel : ViewModel, IBBWhitelistDialogViewModel
    {
        #region Fields

        private readonly IUIVisualizerService _uiVisualizer;
        private readonly IMainServerDialogManagerViewModel _mainServerManager;
        private readonly IAdminServiceProvider _adminService;
        private IList<string> _mmsNames = new List<string>();
        /// <summary>
        /// IDs of entries removed from the list but not yet deleted on the server; Save sends them
        /// and Load discards them.
        /// </summary>
        private List<IDParam> _deletedIDs = new List<IDParam>();
        /// <summary>
        /// Application paths kept in the same order as the removed entries, so the audit numbers
        /// them in that order.
        /// </summary>
        private List<string> _deletedFileNames = new List<string>();
        /// <summary>
        /// Holds the last non-empty server name seen during a delete, and is reused for the audit
        /// of the next save.
        /// </summary>
        private string _deletedFileServerName;
        private readonly List<CollectionItemPair<long?, string>> _tenantServerMapping=new List<CollectionItemPair<long?, string>>();

        #endregion Fields

        #region Ctors

        [ImportingConstructor]
        public BBWhitelistDialogViewModel(IUIVisualizerService uiVisualizer, IMainServerDialogManagerViewModel mainServerManager, IAdminSettings settings, IAdminServiceProvider adminService)
        {
            _uiVisualizer = uiVisualizer;
            _adminService = adminService;
            _mainServerManager = mainServerManager ?? throw new ArgumentNullException(nameof(mainServerManager));
            IsSuperUser = settings?.IsSuperUserMode ?? false;
            IsMasterAdmin = settings?.IsMasterAdmin ?? false;
            SelectionChangedCommand = new DelegateCommand(OnSelectionChanged);
            // The delete command can run only while at least one entry is selected;
            // OnSelectionChanged re-evaluates this.
            DeleteCommand = new DelegateCommand(OnDelete, o => SelectedItems != null && SelectedItems.Any());

            View = mainServerManager.View;
            View.DataContext = this;
            // The dialog shares the manager's view, so this view model becomes the binding source
            // of the whole manager window.
            mainServerManager.SetContentView(new BBWhitelistDialog());
        }

        #endregion Ctors

        #region Public methods

        /// <summary>
        /// Registers this instance with the manager and stores the data Load depends on, so it must
        /// come before the first MmsSelectionChanged.
        /// </summary>
        public void Init(List<CollectionItemPair<long?, string>> tenantServerMapping, TenantItem[] tenantsItems, ClientTreeSelectEventParam currenTreeItem)
        {
            _mainServerManager.SetIMainServerManagerInterface(this);
            TenantItems.ReplaceRange(tenantsItems);
            _tenantServerMapping.ReplaceRange(tenantServerMapping);
            CurrentTreeItem = currenTreeItem;
        }

        public void Save(Action action, string currentNodeName = null, NetgroupType currentNodeType = NetgroupType.Unknown)
        {
            if (action == null)
                throw new ArgumentNullException(nameof(action));
            // With no pending deletions, no server call is made and the action runs at once.
            if (_deletedIDs.Any())
            {
                IsBusy = true;

                //async call
                _adminService.InvokeAsync(s => s.BeginDeleteBehaviorBlockerWhitelistItems, s => s.EndDeleteBehaviorBlockerWhitelistItems, new IDsParam(_deletedIDs), () =>
                {
                    _deletedIDs.Clear();
                    IsBusy = false;
                    IsBusy = true;

                    //async call
                    var audit = new AuditingData(AuditingDataType.BBWhitelistEntryDeleted, currentNodeName, currentNodeType)
                    {
                        Server = _deletedFileServerName,
                        NetgroupId = CurrentTreeItem.Current.ID
                    };
                    // Keys start at one: deleting "a.exe" then "b.exe" gives audit entries "1" for
                    // "a.exe" and "2" for "b.exe".
                    for (int i = 0; i < _deletedFileNames.Count; i++)
                        audit.Data.Add((i + 1).ToString(CultureInfo.InvariantCulture), _deletedFileNames[i]);
                    _deletedFileNames.Clear();

                    // The caller's action runs only after both the delete and the audit call have
                    // completed, so it sees the saved state.
                    _adminService.InvokeAsync(s => s.BeginPutAuditingIntoServerLog, s => s.EndPutAuditingIntoServerLog, audit, () =>
                    {
                        IsBusy = false;
                        action();
                    });
                });
            }
            else
                action();
        }

        /// <summary>
        /// Pending deletions of a master admin trigger a prompt: Yes saves them before reloading,
        /// No reloads and so drops them, because Load clears the pending lists. Other users reload
        /// directly and any pending deletions are lost.
        /// </summary>
        public void MmsSelectionChanged(IList<string> mmsNames)
        {
            if (_deletedIDs.Any() && IsMasterAdmin)
                _uiVisualizer.ShowYesNo(ResHelper<Res>.Get("Common.MsgTextSaveSettings"), CustomDialogIcons.Information, r =>
                {
                    if (r == CustomDialogResults.Yes)
                    {
                        Save(() =>
                        {
                            _mmsNames = mmsNames;
                            Load();
                        });
                    }
                    else
                    {
                        _mmsNames = mmsNames;
                        Load();
                    }
                });
                    
            else
            {
                _mmsNames = mmsNames;
                Load();
            }
        }

        #endregion Public methods

        #region Public properties

        public Control View { get; private set; }
        public ICommand DeleteCommand { get; private set; }
        public ICommand SelectionChangedCommand { get; private set; }

        public bool IsMasterAdmin { get; private set; }
        public bool IsBusy { get { return GetValue<bool>(nameof(IsBusy), false); } set { SetValue(nameof(IsBusy), value); } }
        public ObservableCollectionEx<TenantItem> TenantItems { get; } = new ObservableCollectionEx<TenantItem>();
        public ObservableCollectionEx<BehaviorBlockerWhitelistItem> ListEntries => _listEntries;

        public ObservableCollectionEx<BehaviorBlockerWhitelistItem> SelectedItems => _selectedItems;

        public bool IsSuperUser { get; private set; }
        public ClientTreeSelectEventParam CurrentTreeItem
        {
            get { return GetValue<ClientTreeSelectEventParam>(nameof(CurrentTreeItem)); }
            set { SetValue(nameof(CurrentTreeItem), value); }
        }

        #endregion Public properties

        #region Private:

        private void Load()
        {
            IsBusy = true;
            // The request is keyed by the tenant-server mapping that Init stored.
            _adminService.InvokeAsync<List<CollectionItemPair<long?, string>>, List<BehaviorBlockerWhitelistItem>>(s => s.BeginGetBehaviorBlockerWhitelistItems, s => s.EndGetBehaviorBlockerWhitelistItems, _tenantServerMapping, r =>
            {
                var converter = new TenantNameConverter();
                //init tenant name
                foreach (var item in r.ToList())
                    item.TenantName = converter.GetNameFromTenants(item.TenantId, TenantItems);
                ListEntries.ReplaceRange(r);
                // Replacing the list with server data makes earlier local removals obsolete, so
                // the pending IDs and paths are cleared to match.
                _deletedIDs.Clear();
                _deletedFileNames.Clear();
                IsBusy = false;
            });
        }

        private readonly ObservableCollectionEx<BehaviorBlockerWhitelistItem> _listEntries = new ObservableCollectionEx<BehaviorBlockerWhitelistItem>();
        private ObservableCollectionEx<BehaviorBlockerWhitelistItem> _selectedItems = new ObservableCollectionEx<BehaviorBlockerWhitelistItem>();

        private void OnSelectionChanged(object obj)
        {
            // Only selector events replace the selection; any other argument leaves it unchanged,
            // but the command state is still refreshed.
            var selectionChanged = obj as MapSelectorEventArgs;
            if (selectionChanged != null)
            {
                SelectedItems.Clear();
                foreach (BehaviorBlockerWhitelistItem item in selectionChanged.SelectedItems.Cast<BehaviorBlockerWhitelistItem>())
                    SelectedItems.Add(item);
            }
            DeleteCommand.RaiseCanExecuteChanged();
            
        }

        private void OnDelete(object args)
        {
            // Keyboard events go ahead only for the Delete key, while any other argument, such as
            // a button click, deletes at once.
            var e = args as MapKeyboardEventArgs;
            if (e != null)
            {
                if (e.Key != Key.Delete)
                    return;
            }
            if (SelectedItems != null)
            {
                // Nothing is deleted on the server here; the entries are recorded for Save and
                // taken off the visible list only.
                _deletedFileNames.AddRange(SelectedItems.Select(item => item.ApplicationPath));
                _deletedIDs.AddRange(SelectedItems.Select(item => item.IDParam));
                // The first selected entry with a server name supplies it, and if no entry has
                // one, the previously recorded name is kept.
                var serverNameNotEmpty = SelectedItems.FirstOrDefault(item => !String.IsNullOrEmpty(item.ServerName));
                if (serverNameNotEmpty != null)
                    _deletedFileServerName = serverNameNotEmpty.ServerName;
                _listEntries.RemoveRange(SelectedItems);
            }
        }
        #endregion
    }
}
