/*
 * Backs the Postfix anti-spam settings page. RefreshTask loads settings for the selected Postfix
 * nodes and keeps the server copy in OldSettings. It also puts an editable deep clone in Settings.
 * ApplyTask compares the two to decide what to send, then refreshes so both match the server
 * again. The whitelist and blacklist dialogs edit the lists held in Settings, and each keeps a
 * newly added entry out of the opposite list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Controls.Resources;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services.UIVisualizerService;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Linux;
using Dalnolio.AntiVirus.Business.Admin.Module.ExchangeManager.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Module.Linux.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Module.Linux.Views;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Client;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Netgroups;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Events;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Extensions;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Linux.PresentationModels
{
  [Export(typeof (IPostfixAntiSpamViewModel))]
  [PartCreationPolicy(CreationPolicy.NonShared)]
  public sealed class PostfixAntiSpamViewModel : ViewManageable, IPostfixAntiSpamViewModel
  {
    PostfixAntiSpamSettingsViewModel _settings;

    [ImportingConstructor]
    public PostfixAntiSpamViewModel(IMessenger messenger, IViewSaveProxy saveProxy, IUIVisualizerService uiVisualizer, IAdminServiceSettings serviceSettings, IUISyncContext uiSync, IAdminServiceProvider adminService, IModuleContextService moduleService, IAdminSettings settings) : base(messenger, saveProxy, uiVisualizer, serviceSettings, adminService, moduleService, settings, uiSync, new PostfixAntiSpamView())
    {
      // Apply, Reject, Whitelist and Blacklist can run only while the view is in write mode.
      ApplyCommand = new DelegateCommand(OnApply, o => IsWriteMode);
      ApplyClientForGroupCommand = new DelegateCommand(OnApplyGroup, o => false);
      ApplyAllCommand = new DelegateCommand(OnApplyAll, o => false);
      RejectCommand = new DelegateCommand(OnReject, o => IsWriteMode);
      WhitelistCommand = new DelegateCommand(OnWhitelist, o => IsWriteMode);
      BlacklistCommand = new DelegateCommand(OnBlacklist, o => IsWriteMode);
      View.DataContext = this;
    }

    public ICommand AllowCommand { get; private set; }

    public ICommand BlacklistCommand { get; }

    public ICommand DenyCommand { get; private set; }

    public ICommand EditCommand { get; private set; }

    /// <summary>
    /// Each Is…ConflictVisible property is true only when server settings are loaded, that field's
    /// conflict flag is set, and the base class shows conflicting items. None of them raises a
    /// change notification itself; RefreshTask raises all of them after OldSettings changes.
    /// </summary>
    public bool IsEnableAntiSpamConflictVisible => OldSettings != null && OldSettings.EnableAntiSpamConflict && IsConflictingItemsVisible;

    public bool IsEnableBlacklistConflictVisible => OldSettings != null && OldSettings.EnableBlacklistConflict && IsConflictingItemsVisible;

    public bool IsEnableWhitelistConflictVisible => OldSettings != null && OldSettings.EnableWhitelistConflict && IsConflictingItemsVisible;

    public bool IsHighSpamActionConflictVisible => OldSettings != null && OldSettings.HighSpamActionConflict && IsConflictingItemsVisible;

    public bool IsHighSpamBodyConflictVisible => OldSettings != null && OldSettings.HighSpamBodyConflict && IsConflictingItemsVisible;

    public bool IsHighSpamSubjectConflictVisible => OldSettings != null && OldSettings.HighSpamSubjectConflict && IsConflictingItemsVisible;

    public bool IsLowSpamActionConflictVisible => OldSettings != null && OldSettings.LowSpamActionConflict && IsConflictingItemsVisible;

    public bool IsLowSpamBodyConflictVisible => OldSettings != null && OldSettings.LowSpamBodyConflict && IsConflictingItemsVisible;

    public bool IsLowSpamSubjectConflictVisible => OldSettings != null && OldSettings.LowSpamSubjectConflict && IsConflictingItemsVisible;

    public bool IsMediumSpamActionConflictVisible => OldSettings != null && OldSettings.MediumSpamActionConflict && IsConflictingItemsVisible;

    public bool IsMediumSpamBodyConflictVisible => OldSettings != null && OldSettings.MediumSpamBodyConflict && IsConflictingItemsVisible;

    public bool IsMediumSpamSubjectConflictVisible => OldSettings != null && OldSettings.MediumSpamSubjectConflict && IsConflictingItemsVisible;

    public bool IsReportHighSpamConflictVisible => OldSettings != null && OldSettings.ReportHighSpamConflict && IsConflictingItemsVisible;

    public bool IsReportLowSpamConflictVisible => OldSettings != null && OldSettings.ReportLowSpamConflict && IsConflictingItemsVisible;

    public bool IsReportMediumSpamConflictVisible => OldSettings != null && OldSettings.ReportMediumSpamConflict && IsConflictingItemsVisible;

    /// <summary>
    /// The last result read from the server, stored through the base property bag. It is the
    /// baseline for diffs and the source of the conflict flags. It is null when nothing was loaded
    /// or the server returned no settings.
    /// </summary>
    public GetPostfixAntiSpamSettingsResult OldSettings
    {
      get => GetValue<GetPostfixAntiSpamSettingsResult>(nameof (OldSettings)); 
      private set => SetValue(nameof (OldSettings), value); 
    }

    public PostfixAntiSpamSettingsViewModel Settings
    {
      get => _settings; 
      set
      {
        // A reference check, so assigning the same instance again raises no notification.
        if (!ReferenceEquals(value, _settings))
        {
          _settings = value;
          NotifyPropertyChanged(nameof (Settings));
        }
      }
    }

    public ICommand WhitelistCommand { get; }

    protected override bool IsSelectionValid
    {
      get
      {
        // The page counts as usable only if at least one Postfix node is selected. RefreshTask
        // uses this to choose between loading and resetting to defaults.
        return CurrentTreeItem.SelectedPostfixNodes.Any();
      }
    }

    public override void SetChangeModuleMessage(RequestModuleChangeEvent e)
    {
      // A non-null diff between the server copy and the edited copy means there are unsaved edits
      // in write mode. In that case the module-change prompt asks to save; otherwise it is
      // cleared.
      if (OldSettings != null && IsWriteMode && ObjectComparer.CreateDiff(OldSettings.Settings, Settings.Settings) != null)
      {
        _moduleService.ChangeModuleMessage = ResHelper<Res>.Get("Common.MsgTextSaveSettings");
      }
      else
      {
        _moduleService.ChangeModuleMessage = string.Empty;
      }
    }

    protected override IEnumerable<Task> ApplyTask(ApplyType applyType, IDsParam netgroupIDs = null)
    {
      PostfixAntiSpamSettings diff;
      // Group and all-clients applies always send the full settings. A default apply with no
      // server baseline does the same, since there is nothing to compare against. Only a default
      // apply with a baseline sends just the changed fields.
      if (applyType != ApplyType.Default || OldSettings == null)
      {
        diff = Settings.Settings.DeepClone();
      }
      else
      {
        diff = ObjectComparer.CreateDiff(OldSettings.Settings, Settings.Settings);
      }

      // A null diff means nothing was edited. The iterator then ends without calling the service
      // or refreshing.
      if (diff == null)
      {
        yield break;
      }

      // AllClients targets the current item's client siblings; any other type targets the selected
      // Postfix nodes. ApplyForGroup is true for every type except Default.
      ApplySettingsByIDParam<PostfixAntiSpamSettings> param = new ApplySettingsByIDParam<PostfixAntiSpamSettings>
      {
        NetgroupIDs = applyType == ApplyType.AllClients
          ? CurrentTreeItem.ClientSiblings.ToIDsParam()
          : CurrentTreeItem.SelectedPostfixNodes.ToIDsParam(),
        PayLoad = diff,
        ApplyForGroup = applyType != ApplyType.Default
      };
      yield return _adminService.InvokeAsync<ApplySettingsByIDParam<PostfixAntiSpamSettings>>((Func<IAdminServiceAsync, Func<ApplySettingsByIDParam<PostfixAntiSpamSettings>, AsyncCallback, object, IAsyncResult>>) (b => b.BeginApplyPostfixAntiSpamSettings), (Func<IAdminServiceAsync, Action<IAsyncResult>>) (e => e.EndApplyPostfixAntiSpamSettings), param, (Action) null);
      // Reloading after the apply replaces OldSettings with the server state. Later diffs then
      // start from what was just saved, and not from the previous baseline.
      yield return _adminService.InvokeAsync(RefreshTask(), () => {});
    }

    protected override IEnumerable<Task> RefreshTask()
    {
      if (IsSelectionValid)
      {
        // AllItems keeps only selected client tree items whose type lies on the Postfix path.
        // SelectedItem identifies the current node.
        yield return _adminService.InvokeAsync<GetSettingsParam, GetPostfixAntiSpamSettingsResult>((Func<IAdminServiceAsync, Func<GetSettingsParam, AsyncCallback, object, IAsyncResult>>) (b => b.BeginGetPostfixAntiSpamSettings), (Func<IAdminServiceAsync, Func<IAsyncResult, GetPostfixAntiSpamSettingsResult>>) (e => e.EndGetPostfixAntiSpamSettings), new GetSettingsParam
        {
          AllItems = CurrentTreeItem.SelectedClientTreeItems.Where(c => c.Type.IsOnPostfixPath()).ToIDsParam(),
          SelectedItem = CurrentTreeItem.Current.IDParam
        }, settings => {
          if (settings.Settings != null)
          {
            // Settings gets a deep clone, so UI edits never touch OldSettings.Settings. Without
            // the clone, CreateDiff would compare an object with itself and find no changes.
            Settings = new PostfixAntiSpamSettingsViewModel(settings.Settings.DeepClone());
            OldSettings = settings;
          }
          else
          {
            // With no settings returned, defaults are shown and OldSettings is cleared. The next
            // default apply therefore sends the full default settings rather than a diff.
            Settings = new PostfixAntiSpamSettingsViewModel(PostfixAntiSpamSettings.GetDefault());
            OldSettings = null;
          }
          if (settings.ConflictingClients != null)
          {
            ConflictingItems.ReplaceRange(settings.ConflictingClients.Select(diff => {
              // Each conflicting client is given the alias configured for its server name before
              // it is listed.
              diff.Alias = _adminSettings.GetServerAlias(diff.ServerName);
              return diff;
            }));
          }
          else
          {
            ConflictingItems.Clear();
          }
          // The conflict properties are computed from OldSettings, which was just replaced, so the
          // bindings must be told to re-read them.
          NotifyPropertyChanged( 
            nameof (IsSettingsEnabled),
            nameof (IsEnableAntiSpamConflictVisible),
            nameof (IsEnableBlacklistConflictVisible),
            nameof (IsEnableWhitelistConflictVisible),
            nameof (IsHighSpamActionConflictVisible),
            nameof (IsHighSpamBodyConflictVisible),
            nameof (IsHighSpamSubjectConflictVisible),
            nameof (IsLowSpamActionConflictVisible),
            nameof (IsLowSpamBodyConflictVisible),
            nameof (IsLowSpamSubjectConflictVisible),
            nameof (IsMediumSpamActionConflictVisible),
            nameof (IsMediumSpamBodyConflictVisible),
            nameof (IsMediumSpamSubjectConflictVisible),
            nameof (IsReportHighSpamConflictVisible),
            nameof (IsReportLowSpamConflictVisible),
            nameof (IsReportMediumSpamConflictVisible)
            );
        });
      }
      else
      {
        // With no valid selection, the page resets on the UI sync context: no baseline, default
        // settings and no conflicts. It raises the same notifications as a load.
        yield return _uiSync.Execute((Action) (() => {
          OldSettings = null;
          Settings = new PostfixAntiSpamSettingsViewModel(PostfixAntiSpamSettings.GetDefault());
          ConflictingItems.Clear();
          NotifyPropertyChanged(nameof (IsSettingsEnabled), nameof (IsEnableAntiSpamConflictVisible), nameof (IsEnableBlacklistConflictVisible), nameof (IsEnableWhitelistConflictVisible), nameof (IsHighSpamActionConflictVisible), nameof (IsHighSpamBodyConflictVisible), nameof (IsHighSpamSubjectConflictVisible), nameof (IsLowSpamActionConflictVisible), nameof (IsLowSpamBodyConflictVisible), nameof (IsLowSpamSubjectConflictVisible), nameof (IsMediumSpamActionConflictVisible), nameof (IsMediumSpamBodyConflictVisible), nameof (IsMediumSpamSubjectConflictVisible), nameof (IsReportHighSpamConflictVisible), nameof (IsReportLowSpamConflictVisible), nameof (IsReportMediumSpamConflictVisible));
        }));
      }
    }

    private void OnBlacklist(object obj)
    {
      // The dialog is initialised with the current blacklist and false; the whitelist handler
      // passes true.
      _uiVisualizer.ShowDialogModel<IDomainWhiteBlacklistDialogViewModel>(this, new DialogOptions
      {
        Title = ResHelper<Res>.Get("Common.Blacklist"),
        AllowResize = true,
        Init = o => (o as DomainWhiteBlacklistDialogViewModel).Init(Settings.BlacklistItems, false),
        Click = (o, b) =>
        {
          // A click that is not a commit returns true without changing any list.
          if (!b.IsCommit())
          {
            return true;
          }
          DomainWhiteBlacklistDialogViewModel viewModel = o as DomainWhiteBlacklistDialogViewModel;
          // The dialog's list replaces the whole blacklist. Entries flagged Added are then
          // collected, and any whitelist entry with the same text is marked Deleted. For example,
          // adding an entry to the blacklist that is already whitelisted flags the whitelisted
          // copy for removal.
          Settings.BlacklistItems.ReplaceRange(viewModel.ListItems);
          IEnumerable<string> items = viewModel.ListItems.Where(item => item.Added).Select(l => l.Entry);
          foreach (AntiSpamListItemViewModel antiSpamListItemViewModel in Settings.WhitelistItems.Where(item => items.Contains(item.Entry)))
          {
            antiSpamListItemViewModel.Deleted = true;
          }
          return true;
        }
      });
    }

    private void OnWhitelist(object obj)
    {
      _uiVisualizer.ShowDialogModel<IDomainWhiteBlacklistDialogViewModel>(this, new DialogOptions
      {
        Title = ResHelper<Res>.Get("Common.Whitelist"),
        AllowResize = true,
        Init = o => (o as DomainWhiteBlacklistDialogViewModel).Init(Settings.WhitelistItems, true),
        Click = (o, b) =>
        {
          if (!b.IsCommit())
          {
            return true;
          }
          DomainWhiteBlacklistDialogViewModel viewModel = o as DomainWhiteBlacklistDialogViewModel;
          // Mirror of the blacklist handler. The whitelist is replaced with the dialog's list, and
          // blacklist entries matching newly added whitelist entries are marked Deleted, so an
          // entry does not stay in both lists.
          Settings.WhitelistItems.ReplaceRange(viewModel.ListItems);
          IEnumerable<string> items = viewModel.ListItems.Where(item => item.Added).Select(l => l.Entry);
          foreach (AntiSpamListItemViewModel antiSpamListItemViewModel in Settings.BlacklistItems.Where(item => items.Contains(item.Entry)))
          {
            antiSpamListItemViewModel.Deleted = true;
          }
          return true;
        }
      });
    }
  }
}
