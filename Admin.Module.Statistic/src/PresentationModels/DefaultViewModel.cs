/*
 * Holds the list of statistic submodules for the statistic area, remembers which one is active and
 * reports changes on the messenger. The constructor builds the list and restores the last choice.
 * Attach announces that choice and starts listening for client tree selections, and Dettach stops
 * listening, so the two calls must be paired. Each tree selection adds or removes Clients
 * depending on the node type, then picks a submodule through the SelectedSubModule setter. That
 * setter commits only through the module service's save callback.
 */
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Linq;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Events;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Modules;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Module.Statistic.Controllers;
using Dalnolio.AntiVirus.Business.Admin.Module.Statistic.Views;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Netgroups;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Statistic.PresentationModels
{
   /// <summary>
   /// NonShared means MEF builds a separate instance, with its own list and view, for every import.
   /// </summary>
   [Export(typeof (IDefaultViewModel))]
   [PartCreationPolicy(CreationPolicy.NonShared)]
   public class DefaultViewModel : ViewModel, IDefaultViewModel, IAttachable
   {
      private readonly IMessenger _messenger;
      private readonly IModuleContextService _moduleService;
      private readonly IAdminSettings _settings;

      public System.Windows.Controls.Control View { get; private set; }

      public ObservableCollection<StatisticModule> Modules { get; private set; }

      /// <summary>
      /// The constructor writes this field directly, so no save check, settings write or event runs
      /// at construction.
      /// </summary>
      private StatisticModule _selectedSubModule;

      public StatisticModule SelectedSubModule
      {
         get { return _selectedSubModule; }
         set
         {
            // Assigning the current value does nothing, so no save check and no
            // SubModuleChangedEvent happen.
            if (!Equals(_selectedSubModule, value))
            {
               var req = new RequestModuleChangeEvent(null);
               // The field, the change notification, the stored setting and the event are all
               // updated only inside this callback. If the module service never invokes it, the
               // selection stays as it was.
               _moduleService.SaveSettingsIfNecessary(req,
                                                      delegate
                                                      {
                                                         _selectedSubModule = value;
                                                         NotifyPropertyChanged(() => SelectedSubModule);
                                                         // The choice is stored as its int value under
                                                         // ModuleType.Statistic.
                                                         _settings.LastSubModule[ModuleType.Statistic] = (int) value;
                                                         _messenger.Publish(new SubModuleChangedEvent(_selectedSubModule));
                                                      });
            }
         }
      }

      [ImportingConstructor]
      public DefaultViewModel(IMessenger messenger, IModuleContextService moduleService, IAdminSettings settings)
      {
         _messenger = messenger;
         _moduleService = moduleService;
         _settings = settings;

         Modules = new ObservableCollection<StatisticModule>
         {
            StatisticModule.Clients,
            StatisticModule.VirusHitlist,
            StatisticModule.SenderHitlist,
            StatisticModule.ClientHitlist
         };
         // The last used submodule is restored from settings, with Clients as the
         // fallback.
         _selectedSubModule = _settings.GetSubModule(ModuleType.Statistic, Modules, StatisticModule.Clients);

         View = new DefaultView();
         View.DataContext = this;
      }

      /// <summary>
      /// The submodule is published here because the constructor set it without going through the
      /// setter, so listeners would otherwise not learn the initial choice.
      /// </summary>
      public void Attach()
      {
         _messenger.Publish(new SubModuleChangedEvent(_selectedSubModule));
         _messenger.Publish(new ItemsEvent(-1, -1));
         _messenger.Publish(new CustomMenuChangeEvent(CustomMenuType.Clear));
         _messenger.Subscribe<ClientTreeSelectedEvent>(OnClientTreeSelected);
      }

      /// <summary>
      /// This must remove the same handler that Attach added, or tree events keep reaching a
      /// detached model.
      /// </summary>
      public void Dettach()
      {
         _messenger.Unsubscribe<ClientTreeSelectedEvent>(OnClientTreeSelected);
      }

      public void OnClientTreeSelected(ClientTreeSelectedEvent e)
      {
         if (e == null) return;

         // Clients is hidden for mail-server and mobile nodes. For any other node it is
         // reinserted at index 0 so it stays first.
         if (e.Param.Current.Type.IsExchangeNode() || e.Param.Current.Type.IsAndroidNode())
         {
            if (Modules.Contains(StatisticModule.Clients))
               Modules.Remove(StatisticModule.Clients);
         }
         else if (!Modules.Contains(StatisticModule.Clients))
            Modules.Insert(0, StatisticModule.Clients);

         // The active submodule is kept if it is still offered. Otherwise the first entry is used.
         // Only Clients is ever removed, so Modules never empties and First() always has
         // an element.
         if (_moduleService.CurrentSubModule is StatisticModule && Modules.Contains((StatisticModule) _moduleService.CurrentSubModule))
            SelectedSubModule = (StatisticModule) _moduleService.CurrentSubModule;
         else
            SelectedSubModule = Modules.First();
      }
   }
}
