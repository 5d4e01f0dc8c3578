using System;
using System.ComponentModel.Composition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Modules;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Module.Linux.Controllers;
using Dalnolio.AntiVirus.Business.Admin.Module.Linux.PresentationModels;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Linux
{
    /// <summary>
    /// Exported under the contract name "Postfix" as a shared part, so every lookup of this module
    /// gets the same instance.
    /// </summary>
    [Export("Postfix", typeof(IModule))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public sealed class PostfixModuleInit : IModule, IModulePresentation
    {
        private readonly ICompositionResolver _container;

        public PostfixModuleInit()
        {
            _container = CompositionResolver.Instance;
        }

        public object View
        {
            get { return _container.Resolve<IPostfixDefaultViewModel>().View; }
        }

        /// <summary>
        /// Returns null for an enum that is not a PostfixModule and when the view model resolves to
        /// null.
        /// </summary>
        public object this[Enum module]
        {
            get
            {
                if (module is PostfixModule)
                {
                    switch ((PostfixModule) module)
                    {
                        case PostfixModule.Common:
                            return _container.Resolve<IPostfixCommonViewModel>()?.View;
                        case PostfixModule.AntiSpam:
                            return _container.Resolve<IPostfixAntiSpamViewModel>()?.View;
                    }
                }

                return null;
            }
        }

        public void Initialize()
        {
            _container.Resolve<IPostfixController>().Run();
        }
    }
}
