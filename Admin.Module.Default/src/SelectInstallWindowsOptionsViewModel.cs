/*
 * Holds the options for building an install package: source server, language, default group and
 * trust validity. Init or InitFromServers fills the server or language list first. Choosing a
 * server loads that server's installed languages and enables the folder command. The folder
 * command opens a client selector for the selected server and TenantId, and a valid committed
 * group writes both the raw and the localized path. IsValid checks the language and group rules,
 * except for non-Windows packages.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Controls.Resources;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Netgroups;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Extensions;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services.UIVisualizerService;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using DelegateCommand = Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition.DelegateCommand;
using Res = Dalnolio.AntiVirus.Business.Admin.Module.Default.Resources.Res;


namespace Dalnolio.AntiVirus.Business.Admin.Module.Default.ViewModels
{
  public class SelectInstallWindowsOptionsViewModel : ValidationViewModel
  {
    private readonly IAdminServiceProvider _adminService;
    private readonly IAdminServiceSettings _serviceSettings;

    private readonly IAdminSettings _settings;
    private readonly IUIVisualizerService _uiVisualizer;

    private long? _tenantId;

    public SelectInstallWindowsOptionsViewModel(IAdminSettings settings, IAdminServiceProvider adminService,
      IUIVisualizerService uiVisualizer, IAdminServiceSettings serviceSettings)
    {
      _adminService = adminService;
      _settings = settings;
      _uiVisualizer = uiVisualizer;
      _serviceSettings = serviceSettings;
      // Choosing a group needs a server to query, so the command stays disabled while
      // SelectedServer is empty; the SelectedServer setter re-raises CanExecute.
      SelectFolderCommand = new DelegateCommand(OnSelectFolder, _ => !string.IsNullOrEmpty(SelectedServer));
      // Group path rule: double quotes must come in pairs, and there may be no leading, trailing
      // or doubled slash. "A/B" passes, while "/A", "A/" and "A//B" fail, and so does a path with
      // three quote marks.
      AddRule(nameof(DefaultGroup), new ValidateRule(
        () => DefaultGroup.Count(c => c.Equals('"')) % 2 == 0
              && !DefaultGroup.StartsWith("/", StringComparison.InvariantCulture)
              && !DefaultGroup.EndsWith("/", StringComparison.InvariantCulture)
              && !DefaultGroup.Contains("//", StringComparison.InvariantCulture)));
    }

    public ObservableCollection<string> ServerNames { get; } = new ObservableCollectionEx<string>();
    public ObservableCollectionEx<string> LanguageCodes { get; } = new ObservableCollectionEx<string>();
    public ICommand SelectFolderCommand { get; }


    [LocalizableRequired(typeof(Controls.Resources.Res), "Common.ChooseLanguage")]
    public string SelectedLanguageCode
    {
      get => GetValue<string>();
      set => SetValue(value);
    }

    public bool ShowPackageOptions
    {
      get => GetValue<bool>();
      set => SetValue(value);
    }

    public bool IsWindowsInstaller
    {
      get => GetValue<bool>();
      set => SetValue(value);
    }

    public bool AllowServerSelection
    {
      get => GetValue<bool>();
      set => SetValue(value);
    }

    [Rule(typeof(Controls.Resources.Res), "Common.InvalidGroupFormat")]
    public string DefaultGroup
    {
      get => GetValue(string.Empty);
      set => SetValue(value);
    }

    public string LocalizedDefaultGroup
    {
      get => GetValue(string.Empty);
      set => SetValue(value);
    }

    /// <summary>
    /// Derived from ValidDays, where any value above zero means limited. Turning it off stores 0.
    /// Turning it on restores 30 only when the count is 0, so an existing count such as 14 is kept.
    /// </summary>
    public bool LimitTrustPeriod
    {
      get => ValidDays > 0;
      set
      {
        if (value == false)
        {
          ValidDays = 0;
        }
        else
        {
          if (ValidDays == 0)
            ValidDays = 30;
        }
      }
    }

    public int ValidDays
    {
      // Defaults to 30 days until a value is set; 0 means no limit, as LimitTrustPeriod reads it.
      get => GetValue(30);
      set => SetValue(value);
    }

    public string SelectedServer
    {
      get => GetValue(string.Empty);
      set
      {
        // Stops when SetValue reports no change or the name is blank, so reselecting the same
        // server does not reload its languages.
        if (!SetValue(value) || string.IsNullOrWhiteSpace(value))
        {
          return;
        }

        // Indexes the server settings by name, so the name must exist as a key in Server; the list
        // is replaced as a whole.
        LanguageCodes.ReplaceRange(_serviceSettings.Server[value].InstalledLanguages);
        if (LanguageCodes.Count > 0)
        {
          // Prefers the UI language with underscores turned into hyphens, matched
          // case-insensitively: a UiLanguage of en_us selects "en-US". With no match, the first
          // installed language is chosen.
          SelectedLanguageCode = LanguageCodes.FirstOrDefault(l => l.Equals(_settings.UiLanguage.Replace('_', '-'), StringComparison.OrdinalIgnoreCase)) ?? LanguageCodes.First();
        }
        SelectFolderCommand.RaiseCanExecuteChanged();
      }
    }

    public void Init(System.Collections.Generic.IEnumerable<string> languageCodes = null, bool showValidity = false, bool windows = true)
    {
      ShowPackageOptions = showValidity;
      IsWindowsInstaller = windows;

      // With no languages given, the list comes from the configured servers. The first server is
      // selected, which loads its languages through the SelectedServer setter.
      if (languageCodes == null || !languageCodes.Any())
      {
        ServerNames.ReplaceRange(_settings.ServerData.Select(s => s.Server));
        SelectedServer = ServerNames.FirstOrDefault();
        AllowServerSelection = true;
      }
      else
      {
        // Given languages fix the choice and hide server selection; SelectedServer is not set in
        // this branch.
        LanguageCodes.ReplaceRange(languageCodes);

        AllowServerSelection = false;
        
        SelectedLanguageCode = LanguageCodes.FirstOrDefault(l => l.Equals(_settings.UiLanguage.Replace('_', '-'), StringComparison.OrdinalIgnoreCase)) ?? LanguageCodes.First();
      }
    }

    public bool IsValid()
    {
      // Validate runs for both properties every time; a non-Windows package still counts as valid
      // even if they fail.
      return Validate(nameof(SelectedLanguageCode), nameof(DefaultGroup)) || IsWindowsInstaller == false;
    }

    public long? TenantId
    {
      get => _tenantId;
      set
      {
        // Only a real tenant change clears both group paths.
        if (_tenantId == value)
          return;
        _tenantId = value;
        DefaultGroup = "";
        LocalizedDefaultGroup = "";
      }
    }

    /// <summary>
    /// Opens the client selector as a modal dialog. Its Click handler checks the committed
    /// selection, and its Init loads groups for the current server and tenant.
    /// </summary>
    private void OnSelectFolder(object obj)
    {
      _uiVisualizer.ShowDialogModel<Controls.ViewModels.IClientSelectorDialogViewModel>(this,
        new DialogOptions
        {
          Title = ResHelper<Res>.Get("CreateInstallPackageDialog.SelectAdGroupDialogTitle"),
          Click = (o, b) =>
          {
            // A click that is not a commit returns true and leaves the group unchanged.
            if (!b.IsCommit())
            {
              return true;
            }

            // The selection must exist and its item type must pass IsValidInstallPackageGroup;
            // otherwise an error is shown and false is returned.
            if (!(o is Controls.ViewModels.IClientSelectorDialogViewModel vm) || vm.SelectedItem is null
                || !vm.SelectedItem.Item.Type.IsValidInstallPackageGroup())
            {
              _uiVisualizer.ShowError(
                ResHelper<Res>.Get("CreateInstallPackageDialog.InvalidSelectedGroup"));
              return false;
            }

            // Both path forms are stored. The DefaultGroup rule validates the raw one, and the
            // other comes from GetPathToRoot(true).
            DefaultGroup = vm.SelectedItem.GetPathToRoot();
            LocalizedDefaultGroup = vm.SelectedItem.GetPathToRoot(true);
            return true;
          },
          Init = o =>
          {
            // Queries only the selected server, limited to the four listed netgroup types and to
            // TenantId. If the dialog is not the expected type, the task argument is null.
            _adminService.InvokeAsync((o as
                Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels.IClientSelectorDialogViewModel)
              ?.InitTaskWithTenant(
                new System.Collections.Generic.List<string> { this.SelectedServer },
                new System.Collections.Generic.List<Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabNetgroup.NetgroupType>
                {
                  Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabNetgroup.NetgroupType.ActiveDirectory,
                  Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabNetgroup.NetgroupType.DefinedUsers,
                  Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabNetgroup.NetgroupType.DefinedComputers,
                  Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabNetgroup.NetgroupType.InstallIntoTenantDummy,
                }, false, true, this.TenantId), null);
          }
        });
    }

    /// <summary>
    /// Works like Init's server branch, but takes its server list from the caller instead of the
    /// configured ServerData.
    /// </summary>
    public void InitFromServers(System.Collections.Generic.IEnumerable<string> list, bool showValidity=false,
      bool windows=true)
    {
      this.ShowPackageOptions = showValidity;
      this.IsWindowsInstaller = windows;

      this.ServerNames.ReplaceRange(list);
      this.SelectedServer = this.ServerNames.FirstOrDefault();
      this.AllowServerSelection = true;
    }
  }
}
