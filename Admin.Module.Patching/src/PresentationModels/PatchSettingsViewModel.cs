/*
 * Drives the patch settings page for the current tree selection. It loads the settings of the
 * selected Windows nodes from the admin service and keeps the server result as OldSettings. The
 * user edits a deep clone of those settings wrapped in Settings, and an apply sends either a diff
 * or a full copy back. Loading and resetting both end by raising the conflict-visibility
 * properties, because those read OldSettings and the conflicting items. After an apply,
 * RefreshTask runs again so OldSettings once more reflects the server.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Controls.Resources;
using Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Client;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Netgroups;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Patching;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Settings;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Events;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services.UIVisualizerService;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Module.Patching.Views;
using Dalnolio.AntiVirus.Business.Admin.Module.Patching.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabNetgroup;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Patching.PresentationModels
{
  /// <summary>
  /// NonShared means each import gets its own instance together with its own view.
  /// </summary>
  [Export(typeof(IPatchSettingsViewModel))]
  [PartCreationPolicy(CreationPolicy.NonShared)]
  public class PatchSettingsViewModel : ViewManageable, IAttachable, IPatchSettingsViewModel, IViewSave
  {
    #region fields
    /// <summary>
    /// Fixed order of the auto patch choices offered to the view; the collection is never changed
    /// afterwards.
    /// </summary>
    private readonly ObservableCollection<AutoPatch> _autoPatchEntries = new ObservableCollection<AutoPatch> { AutoPatch.Disabled, AutoPatch.AutoDetect, AutoPatch.AutoDeploy };

    #endregion

    #region properties
    public ICommand CheckTrayIconCommand { get; private set; }

    /// <summary>
    /// Recomputed on each tree selection change in ApplyClientTreeSelection.
    /// </summary>
    public bool IsUnsupportedClientSelected
    {
      get { return GetValue<bool>(); }
      private set { SetValue(value); }
    }

    public override bool IsWriteMode
    {
      get
      {
        // Narrows the base write access: if any selected client has a non-null TenantId, the page
        // is read-only. With no selected clients, All is true and the base value alone decides.
        return base.IsWriteMode && CurrentTreeItem.SelectedClientTreeItems.All(item => item.TenantId == null);
      }
    }

    protected override bool IsSelectionValid
    {
      get
      {
        // Settings are only fetched when the selection holds at least one Windows node other than
        // PpcgRoot; otherwise RefreshTask resets to defaults.
        return CurrentTreeItem.SelectedWindowsNodes.Any(item => item.Type != NetgroupType.PpcgRoot);
      }
    }

    #region conflicting items

    /// <summary>
    /// Each conflict flag needs three things: a loaded result, the matching per-setting conflict
    /// bit from the server, and the general conflict display turned on. Without a load, all of
    /// these flags are false.
    /// </summary>
    public bool IsActivatePatchManagementConflictVisible
    {
      get { return OldSettings != null && OldSettings.ActivatePatchManagementConflict && IsConflictingItemsVisible; }
    }

    public bool IsAllowPatchRejectsConflictVisible
    {
      get { return OldSettings != null && OldSettings.AllowPatchRejectsConflict && IsConflictingItemsVisible; }
    }

    public bool IsAllowPatchRequestsConflictVisible
    {
      get { return OldSettings != null && OldSettings.AllowPatchRequestsConflict && IsConflictingItemsVisible; }
    }

    public bool IsAutoPatchModeConflictVisible
    {
      get { return OldSettings != null && OldSettings.AutoPatchModeConflict && IsConflictingItemsVisible; }
    }

    public bool IsLockClientWhilePatchingConflictVisible
    {
      get { return OldSettings != null && OldSettings.LockClientWhilePatchingConflict && IsConflictingItemsVisible; }
    }

    public bool IsNumberOfPatchRetriesConflictVisible
    {
      get { return OldSettings != null && OldSettings.NumberOfPatchRetriesConflict && IsConflictingItemsVisible; }
    }

    public bool IsTimeBetweenPatchRetriesConflictVisible
    {
      get { return OldSettings != null && OldSettings.TimeBetweenPatchRetriesConflict && IsConflictingItemsVisible; }
    }
    #endregion

    /// <summary>
    /// The unedited result of the last load, which ApplyTask diffs against. It is null after a
    /// reset.
    /// </summary>
    public GetPatchSettingsResult OldSettings
    {
      get { return GetValue<GetPatchSettingsResult>(); }
      private set { SetValue(value); }
    }

    /// <summary>
    /// True only when the current node can have children and exactly one Windows node is selected.
    /// It is not stored, so selection changes raise it explicitly.
    /// </summary>
    public bool IsDefaultMode
    {
      get
      {
        return CurrentTreeItem != null &&
               CurrentTreeItem.Current.Type.CanHaveChildren() &&
               CurrentTreeItem.SelectedWindowsNodes.Count() == 1;
      }
    }

    public PatchSettingsItemViewModel Settings
    {
      get
      {
        return GetValue(new PatchSettingsItemViewModel(PatchSettings.GetDefault()));
      }
      set { SetValue(value); }

    }

    public ObservableCollection<AutoPatch> AutoPatchEntries
    {
      get { return _autoPatchEntries; }
    }


    #endregion

    #region ctor
    [ImportingConstructor]
    public PatchSettingsViewModel(IMessenger messenger, IViewSaveProxy saveProxy, IUIVisualizerService uiVisualizer, IAdminServiceSettings serviceSettings, IUISyncContext uiSync, IAdminServiceProvider adminService, IModuleContextService moduleService, IAdminSettings settings)
      : base(messenger, saveProxy, uiVisualizer, serviceSettings, adminService, moduleService, settings, uiSync, new PatchSettingsView())
    {
      ApplyCommand = new DelegateCommand(OnApply, o => IsWriteMode);
      // Applying for a group needs exactly one selected client, and that client must be an agent.
      ApplyClientForGroupCommand = new DelegateCommand(OnApplyGroup, o => IsWriteMode && CurrentTreeItem.SelectedClientTreeItems.Count == 1 && CurrentTreeItem.SelectedClientTreeItems.First().Type.IsAgent());
      // Applying to all is blocked when the current node is itself an agent.
      ApplyAllCommand = new DelegateCommand(OnApplyAll, o => IsWriteMode && !CurrentTreeItem.Current.Type.IsAgent());
      RejectCommand = new DelegateCommand(OnReject, o => IsWriteMode);
      CheckTrayIconCommand = new DelegateCommand(OnCheckTrayIcon);
      // Binds the view that was created in the base constructor call to this instance.
      View.DataContext = this;
    }
    #endregion

    #region public methods

    public override void SetChangeModuleMessage(RequestModuleChangeEvent e)
    {
      // The leave-module prompt is set only when edits would be lost: settings are loaded, the
      // page is writable and the diff between loaded and edited settings is non-null.
      if(OldSettings != null && IsWriteMode && ObjectComparer.CreateDiff(OldSettings.Settings, Settings.PatchSettings) != null)
      {
        _moduleService.ChangeModuleMessage = ResHelper<Res>.Get("Common.MsgTextSaveSettings");
      }
      else
      {
        // An empty message clears the prompt, so leaving the module asks nothing.
        _moduleService.ChangeModuleMessage = string.Empty;
      }
    }

    #endregion

    #region private method

    protected override void ApplyClientTreeSelection(ClientTreeSelectedEvent e)
    {
      // The selection counts as unsupported if any involved server lacks the Gdmsi6 capability or
      // any selected client is a Lima agent.
      IsUnsupportedClientSelected = e.Param.ServerNames.Any(s => !_serviceSettings.HasCapabilities(s, Capabilities.Gdmsi6)) || e.Param.SelectedClientTreeItems.Any(client => client.Type.IsLimaAgent());

      base.ApplyClientTreeSelection(e);

      // IsDefaultMode depends on the tree state updated by the base call, so it is raised only
      // after that call.
      NotifyPropertyChanged(nameof(IsDefaultMode));
    }

    private void OnCheckTrayIcon(object obj)
    {
      // A visible tray icon combined with patch requests that are anything but false counts as a
      // clash. The dialog makes the user resolve it: Yes hides the icon, and any other answer
      // turns patch requests off.
      if (Settings.TrayIconMode != TrayIconModeType.Hidden && Settings.AllowPatchRequests != false)
      {
        _uiVisualizer.ShowYesNo(ResHelper<Res>.Get("Common.msgTrayIcon"), CustomDialogIcons.Question, r =>
        {
          if (r == CustomDialogResults.Yes)
          {
            Settings.TrayIconMode = TrayIconModeType.Hidden;
          }
          else
          {
            Settings.AllowPatchRequests = false;
          }
        });
      }
    }

    /// <summary>
    /// Raises the properties that read OldSettings, Settings or ConflictingItems, which a load
    /// and a reset both change.
    /// </summary>
    private void NotifyConflictFlagsChanged()
    {
      NotifyPropertyChanged(nameof(IsSettingsEnabled),
                            nameof(IsActivatePatchManagementConflictVisible),
                            nameof(IsAllowPatchRejectsConflictVisible),
                            nameof(IsAllowPatchRequestsConflictVisible),
                            nameof(IsAutoPatchModeConflictVisible),
                            nameof(IsLockClientWhilePatchingConflictVisible),
                            nameof(IsNumberOfPatchRetriesConflictVisible),
                            nameof(IsTimeBetweenPatchRetriesConflictVisible));
    }

    protected override IEnumerable<Task> RefreshTask()
    {
      if (IsSelectionValid)
      {
        // Requests merged settings for all selected Windows nodes and names the current PpcgClient
        // node as the selected item.
        yield return _adminService.InvokeAsync<GetSettingsParam, GetPatchSettingsResult>(
          b => b.BeginGetPatchSettings, e => e.EndGetPatchSettings,
          new GetSettingsParam
          {
            AllItems = CurrentTreeItem.SelectedWindowsNodes.ToIDsParam(),
            SelectedItem = CurrentTreeItem.GetCurrent(NetgroupType.PpcgClient).IDParam
          },
          r =>
          {
            // A null result leaves the previous state on screen unchanged.
            if (r != null)
            {
              // The result is kept as it is for later diffing. The editable copy is a deep clone,
              // so edits never touch OldSettings.
              OldSettings = r;
              Settings = new PatchSettingsItemViewModel(r.Settings.DeepClone());
              _messenger.Publish(new ItemsEvent(-1,-1));
              // Each conflicting entry gets its server alias filled in from the admin settings
              // before it is shown; the entries are changed in place.
              ConflictingItems.ReplaceRange(r.ConflictingClients.Select(diff =>
                                                                      {
                                                                        diff.Alias = _adminSettings.GetServerAlias(diff.ServerName);
                                                                        return diff;
                                                                      }));
              NotifyConflictFlagsChanged();
            }
          }
          );
      }
      else
      {
        // The reset runs through the UI sync context. It clears the loaded state, so no later diff
        // is made against stale settings.
        yield return _uiSync.Execute(()=>
                                       {
                                         OldSettings = null;
                                         Settings = new PatchSettingsItemViewModel(PatchSettings.GetDefault());
                                         ConflictingItems.Clear();
                                         NotifyConflictFlagsChanged();
                                       });
      }
    }

    protected override IEnumerable<Task> ApplyTask(ApplyType applyType, IDsParam netgroupIDs = null)
    {
      PatchSettings payload = null;
      // Any apply type other than the default sends a full deep copy of the edited settings. The
      // default type sends only the changed fields.
      if (applyType != default(ApplyType))
      {
        payload = Settings.PatchSettings.DeepClone();
      }
      else
      {
        // This path reads OldSettings.Settings, so it relies on a prior successful load.
        payload = ObjectComparer.CreateDiff(OldSettings.Settings, Settings.PatchSettings);
      }
      // A null payload means nothing changed, so no request is sent and no reload follows.
      if (payload == null)
        yield break;
      // Targets come from the given IDs if any. Otherwise, All uses the current client's siblings,
      // and every other type uses the selected Windows nodes.
      var param = new ApplySettingsByIDParam<PatchSettings>
      {
        NetgroupIDs = netgroupIDs
                          ?? (applyType == ApplyType.All
                                ? CurrentTreeItem.ClientSiblings.ToIDsParam()
                                : CurrentTreeItem.SelectedWindowsNodes.ToIDsParam()),
        PayLoad = payload
      };
      yield return
        _adminService.InvokeAsync<ApplySettingsByIDParam<PatchSettings>>(b => b.BeginApplyPatchSettings, e => e.EndApplyPatchSettings, param);
      // Reloads after the apply so that OldSettings and the conflict list match what the server
      // now holds.
      yield return _adminService.InvokeAsync(RefreshTask(),() => { });
    }

    #endregion
  }
}
