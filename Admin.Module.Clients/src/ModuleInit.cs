/*
 * Plugs the clients area into the admin shell as a shared MEF export under the contract name
 * "Clients". The shell calls Initialize to start the clients controller, reads View for the
 * default screen, and uses the indexer to get the view for a sub-screen. The controller and every
 * view model come from one composition resolver taken in the constructor. Nothing is cached here,
 * so each lookup asks the resolver again.
 */
using System;
using System.ComponentModel.Composition;
using Dalnolio.AntiVirus.Business.Admin.Module.Clients.Controllers;
using Dalnolio.AntiVirus.Business.Admin.Module.Clients.PresentationModels;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Modules;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Clients
{
  [Export("Clients", typeof(IModule))]
  [PartCreationPolicy(CreationPolicy.Shared)]
  public sealed class ModuleInit : IModule, IModulePresentation
  {
    #region Fields (1)

    /// <summary>
    /// Set once from the process-wide resolver instance rather than injected by MEF, and used for
    /// every lookup below.
    /// </summary>
    private readonly ICompositionResolver _container;

    #endregion Fields

    #region Constructors (1)

    public ModuleInit()
    {
      _container = CompositionResolver.Instance;
    }

    #endregion Constructors

    #region IModule and IModulePresentation Members

    public object View { get { return _container.Resolve<IDefaultViewModel>().View; } }

    /// <summary>
    /// Returns null for an enum of any other type or for a ClientsModule value without a case; for
    /// example, ClientsModule.Hardware resolves IHardwareInventoryViewModel and returns its View.
    /// </summary>
    public object this[Enum module]
    {
      get
      {
        object view = null;
        if (module is ClientsModule)
        {
          var moduleToNavigate = (ClientsModule)module;

          switch (moduleToNavigate)
          {
            case ClientsModule.Overview:
              var overviewViewModel = _container.Resolve<IOverviewViewModel>();
              if (overviewViewModel != null) view = overviewViewModel.View;
              break;
            case ClientsModule.Messages:
              var messagesViewModel = _container.Resolve<IMessagesViewModel>();
              if (messagesViewModel != null) view = messagesViewModel.View;
              break;
            case ClientsModule.Software:
              var softwareInventoryViewModel = _container.Resolve<ISoftwareInventoryViewModel>();
              if (softwareInventoryViewModel != null) view = softwareInventoryViewModel.View;
              break;
            case ClientsModule.Hardware:
              var hardwareInventoryViewModel = _container.Resolve<IHardwareInventoryViewModel>();
              if (hardwareInventoryViewModel != null) view = hardwareInventoryViewModel.View;
              break;
          }
        }
        return view;
      }
    }

    public void Initialize()
    {
      // Run is called on every Initialize call; nothing here prevents a second run.
      _container.Resolve<IClientsController>().Run();
    }

    #endregion
  }
}
