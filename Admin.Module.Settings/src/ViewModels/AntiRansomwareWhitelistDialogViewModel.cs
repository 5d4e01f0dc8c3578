/*
 * Lets an administrator review anti-ransomware whitelist entries and mark some for deletion,
 * deferring the server-side delete until Save is called. Init hands the dialog manager this
 * instance plus the tenant list and tenant-to-server mapping; MmsSelectionChanged stores the
 * server names and calls Load, which fetches entries through the admin service, fills in tenant
 * names and clears pending deletions. OnDelete moves the selected items into pending ID, file-name
 * and server fields and removes them from the visible list. Save sends the pending IDs, then
 * writes an audit record listing the deleted file names, and only then runs the caller's
 * continuation; with nothing pending it runs the continuation at once.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Globalization;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using Dalnolio.AntiVirus.Business.Admin.Controls.Converters;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Controls.TriggerActions;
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
using Dalnolio.AntiVirus.Business.Admin.Module.Settings.Dialogs;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Log;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabNetgroup;
using Res = Dalnolio.AntiVirus.Business.Admin.Controls.Resources.Res;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Settings.ViewModels
{
  [Export(typeof(IAntiRansomwareWhitelistDialogViewModel))]
  [PartCreationPolicy(CreationPolicy.NonShared)]
  public class AntiRansomwareWhitelistDialogViewModel : ViewModel, IAntiRansomwareWhitelistDialogViewModel
  {
    private readonly IUIVisualizerService _uiVisualizer;
    private readonly IMainServerDialogManagerViewModel _mainServerManager;
    private readonly IAdminServiceProvider _adminService;

    private IList<string> _mmsNames = new List<string>();

    /// <summary>
    /// Pending deletions, filled by OnDelete and sent by Save; cleared after the delete call
    /// completes and on every Load, so a reload discards unsaved deletions.
    /// </summary>
    private readonly List<IDParam> _deletedIDs = new List<IDParam>();

    /// <summary>
    /// File names of pending deletions, kept in the same order as _deletedIDs; Save turns them into
    /// numbered audit entries.
    /// </summary>
    private readonly List<string> _deletedFileNames = new List<string>();

    /// <summary>
    /// Set by OnDelete only when a selected item has a non-empty ServerName, and never reset, so it
    /// keeps the last such server seen.
    /// </summary>
    private string _deletedFileServerName;


    private readonly ObservableCollectionEx<AntiRansomwareWhitelistItem> _listEntries =
      new ObservableCollectionEx<AntiRansomwareWhitelistItem>();

    private readonly ObservableCollectionEx<AntiRansomwareWhitelistItem> _selectedItems =
      new ObservableCollectionEx<AntiRansomwareWhitelistItem>();

    public Control View { get; private set; }

    public ICommand DeleteCommand { get; private set; }

    public ICommand SelectionChangedCommand { get; private set; }

    public bool IsMasterAdmin { get; private set; }

    public bool IsBusy
    {
      get => GetValue<bool>();

      set => SetValue(value);
    }

    public ObservableCollectionEx<AntiRansomwareWhitelistItem> ListEntries => _listEntries;

    public ObservableCollectionEx<AntiRansomwareWhitelistItem> SelectedItems => _selectedItems;

    public ObservableCollectionEx<TenantItem> TenantItems { get; } = new ObservableCollectionEx<TenantItem>();

    public bool IsSuperUser { get; private set; }

    public ClientTreeSelectEventParam CurrentTreeItem
    {
      get => GetValue<ClientTreeSelectEventParam>();

      set => SetValue(value);
    }

    /// <summary>
    /// Tenant-to-server pairs copied in by Init and sent as the request argument of Load.
    /// </summary>
    private List<CollectionItemPair<long?, string>> _tenantServerMapping = new List<CollectionItemPair<long?, string>>();

    [ImportingConstructor]
    public AntiRansomwareWhitelistDialogViewModel(IUIVisualizerService uiVisualizer,
      IMainServerDialogManagerViewModel mainServerManager, IAdminSettings settings, IAdminServiceProvider adminService)
    {
      _uiVisualizer  = uiVisualizer;
      _adminService  = adminService;
      // Only mainServerManager is null-checked because the constructor dereferences it right away
      // to borrow its View; null settings make both flags false.
      _mainServerManager = mainServerManager ?? throw new ArgumentNullException(nameof(mainServerManager));
      IsSuperUser        = settings?.IsSuperUserMode ?? false;
      IsMasterAdmin      = settings?.IsMasterAdmin ?? false;
      SelectionChangedCommand = new DelegateCommand(OnSelectionChanged);

      // Delete is enabled only while at least one item is selected; OnSelectionChanged raises
      // CanExecuteChanged so bindings re-query this.
      DeleteCommand = new DelegateCommand(OnDelete, o => SelectedItems != null && SelectedItems.Any());

      View             = mainServerManager.View;
      // The view belongs to the dialog manager, so setting its DataContext makes the hosting
      // dialog bind to this view model.
      View.DataContext = this;

      mainServerManager.SetContentView(new AntiRansomwareWhitelistDialog());
    }

    /// <summary>
    /// Must run before any Load, since Load sends _tenantServerMapping and resolves tenant names
    /// from TenantItems.
    /// </summary>
    public void Init(List<CollectionItemPair<long?, string>> tenantServerMapping, TenantItem[] tenantsItems,
      ClientTreeSelectEventParam currenTreeItem)
    {
      _mainServerManager.SetIMainServerManagerInterface(this);
      TenantItems.ReplaceRange(tenantsItems);
      _tenantServerMapping.ReplaceRange(tenantServerMapping);
      CurrentTreeItem = currenTreeItem;
    }

    public void Save(Action action, string currentNodeName = null,
      NetgroupType currentNodeType = NetgroupType.Unknown)
    {
      if (action == null)
      {
        throw new ArgumentNullException(nameof(action));
      }

      // With nothing pending there is no server call and no audit, and the continuation runs
      // synchronously below.
      if (_deletedIDs.Any())
      {
        IsBusy = true;
        _adminService.InvokeAsync(s => s.BeginDeleteAntiRansomwareWhitelistItems, s => s.EndDeleteAntiRansomwareWhitelistItems,
          new IDsParam(_deletedIDs), () =>
          {
            IsBusy = false;
          // Pending IDs are cleared only inside the delete call's completion callback.
          _deletedIDs.Clear();

          IsBusy = true;
          // Reads CurrentTreeItem.Current, so Init must have supplied a tree item with a non-null
          // Current.
          var audit = new AuditingData(AuditingDataType.DeleteItems, currentNodeName, currentNodeType)
          {
            Server = _deletedFileServerName,
            NetgroupId = CurrentTreeItem.Current.ID,
          };
          // Audit keys are one-based position strings, e.g. deleting a.exe then b.exe yields "1"
          // for a.exe and "2" for b.exe.
          for (var i = 0; i < _deletedFileNames.Count; i++)
          {
            audit.Data.Add((i + 1).ToString(CultureInfo.InvariantCulture), _deletedFileNames[i]);
          }
          _deletedFileNames.Clear();

          // The caller's action runs only after the audit write completes, so a reload passed in
          // from MmsSelectionChanged sees the deletion already applied.
          _adminService.InvokeAsync(s => s.BeginPutAuditingIntoServerLog, s => s.EndPutAuditingIntoServerLog, audit, () =>
          {
            IsBusy = false;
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
      // Prompts only when deletions are pending and the user is master admin; otherwise Load's
      // reset drops any pending deletions without asking.
      if (_deletedIDs.Any() && IsMasterAdmin)
      {
        _uiVisualizer.ShowYesNo(Res.Get("Common.MsgTextSaveSettings"), CustomDialogIcons.Question,
          result =>
          {
            if (result == CustomDialogResults.Yes)
            {
              // Yes saves first and reloads in Save's continuation; No reloads directly, which
              // discards the pending deletions.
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
      }
      else
      {
        _mmsNames = mmsNames;
        Load();
      }
    }

    private void OnSelectionChanged(object obj)
    {
      // The selection is replaced wholesale from the event; other argument types leave
      // SelectedItems unchanged but still refresh the delete command state.
      if (obj is MapSelectorEventArgs e)
      {
        SelectedItems.Clear();
        foreach (var item in e.SelectedItems.Cast<AntiRansomwareWhitelistItem>())
        {
          SelectedItems.Add(item);
        }
      }

      DeleteCommand.RaiseCanExecuteChanged();
    }

    private void Load()
    {
      IsBusy = true;
      _adminService.InvokeAsync<List<CollectionItemPair<long?, string>>, List<AntiRansomwareWhitelistItem>>(s => s.BeginGetAntiRansomwareWhitelistItems, s => s.EndGetAntiRansomwareWhitelistItems,
        _tenantServerMapping, r =>
        {
          // Tenant names are resolved client-side from TenantItems before the list is replaced, so
          // TenantItems must already be populated.
          var tenantNameConverter = new TenantNameConverter();
          foreach (var item in r)
          {
            item.TenantName = tenantNameConverter.GetNameFromTenants(item.TenantId, TenantItems);
          }
          
          ListEntries.ReplaceRange(r);
          // A completed reload resets all pending deletion state.
          _deletedIDs.Clear();
          _deletedFileNames.Clear();
          IsBusy = false;
        });
    }

    private void OnDelete(object obj)
    {
      // Keyboard events with any key other than Delete are ignored, while invocations with other
      // argument types proceed.
      if (obj is MapKeyboardEventArgs arg && arg.Key != Key.Delete)
      {
        return;
      }

      if (SelectedItems != null)
      {
        _deletedIDs.AddRange(SelectedItems.Select(item => item.IDParam));
        _deletedFileNames.AddRange(SelectedItems.Select(item => item.FileName));
        var first = SelectedItems.FirstOrDefault(item => !string.IsNullOrEmpty(item.ServerName));
        if (first != null)
          _deletedFileServerName = first.ServerName;
        // Items leave only the local list here; nothing reaches the server until Save.
        _listEntries.RemoveRange(SelectedItems);
      }
    }
  }
}
