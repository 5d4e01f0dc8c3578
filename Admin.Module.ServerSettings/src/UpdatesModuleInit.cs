using System;
using System.ComponentModel.Composition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Modules;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Module.ServerSettings.Controllers;
using Dalnolio.AntiVirus.Business.Admin.Module.ServerSettings.PresentationModels;
using Dalnolio.AntiVirus.Business.Admin.Module.ServerSettings.ViewModels;

namespace Dalnolio.AntiVirus.Business.Admin.Module.ServerSettings
{
    /// <summary>
    /// Exported under the contract name "Updates" as a shared part, so every lookup of this module
    /// gets the same instance.
    /// </summary>
    [Export("Updates", typeof(IModule))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public sealed class UpdatesModuleInit : IModule, IModulePresentation
    {
        private readonly ICompositionResolver _container;

        public UpdatesModuleInit()
        {
            _container = CompositionResolver.Instance;
        }

        public object View
        {
            get { return _container.Resolve<IUpdatesModuleViewModel>().View; }
        }

        /// <summary>
        /// Returns null for an enum that is not an UpdatesModule, for a section with no page here
        /// (signature files, application files, login data) and when the view model resolves to
        /// null.
        /// </summary>
        public object this[Enum module]
        {
            get
            {
                if (module is UpdatesModule)
                {
                    switch ((UpdatesModule) module)
                    {
                        case UpdatesModule.StepwiseProgramUpdates:
                            return _container.Resolve<IProgramUpdateSettingsViewModel>()?.View;
                        case UpdatesModule.Rollback:
                            return _container.Resolve<IRollbackSignaturesViewModel>()?.View;
                        case UpdatesModule.UpdateServerSettings:
                            return _container.Resolve<IUpdateServerSettingsViewModel>()?.View;
                    }
                }

                return null;
            }
        }

        public void Initialize()
        {
            _container.Resolve<IUpdatesController>().Run();
        }
    }
}
