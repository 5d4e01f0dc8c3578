using System;
using System.ComponentModel.Composition;
using Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Modules;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Module.ServerSettings.Controllers;
using Dalnolio.AntiVirus.Business.Admin.Module.ServerSettings.PresentationModels;

namespace Dalnolio.AntiVirus.Business.Admin.Module.ServerSettings
{
    /// <summary>
    /// Exported under the contract name "Server" as a shared part, so every lookup of this module
    /// gets the same instance.
    /// </summary>
    [Export("Server", typeof(IModule))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public sealed class ServerModuleInit : IModule, IModulePresentation
    {
        private readonly ICompositionResolver _container;

        public ServerModuleInit()
        {
            _container = CompositionResolver.Instance;
        }

        public object View
        {
            get { return _container.Resolve<IServerModuleViewModel>().View; }
        }

        /// <summary>
        /// Returns null for an enum that is not a ServerModule and when the view model resolves to
        /// null.
        /// </summary>
        public object this[Enum module]
        {
            get
            {
                if (module is ServerModule)
                {
                    switch ((ServerModule) module)
                    {
                        case ServerModule.Overview:
                            return _container.Resolve<IServerOverviewViewModel>()?.View;
                        case ServerModule.UserManagement:
                            return _container.Resolve<IUserAccountsViewModel>()?.View;
                        case ServerModule.Logs:
                            return _container.Resolve<ILogsViewModel>()?.View;
                        case ServerModule.TenantManagement:
                            return _container.Resolve<ITenantManagementViewModel>()?.View;
                    }
                }

                return null;
            }
        }

        public void Initialize()
        {
            _container.Resolve<IServerController>().Run();
        }
    }
}
