/*
 * Provides the licence view to the module host. View resolves the licence view model through the
 * shared composition resolver on each read and returns that model's control. The indexer yields
 * null for every section, and Initialize starts no controller.
 */
using System;
using System.ComponentModel.Composition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Module.ServerSettings.PresentationModels;

namespace Dalnolio.AntiVirus.Business.Admin.Module.ServerSettings
{
    /// <summary>
    /// Exported under the contract name "LicenseView" as a shared part. The module has one view and
    /// no sections.
    /// </summary>
    [Export("LicenseView", typeof(IModule))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public sealed class LicenseViewModuleInit : IModule, IModulePresentation
    {
        private readonly ICompositionResolver _container;

        public LicenseViewModuleInit()
        {
            _container = CompositionResolver.Instance;
        }

        public object View
        {
            // The view model is resolved anew on every read, so whether callers get the same
            // control depends on how the resolver registers it.
            get { return _container.Resolve<ILicenseCountDialogViewModel>().View; }
        }

        public object this[Enum module]
        {
            get { return null; }
        }

        public void Initialize()
        {
        }
    }
}
