/*
 * Backs the e-mail protection settings page. RefreshTask loads the settings of the selected nodes
 * from the admin service, or defaults when the selection is empty or uninitialized. It keeps the
 * loaded result in OldSettings and an editable copy in Settings. ApplyTask sends the edited
 * settings, plus their diff against OldSettings, to the chosen target nodes and then reloads. The
 * conflict-visibility flags, the engine list and the info text are all derived from these two
 * objects, so each reload re-raises them.
 */
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Events;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Extensions;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services.UIVisualizerService;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Client;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Netgroups;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Settings;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Module.Settings.Misc;
using Dalnolio.AntiVirus.Business.Admin.Module.Settings.Resources;
using Dalnolio.AntiVirus.Business.Admin.Module.Settings.ViewModels;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabNetgroup;
using ClientParamEMailOptionsModusDLType = Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Protection.ClientParamEMailOptionsModusDLType;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Input;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Settings.PresentationModels
{
  /// <summary>
  /// MEF builds a new instance for each import, so every page gets its own engine list, which
  /// TreatAsCloseGap edits.
  /// </summary>
  [PartCreationPolicy(CreationPolicy.NonShared)]
  [Export(typeof(IEMailViewModel))]
  public sealed class EMailViewModel : ViewManageable, IEMailViewModel, IAttachable
  {
    private readonly ComboboxEntrys _comboboxEntries = new ComboboxEntrys();
    /// <summary>
    /// Holds the fixed choices for the mail-action combobox, exposed through EMailActionTypeEntrys.
    /// </summary>
    private readonly ObservableCollectionEx<EMailOptionsActionType> _eMailAction = new ObservableCollectionEx<EMailOptionsActionType>(ComboboxEntrys.Values<EMailOptionsActionType>());
    private EMailSettingsItemViewModel _eMailSettings;
    /// <summary>
    /// Engine choices shown through EMailEngineEntries; TreatAsCloseGap adds or removes CloseGap
    /// here at run time.
    /// </summary>
    private readonly System.Collections.ObjectModel.ObservableCollection<Database.Infrastructure.ClientParamEMailOptionsEnginesType> _eMailEngines = ComboboxEntrys.Values<Database.Infrastructure.ClientParamEMailOptionsEnginesType>();

    public ICommand OutbreakShieldSettingsCommand { get; private set; }
    public ICommand PortSettingsCommand { get; private set; }
    public ICommand UIUpdateSettingsCommand { get; private set; }

    [ImportingConstructor]
    public EMailViewModel(IMessenger messenger, IViewSaveProxy saveProxy, IUIVisualizerService uiVisualizer, IAdminServiceSettings serviceSettings,
      IUISyncContext uiSync, IAdminServiceProvider adminService, IModuleContextService moduleService, IAdminSettings settings)
      : base(messenger, saveProxy, uiVisualizer, serviceSettings, adminService, moduleService, settings, uiSync, new Views.EMailView())
    {
      OutbreakShieldSettingsCommand = new DelegateCommand(OnOutbreakShieldSettings);
      PortSettingsCommand = new DelegateCommand(OnPortSettings);
      UIUpdateSettingsCommand = new DelegateCommand(UIUpdateSettings);
      // Apply and Reject need write mode. ApplyClientForGroup is enabled only on an agent node,
      // and ApplyAll only on a non-agent node, so at most one of the two is active at a time.
      ApplyCommand = new DelegateCommand(OnApply, CanAreAllSame);
      ApplyClientForGroupCommand = new DelegateCommand(OnApplyGroup, CanAreServerNodesOfSameType);
      ApplyAllCommand = new DelegateCommand(OnApplyAll, CanAreClientNodesOfSameType);
      RejectCommand = new DelegateCommand(CancelSettings, CanSetRecommended);
      // Binds the view created in the base constructor call to this view model.
      View.DataContext = this;
    }

    public bool IsLinuxClientSelected
    {
      get => GetValue<bool>(nameof(IsLinuxClientSelected));
      private set => SetValue(nameof(IsLinuxClientSelected), value);
    }
    public bool IsOnlyLinuxClientSelected
    {
      get => GetValue<bool>(nameof(IsOnlyLinuxClientSelected));
      private set => SetValue(nameof(IsOnlyLinuxClientSelected), value);
    }
    public bool IsWindowsLightAgentSelected
    {
      get => GetValue<bool>(nameof(IsWindowsLightAgentSelected));
      private set => SetValue(nameof(IsWindowsLightAgentSelected), value);
    }
    public string StatusText
    {
      get => GetValue<string>(nameof(StatusText), string.Empty);
      private set => SetValue(nameof(StatusText), value);
    }
    /// <summary>
    /// True only when the current node can have children and exactly one Windows/Linux/Mac node is
    /// selected.
    /// </summary>
    public bool IsDefaultMode => CurrentTreeItem != null && CurrentTreeItem.Current.Type.CanHaveChildren() && CurrentTreeItem.SelectedWindowsLinuxMacNodes.Count() == 1;
    public bool TreatAsCloseGap
    {
      get => GetValue<bool>(nameof(TreatAsCloseGap));
      set
      {
        // The body runs only when SetValue reports a changed value, so setting the same value
        // again leaves the engine list alone.
        if (SetValue(nameof(TreatAsCloseGap), value))
        {
          // Turning the flag on removes CloseGap as a choice. A current CloseGap selection is
          // first moved to Both, so the combobox is never left bound to an entry that is gone.
          if (TreatAsCloseGap && _eMailEngines.Contains(ClientParamEMailOptionsEnginesType.CloseGap))
          {
            if (Settings.MailEngine == ClientParamEMailOptionsEnginesType.CloseGap)
              Settings.MailEngine = ClientParamEMailOptionsEnginesType.Both;
            _eMailEngines.Remove(ClientParamEMailOptionsEnginesType.CloseGap);
          }
          // Turning the flag off puts CloseGap back at the end of the list.
          if (!TreatAsCloseGap && !_eMailEngines.Contains(ClientParamEMailOptionsEnginesType.CloseGap))
            _eMailEngines.Add(ClientParamEMailOptionsEnginesType.CloseGap);
        }
      }
    }

    /// <summary>
    /// A selection counts as valid when at least one selected node has an initialized type; an
    /// empty selection is invalid.
    /// </summary>
    protected override bool IsSelectionValid => CurrentTreeItem.SelectedWindowsLinuxMacNodes.Any(item => item.Type != NetgroupType.Uninitialized);
    /// <summary>
    /// Each conflict marker is shown only when settings are loaded, the server flagged that field
    /// as differing between the selected clients, and conflicting items are visible. All of them
    /// are false after an invalid-selection reset, because OldSettings is null.
    /// </summary>
    public bool IsMailProtectionEnabledConflictVisible => OldSettings != null && OldSettings.MailProtectionEnabledConflict && IsConflictingItemsVisible;
    public bool IsAddReportInfectedConflictVisible => OldSettings != null && OldSettings.AddReportInfectedConflict && IsConflictingItemsVisible;
    public bool IsAddReportOutgoingConflictVisible => OldSettings != null && OldSettings.AddReportOutgoingConflict && IsConflictingItemsVisible;
    public bool IsMailActionConflictVisible => OldSettings != null && OldSettings.MailActionConflict && IsConflictingItemsVisible;
    public bool IsMailEngineConflictVisible => OldSettings != null && OldSettings.MailEngineConflict && IsConflictingItemsVisible;
    public bool IsMailProxyConflictVisible => OldSettings != null && OldSettings.MailProxyConflict && IsConflictingItemsVisible;
    public bool IsMailProxyHasConflictVisible => OldSettings != null && OldSettings.MailProxyHasConflict && IsConflictingItemsVisible;
    public bool IsMailUserNotifyConflictVisible => OldSettings != null && OldSettings.MailUserNotifyConflict && IsConflictingItemsVisible;
    public bool IsOutbreakShieldConflictVisible => OldSettings != null && OldSettings.OutbreakShieldConflict && IsConflictingItemsVisible;
    public bool IsOutlookPluginConflictVisible => OldSettings != null && OldSettings.OutlookPluginConflict && IsConflictingItemsVisible;
    public bool IsScanOutgoingConflictVisible => OldSettings != null && OldSettings.ScanOutgoingConflict && IsConflictingItemsVisible;
    public bool IsScanReceivedConflictVisible => OldSettings != null && OldSettings.ScanReceivedConflict && IsConflictingItemsVisible;

    public GetEMailSettingsResult OldSettings
    {
      get => GetValue<GetEMailSettingsResult>(nameof(OldSettings));
      private set => SetValue(nameof(OldSettings), value);
    }
    public EMailSettingsItemViewModel Settings
    {
      get => _eMailSettings;
      set
      {
        // Compares references, so only a new instance raises the change. Edits made inside
        // EMailSettings need an explicit NotifyPropertyChanged(nameof(Settings)).
        if (value != _eMailSettings)
        {
          _eMailSettings = value;
          NotifyPropertyChanged(nameof(Settings));
        }
      }
    }

    public override void SetChangeModuleMessage(RequestModuleChangeEvent e)
    {
      // Cleared first, so the leave-page prompt appears only when the checks below find a real
      // difference.
      _moduleService.ChangeModuleMessage = string.Empty;
      // Read-only mode or an unloaded page never asks to save; otherwise a non-null diff between
      // loaded and edited settings sets the save prompt.
      if (OldSettings != null && IsWriteMode)
      {
        var diff = ObjectComparer.CreateDiff(OldSettings.Settings, Settings.EMailSettings);
        if (diff != null)
          _moduleService.ChangeModuleMessage = ResHelper<Res>.Get("EMailView.MsgTextSaveEMailSettings");
      }
    }

    /// <summary>
    /// Raises the properties that read OldSettings, Settings or ConflictingItems, which a load
    /// and a reset both change.
    /// </summary>
    private void NotifyConflictFlagsChanged()
    {
      NotifyPropertyChanged(nameof(MailHttpProxyInfoText), "MailProxyInfoText",
           "IsSettingsEnabled",
           nameof(IsAddReportInfectedConflictVisible),
           nameof(IsAddReportOutgoingConflictVisible),
           nameof(IsMailActionConflictVisible),
           nameof(IsMailEngineConflictVisible),
           nameof(IsMailProxyConflictVisible),
           nameof(IsMailProxyHasConflictVisible),
           nameof(IsMailUserNotifyConflictVisible),
           nameof(IsOutbreakShieldConflictVisible),
           nameof(IsOutlookPluginConflictVisible),
           nameof(IsScanOutgoingConflictVisible),
           nameof(IsScanReceivedConflictVisible),
           nameof(IsMailProtectionEnabledConflictVisible));
    }

    /// <summary>
    /// Yields a single task. For a valid selection it is the server fetch, whose callback fills the
    /// page. Otherwise it is a reset to default settings run through the UI sync context.
    /// </summary>
    protected override System.Collections.Generic.IEnumerable<System.Threading.Tasks.Task> RefreshTask()
    {
      if (IsSelectionValid)
        yield return _adminService.InvokeAsync<GetSettingsParam, GetEMailSettingsResult>(adminService => adminService.BeginGetEMailSettings, adminService => adminService.EndGetEMailSettings,
          new GetSettingsParam
          {
            AllItems = CurrentTreeItem.SelectedWindowsLinuxMacNodes.ToIDsParam(),
            SelectedItem = CurrentTreeItem.GetCurrent(NetgroupType.Endpoint).IDParam
          }, r =>
           {
             if (r != null)
             {
               OldSettings = r;
               // Builds the editable Settings from a new EMailSettings made from r.Settings.
               // OldSettings keeps the result as loaded, which the diffs in SetChangeModuleMessage
               // and ApplyTask compare against.
               Settings = new EMailSettingsItemViewModel(new Database.Infrastructure.EMailSettings(r.Settings));
               StatusText = r.SettingsApplied ? ResHelper<Controls.Resources.Res>.Get("Common.MsgSettingsAllApply")
                 : ResHelper<Controls.Resources.Res>.Get("Common.MsgSettingsNotAllApply");

               // Each conflicting client is given its server alias before it is added to the list.
               ConflictingItems.ReplaceRange(r.ConflictingClients
                .Select(diff =>
                 {
                   diff.Alias = _adminSettings.GetServerAlias(diff.ServerName);
                   return diff;
                 }));
               // Settings is assigned before this line, so any CloseGap-to-Both remap in the
               // setter acts on the newly loaded settings.
               TreatAsCloseGap = r.TreatAsCloseGap;
               // Repeats the remap for the case where TreatAsCloseGap was already true. The setter
               // then sees no change and does nothing, but a freshly loaded CloseGap engine still
               // has to become Both.
               if (TreatAsCloseGap && Settings.MailEngine == ClientParamEMailOptionsEnginesType.CloseGap)
                 Settings.MailEngine = ClientParamEMailOptionsEnginesType.Both;
               // Runs last so the bindings read the new OldSettings, Settings and conflict list
               // together.
               NotifyConflictFlagsChanged();
             }
           });
      else
        yield return _uiSync.Execute(() =>
        {
          // Clearing OldSettings turns off every conflict marker and the save prompt.
          OldSettings = null;
          Settings = new EMailSettingsItemViewModel(Database.Infrastructure.EMailSettings.GetDefault());
          ConflictingItems.Clear();
          NotifyConflictFlagsChanged();
        });
    }

    protected override System.Collections.Generic.IEnumerable<System.Threading.Tasks.Task> ApplyTask(ApplyType applyType, IDsParam netgroupIDs = null)
    {
      // Nothing is sent, and no reload happens, when the editable copy has no settings.
      var settings = Settings.EMailSettings;
      if (settings != null)
      {
        // Explicit IDs win. Otherwise ApplyClientForGroup targets the current item's siblings,
        // and any other type targets the selected nodes.
        var netGroupIDs = netgroupIDs ??
          (applyType == ApplyType.ApplyClientForGroup ? CurrentTreeItem.ClientSiblings.ToIDsParam() : CurrentTreeItem.SelectedWindowsLinuxMacNodes.ToIDsParam());

        // Sends the new settings together with their diff from the loaded ones and the current
        // node's name and type.
        yield return _adminService.InvokeAsync(adminService => adminService.BeginApplyEMailSettings, adminService => adminService.EndApplyEMailSettings,
          new ApplySettingsByIDParam<EMailSettingsWithAuditing>
          {
            NetgroupIDs = netGroupIDs,
            PayLoad = new EMailSettingsWithAuditing
            {
              EmailSettings = settings,
              DiffEmailSettings = ObjectComparer.CreateDiff(OldSettings.Settings, Settings.EMailSettings),
              CurrentNode = CurrentTreeItem.Current.Name,
              CurrentNodeType = CurrentTreeItem.Current.Type,
              GroupNetgroupId = ((netgroupIDs?.Count() ?? 0) == 0) ? CurrentTreeItem.Current.ID : -1
            },
            ApplyForGroup = applyType != default(ApplyType)
          });

        // Reloads after the apply so OldSettings matches what was just written and the diff starts
        // empty again.
        yield return _adminService.InvokeAsync(RefreshTask(), () => { });
      }
    }

    /// <summary>
    /// Opens the HTTP proxy dialog on a copy of the signature-download settings, made as a new
    /// MailSignatureDownloadParam, so a cancelled dialog leaves Settings untouched.
    /// </summary>
    private void OnOutbreakShieldSettings(object obj)
    {
      _uiVisualizer.ShowDialogModel<IHttpProxyDialogViewModel>(this, new DialogOptions
      {
        Title = ResHelper<Res>.Get("HttpProxyDialog.lblDlgTitel"),
        Init = (l) =>
        {
          (l as HttpProxyDialogViewModel).EMailModusDLEntrys = EMailModusDLEntrys;
          (l as HttpProxyDialogViewModel).MailSignatureDownload = new MailSignatureDownloadParam(Settings.EMailSettings.MailSignatureDownloadSettings);
        },
        Click = (o, b) =>
        {
          var dlg = (o as HttpProxyDialogViewModel);
          // Closing without commit keeps the old values. Returning true in both branches lets the
          // dialog close either way.
          if (!b.IsCommit())
            return true;
          Settings.EMailSettings.MailSignatureDownloadSettings = dlg.MailSignatureDownload;
          // Only the summary text derives from the signature-download settings, so only it is
          // re-raised.
          NotifyPropertyChanged(nameof(MailHttpProxyInfoText));
          return true;
        }
      });
    }
    /// <summary>
    /// Edits the mail port settings in a dialog initialized from the current values; they are
    /// written back only on commit.
    /// </summary>
    private void OnPortSettings(object obj)
    {
      _uiVisualizer.ShowDialogModel<IMailProxyDialogViewModel>(this, new DialogOptions
      {
        Title = ResHelper<Res>.Get("MailProxyDialog.lblDlgTitel"),
        Init = (l) =>
        {
          (l as IMailProxyDialogViewModel).InitView(new MailPortViewOptions(Settings.EMailSettings.MailPortSettings));
        },
        Click = (o, b) =>
        {
          var dlg = (o as MailProxyDialogViewModel);
          if (!b.IsCommit())
            return true;
          Settings.EMailSettings.MailPortSettings = dlg.MailProtocol;
          // The port settings are replaced inside the same Settings object, so the whole Settings
          // binding is re-raised to make the view re-read them.
          NotifyPropertyChanged(nameof(Settings));
          return true;
        }
      });
    }

    /// <summary>
    /// Discards unsaved edits by reloading from the server. The busy state and the save prompt are
    /// cleared only in the completion callback, after the reload finishes.
    /// </summary>
    private void CancelSettings(object obj)
    {
      IsBusy = true;
      _adminService.InvokeAsync(RefreshTask(), () =>
      {
        IsBusy = false;
        _moduleService.ChangeModuleMessage = string.Empty;
      });
    }

    private void UIUpdateSettings(object obj)
    {
      // Re-raises Settings so bindings re-read values changed inside the same object.
      NotifyPropertyChanged(nameof(Settings));
    }

    public string MailHttpProxyInfoText
    {
      get
      {
        // A missing Settings, inner settings or download settings gives an empty summary.
        if (Settings == null)
          return string.Empty;
        else if (Settings.EMailSettings == null)
          return string.Empty;
        else if (Settings.EMailSettings.MailSignatureDownloadSettings == null)
          return string.Empty;
        StringBuilder result = new StringBuilder();
        string strValue = string.Empty;
        // Mixed values across the selected nodes show the undefined text instead of a mode.
        if (Settings.EMailSettings.MailSignatureDownloadSettings.HasUndef)
        {
          result.Append(ResHelper<Res>.Get("Common.Undef"));
        }
        else if (Settings.EMailSettings.MailSignatureDownloadSettings != null)
        {
          // A null mode leaves the summary empty.
          if (Settings.EMailSettings.MailSignatureDownloadSettings.ModusDL.HasValue)
          {
            switch (Settings.EMailSettings.MailSignatureDownloadSettings.ModusDL.GetValueOrDefault())
            {
              case ClientParamEMailOptionsModusDLType.NoDownload:
                result.Append(ResHelper<Res>.Get("HttpProxyDialog.strNoSigLoad"));
                break;
              case ClientParamEMailOptionsModusDLType.Interval:
                // An interval of 1 uses the dedicated hourly text. Any other value, for example 4,
                // is inserted into the interval format string. A null interval reads as 0 here and
                // so also takes the format branch.
                if (Settings.EMailSettings.MailSignatureDownloadSettings.IntervalDL.GetValueOrDefault() == 1)
                  strValue = ResHelper<Res>.Get("HttpProxyDialog.strFormatSigLoadIntervalHourly");
                else
                  strValue = string.Format(CultureInfo.CurrentCulture, ResHelper<Res>.Get("HttpProxyDialog.strFormatSigLoadInterval"), Settings.EMailSettings.MailSignatureDownloadSettings.IntervalDL);
                result.Append(strValue);
                break;
              case ClientParamEMailOptionsModusDLType.Auto:
                result.Append(ResHelper<Res>.Get("HttpProxyDialog.strSigLoadAuto"));
                break;
            }
          }
        }
        return result.ToString();
      }
    }
    public ObservableCollection<ClientParamEMailOptionsModusDLType> EMailModusDLEntrys => _comboboxEntries.EMailModusDL;
    public ObservableCollectionEx<EMailOptionsActionType> EMailActionTypeEntrys => _eMailAction;
    public ObservableCollection<ClientParamEMailOptionsEnginesType> EMailEngineEntries => _eMailEngines;

    public Visibility IsSelectEngineVisible
    {
      get
      {
        Visibility result = Visibility.Visible;
        // Hidden only when every server of the selection is single-engine. An empty server list
        // also hides it, because All is true on an empty sequence. With no tree item it stays
        // visible.
        if (CurrentTreeItem != null && CurrentTreeItem.ServerNames.All(item => _serviceSettings.Server[item].IsSingleEngine))
          result = Visibility.Collapsed;
        return result;
      }
    }
    /// <summary>
    /// A missing tree item or current node counts as neither a light agent nor an RSS node, so
    /// engine selection stays enabled.
    /// </summary>
    public bool IsLightAgent => CurrentTreeItem?.Current?.Type.IsLightAgent() ?? false;
    public bool IsRssNode => CurrentTreeItem?.Current?.Type.IsRssNode() ?? false;
    public bool IsEngineSelectionEnabled => !IsLightAgent && !IsRssNode;

    private bool CanAreAllSame(object o) => IsWriteMode;
    private bool CanAreServerNodesOfSameType(object o) => IsWriteMode && CurrentTreeItem.Current.Type.IsAgent();
    private bool CanAreClientNodesOfSameType(object o) => IsWriteMode && !CurrentTreeItem.Current.Type.IsAgent();
    private bool CanSetRecommended(object o) => IsWriteMode;
  }
}
