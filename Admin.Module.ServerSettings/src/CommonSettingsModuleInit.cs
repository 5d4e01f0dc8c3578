/*
 * Exposes the server settings module to the shell. Initialize starts the settings controller, View
 * returns the main view of the module's view model, and the indexer maps each ServerSettingsModule
 * sub page to the view of its own view model. Every view model is looked up through the
 * process-wide composition resolver on each call. Each view model therefore has to be available
 * there before any of these members is read.
 */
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
    /// Exported under the contract name "ServerSettings" as a shared part, so every lookup of this
    /// module gets the same instance.
    /// </summary>
    [Export("ServerSettings", typeof(IModule))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public sealed class CommonSettingsModuleInit : IModule, IModulePresentation
    {
        /// <summary>
        /// Set once from CompositionResolver.Instance in the parameterless constructor and used by
        /// every member.
        /// </summary>
        private readonly ICompositionResolver _container;

        public CommonSettingsModuleInit()
        {
            _container = CompositionResolver.Instance;
        }

        public object View
        {
            get { return _container.Resolve<ICommonSettingsModuleViewModel>().View; }
        }

        /// <summary>
        /// Returns null for an enum that is not a ServerSettingsModule and when the view model
        /// resolves to null.
        /// </summary>
        public object this[Enum module]
        {
            get
            {
                if (module is ServerSettingsModule)
                {
                    // Any ServerSettingsModule value without a case here falls out of the switch
                    // and returns null. For example, a member added to the enum later gets null
                    // until it has a case.
                    switch ((ServerSettingsModule) module)
                    {
                        case ServerSettingsModule.CleanUp:
                            return _container.Resolve<ICleanUpSettingsViewModel>()?.View;
                        case ServerSettingsModule.Sync:
                            return _container.Resolve<ISyncSettingsViewModel>()?.View;
                        case ServerSettingsModule.Backup:
                            return _container.Resolve<IBackupSettingsViewModel>()?.View;
                        case ServerSettingsModule.ServerAlert:
                            return _container.Resolve<IServerAlertViewModel>()?.View;
                    }
                }

                return null;
            }
        }

        public void Initialize()
        {
            // All start-up work is handed to the settings controller that the resolver returns.
            _container.Resolve<ICommonSettingsController>().Run();
        }
    }
}
