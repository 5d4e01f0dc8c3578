/*
 * Registers the patching module with MEF under the contract name "Patching" as one shared
 * instance, and maps each patching page to a view. Every view comes from a view model resolved
 * through the static composition resolver. Initialize only starts the patching controller, while
 * views are resolved when View or the indexer is read. The indexer returns null for an enum of
 * another type, an unlisted page, or a view model that resolves to null.
 */
using System;
using System.ComponentModel.Composition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Modules;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Module.Patching.Controllers;
using Dalnolio.AntiVirus.Business.Admin.Module.Patching.PresentationModels;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Patching
{
	[Export("Patching", typeof(IModule))]
	[PartCreationPolicy(CreationPolicy.Shared)]
	public sealed class ModuleInit : IModule, IModulePresentation
	{
		private readonly ICompositionResolver _container;

		public object View
		{
			get { return _container.Resolve<IDefaultViewModel>().View; }
		}

		public ModuleInit()
		{
			// The resolver is taken from its static instance rather than imported, so it can be
			// used as soon as the constructor ends.
			_container = CompositionResolver.Instance;
		}

		public object this[Enum module]
		{
			get
			{
				// Because any enum can be passed, values from other modules fall through to the
				// final null instead of failing the cast.
				if (module is PatchingModule)
				{
					PatchingModule patchingModule = (PatchingModule) module;

					switch (patchingModule)
					{
						case PatchingModule.Overview:
							IOverviewViewModel overviewModel = _container.Resolve<IOverviewViewModel>();
							if (overviewModel != null)
								return overviewModel.View;

							break;
						case PatchingModule.Settings:
							IPatchSettingsViewModel model = _container.Resolve<IPatchSettingsViewModel>();
							if (model != null)
								return model.View;

							break;
						case PatchingModule.Patching:
							IPatchesViewModel patchesModel = _container.Resolve<IPatchesViewModel>();
							if (patchesModel != null)
								return patchesModel.View;

							break;
					}
				}

				return null;
			}
		}

		public void Initialize()
		{
			_container.Resolve<IPatchingController>().Run();
		}
	}
}
