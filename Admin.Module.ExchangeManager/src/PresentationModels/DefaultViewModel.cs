/*
 * Drives the Exchange settings screen: it holds the list of Exchange sub-pages, the page chosen
 * and whether the screen is usable. Attach refreshes the shown page, clears the custom menu and
 * item navigation, and starts listening for client tree selections; Dettach stops listening, so
 * the two calls must be paired. When the selection holds Exchange nodes, it asks the admin service
 * asynchronously whether the spam filter is on, then rebuilds the page list and picks a page. Any
 * other selection restores both pages. Every page change goes through the module context service
 * so that pending settings can be saved first.
 */
using System;
using System.Linq;
using System.Windows.Controls;
using System.ComponentModel.Composition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Events;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Modules;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Module.ExchangeManager.Controllers;
using Dalnolio.AntiVirus.Business.Admin.Module.ExchangeManager.Views;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Client;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Netgroups;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;

namespace Dalnolio.AntiVirus.Business.Admin.Module.ExchangeManager.PresentationModels
{
  [Export(typeof(IDefaultViewModel)), PartCreationPolicy(CreationPolicy.NonShared)]
  public sealed class DefaultViewModel : ViewModel, IDefaultViewModel, IAttachable
  {
    private readonly IMessenger _messenger;
    private readonly IAdminServiceSettings _serviceSettings;
    private readonly IModuleContextService _moduleService;
    private readonly IAdminSettings _settings;
    private readonly IAdminServiceProvider _adminService;
    private ExchangeSettingsModule _selectedSubModule;
    #region Properties

    public bool IsEnabled
    {
      get { return GetValue<bool>("IsEnabled"); }
      set { SetValue("IsEnabled", value); }
    }

    public Control View { get; private set; }

    public ObservableCollectionEx<ExchangeSettingsModule> Modules { get; private set; }

    public ExchangeSettingsModule SelectedSubModule
    {
      get { return _selectedSubModule; }
      set
      {
        // Choosing the page that is already selected does nothing, so no save check runs and no
        // event is sent.
        if (!Object.Equals(_selectedSubModule, value))
        {
          // The assignment, the notification, the saved setting and the event all wait in this
          // callback, so they happen only when SaveSettingsIfNecessary invokes it.
          _moduleService.SaveSettingsIfNecessary(new RequestModuleChangeEvent(null), () =>
          {
            _selectedSubModule = value;
            NotifyPropertyChanged("SelectedSubModule");
            // The page is stored under the Exchange settings module type as its integer value.
            _settings.LastSubModule[ModuleType.ExchangeSettings] = (int)value;
            _messenger.Publish(new SubModuleChangedEvent(_selectedSubModule), false);
          });
        }
      }
    }
    #endregion

    [ImportingConstructor]
    public DefaultViewModel(IMessenger messenger, IAdminServiceSettings serviceSettings, IAdminSettings settings, IModuleContextService moduleService, IAdminServiceProvider adminService)
    {
      _messenger = messenger;
      _serviceSettings = serviceSettings;
      _moduleService = moduleService;
      _settings = settings;
      _adminService = adminService;
      // Both pages are listed until a tree selection narrows the list.
      Modules = new ObservableCollectionEx<ExchangeSettingsModule>()
      {
        ExchangeSettingsModule.Settings,
        ExchangeSettingsModule.AntiSpam
      };
      // Each NonShared export builds its own view, bound to this instance.
      View = new DefaultView() { DataContext = this };
    }

    public void Attach()
    {
      // refresh content unconditionally
      _messenger.Publish(new SubModuleChangedEvent(_selectedSubModule), false);
      // hide custom menu by default
      _messenger.Publish(new CustomMenuChangeEvent(CustomMenuType.Clear), false);
      // hide items navigation by default
      _messenger.Publish(new ItemsEvent(-1, -1), false);
      // listen to tree selection changes
      _messenger.Subscribe<ClientTreeSelectedEvent>(this.OnClientTreeSelected);
    }

    /// <summary>
    /// This uses the same handler that Attach subscribed; without it, tree events keep reaching
    /// this instance.
    /// </summary>
    public void Dettach()
    {
      _messenger.Unsubscribe<ClientTreeSelectedEvent>(this.OnClientTreeSelected);
    }

    public void OnClientTreeSelected(ClientTreeSelectedEvent ev)
    {
      if (ev.Param.SelectedExchangeNodes.Any())
      {
        // The screen stays disabled until the asynchronous answer arrives and the callback below
        // enables it again.
        IsEnabled = false;
        _adminService.InvokeAsync<IDsParam, bool?>(
          client => client.BeginIsAntiSpamEnabled,
          client => client.EndIsAntiSpamEnabled,
          ev.Param.SelectedExchangeNodes.ToIDsParam(),
          enabled =>
        {
          // The spam-filter page is listed only when the filter is on for every selected server.
          Modules.ReplaceRange(enabled == true ? new[] { ExchangeSettingsModule.Settings, ExchangeSettingsModule.AntiSpam } : new[] { ExchangeSettingsModule.Settings });
          // This keeps the module context's current page if it is an Exchange page that is still
          // listed; otherwise it falls back to the first page. For example, if AntiSpam was
          // current and the answer is false or null, only Settings is listed, so Settings is
          // selected.
          if (_moduleService.CurrentSubModule is ExchangeSettingsModule && Modules.Contains((ExchangeSettingsModule)_moduleService.CurrentSubModule)) SelectedSubModule = (ExchangeSettingsModule)_moduleService.CurrentSubModule;
          else
            SelectedSubModule = Modules.First();
          IsEnabled = true;
        });
      }
      else
      {
        // With no Exchange nodes selected, both pages come back, and the screen is usable only if
        // the current node's type can have children.
        Modules.ReplaceRange(new ExchangeSettingsModule[] { ExchangeSettingsModule.Settings, ExchangeSettingsModule.AntiSpam });
        IsEnabled = ev.Param.Current.Type.CanHaveChildren();
      }
    }
  }
}
