/*
 * Drives a paged dialog that collects login data for one or more servers and adds them to the
 * saved settings. Each page is a LoginDataViewModel. Forward validates the current page and
 * appends a fresh integrated-login page when moving past the last one, while back only steps the
 * index. Finish validates the current page, then runs FinishTask through the admin service with
 * IsBusy set until it completes. Any admin service event that is not a success closes the dialog
 * with a false result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Events;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Extensions;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Module.Default.Dialogs;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;
using System.ComponentModel.Composition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services.UIVisualizerService;


namespace Dalnolio.AntiVirus.Business.Admin.Module.Default.ViewModels
{
  [Export(typeof(IServerSetupAgentDialogViewModel))]
  [PartCreationPolicy(CreationPolicy.NonShared)]
  public class ServerSetupAgentDialogViewModel : ViewDialogModelBase, IServerSetupAgentDialogViewModel
  {
    private readonly IMessenger _messenger;
    private readonly IAdminServiceProvider _adminService;
    private readonly IUIVisualizerService _uiVisualizer;
    private readonly IAdminServiceSettings _serviceSettings;
    private readonly IAdminSettings _settings;

    public ICommand OnBackCommand { get; }
    public ICommand OnForwardCommand { get; }
    public ICommand OnFinishCommand { get; }
    public ICommand OnCancelCommand { get; }
    public Control View { get; }
    public bool IsBusy { get => GetValue<bool>(); set => SetValue(value); }

    /// <summary>
    /// Setting the page also notifies SelectedContent, which indexes LoginItems, so SelPage must
    /// stay between 0 and Count-1.
    /// </summary>
    public int SelPage { get => GetValue(0); set { SetValue(value); NotifyPropertyChanged(nameof(SelectedContent)); } }

    public LoginDataViewModel SelectedContent => LoginItems[SelPage];

    public ObservableCollectionEx<LoginDataViewModel> LoginItems { get; }

    public IEnumerable<LoginAuthMode> LoginAuthItems { get; }

    [ImportingConstructor]
    public ServerSetupAgentDialogViewModel(IMessenger messenger, IAdminServiceProvider adminService, IUIVisualizerService uiVisualizer, IAdminServiceSettings serviceSettings, IAdminSettings settings)
    {
      // Starts with one page so that SelectedContent is valid for SelPage 0.
      LoginItems =
        new ObservableCollectionEx<LoginDataViewModel>
        {
          new LoginDataViewModel(new LoginData{ AuthMode = LoginAuthMode.Integrated, SavePassword = true, Password = string.Empty })
        };
      LoginAuthItems = new List<LoginAuthMode>{LoginAuthMode.Integrated, LoginAuthMode.UsernamePassword}; 
      
      _messenger = messenger;
      _adminService = adminService;
      _uiVisualizer = uiVisualizer;
      _serviceSettings = serviceSettings;
      _settings = settings;

      _messenger.Subscribe<AdminServiceEvent>(OnMmsError);
      // Back is enabled only past the first page; both navigation handlers re-raise CanExecute
      // after changing SelPage.
      OnBackCommand = new DelegateCommand(OnBack, _=> SelPage > 0);
      OnForwardCommand = new DelegateCommand(OnForward);
      OnFinishCommand = new DelegateCommand(OnFinish);
      OnCancelCommand = new DelegateCommand(OnCancel);
      View = new ServerSetupAgentDialog{ DataContext = this};
    }

    public void OnMmsError(AdminServiceEvent e)
    {
      if(e == null || e.Error == MmsRequestError.Success)
        return;

      RaiseCloseRequest(false);
      IsBusy = false;
    }

    private void OnForward(object obj)
    {
      if (!LoginItems[SelPage].Validate())
        return;
      // Adds a page only when none exists beyond the current one, so going back and then forward
      // keeps the entered data: from page 0 of two pages, forward just moves to page 1.
      if(LoginItems.Count  <= SelPage+1)
        LoginItems.Add(new LoginDataViewModel(new LoginData { AuthMode = LoginAuthMode.Integrated, SavePassword = true, Password = string.Empty }));
      SelPage++;
      OnBackCommand.RaiseCanExecuteChanged();
    }

    private void OnBack(object obj)
    {
      SelPage--;
      OnBackCommand.RaiseCanExecuteChanged();
    }
    private void OnCancel(object obj)
    {
      RaiseCloseRequest(false);
      // Cancel shuts down the whole application, not just the dialog.
      Application.Current.Shutdown();
    }

    private void OnFinish(object obj)
    {
      if (!LoginItems[SelPage].Validate())
        return;

      IsBusy = true;
        
      // The completion action clears IsBusy; OnMmsError also clears it when the service reports a
      // failure.
      _adminService.InvokeAsync(FinishTask(), () => IsBusy = false);
    }

    private IEnumerable<Task> FinishTask()
    {
      // Pages with an empty server are skipped, so a blank trailing page does not block finishing.
      var data =LoginItems
        .Where(l => !string.IsNullOrEmpty(l.Server))
        .Select(l => l.LoginData).ToList();

      // This duplicate check is case-sensitive: two pages naming "srv" stop here, but "srv" and
      // "SRV" pass it.
      if (data.Select(i => i.Server).Distinct().Count() != data.Count)
      {
        yield return _uiVisualizer.ShowWarning(Controls.Helpers.ResHelper<Controls.Resources.Res>.Get("ClientSetupAgentDialog.WarnServerSpecifiedMultipleTimes"));
        yield break;
      }

      // Compared case-insensitively against the names of servers already configured; any match
      // aborts before saving.
      if (data.Select(i => i.Server).Any(n => _serviceSettings.Server.Any(s=>n.Equals(s.Key, StringComparison.OrdinalIgnoreCase))))
      {
        yield return _uiVisualizer.ShowWarning(Controls.Helpers.ResHelper<Controls.Resources.Res>.Get("ClientSetupAgentDialog.WarnServerAlreadySpecified"));
        yield break;
      }

      // Saves before publishing, so the added-server and menu-reload events follow the saved
      // state.
      _settings.ServerData.AddRange(data);
      _settings.Save();

      _messenger.Publish(new ClientTreeServerAddedEvent(data));
      _messenger.Publish(new ReloadMainMenuEvent(false));

      // Closes with true only on this path; both warning paths return without closing the dialog.
      RaiseCloseRequest(true);
    }
  }
}
