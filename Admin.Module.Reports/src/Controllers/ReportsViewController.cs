/*
 * Switches the reports area between its sub-modules in response to messenger events. The single
 * shared controller starts listening for SubModuleChangedEvent only once Run is called, so no
 * switching happens before that. Each event deactivates the current sub-module, puts the view of
 * the requested one into the default reports region, then stores and activates it.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Module.Reports.Controllers
{
	using System.ComponentModel.Composition;

	using Infrastructure;
	using Infrastructure.Modules;
	using Infrastructure.Services;
	using Infrastructure.UiComposition;

	public class SubModuleChangedEvent
	{
		public ReportsModule Module { get; private set; }

		public SubModuleChangedEvent(ReportsModule module)
		{
			Module = module;
		}
	}

	[Export(typeof(IReportsController))]
	[PartCreationPolicy(CreationPolicy.Shared)]
	public sealed class ReportsViewController : IReportsController
	{
		private readonly ICompositionResolver _container;
		private readonly IViewRegionManager _regionManager;
		private readonly IMessenger _messenger;
		private readonly IModuleContextService _moduleService;

		[ImportingConstructor]
		public ReportsViewController(
			IViewRegionManager regionManager,
			IMessenger messenger,
			IModuleContextService moduleService)
		{
			_container = CompositionResolver.Instance;
			_regionManager = regionManager;
			_messenger = messenger;
			_moduleService = moduleService;
		}

		public void Run()
		{
			_messenger.Subscribe<SubModuleChangedEvent>(ChangeSubModule);
		}

		public void ChangeSubModule(SubModuleChangedEvent e)
		{
			_moduleService.ActivateCurrentSubModule(false, null);

			DisplayModule(e.Module);

			// The new module is stored after its view is shown and before the second
			// ActivateCurrentSubModule call, so deactivation applies to the old value and
			// activation to the new one.
			_moduleService.CurrentSubModule = e.Module;
			_moduleService.ActivateCurrentSubModule(true, null);
		}

		private void DisplayModule(ReportsModule module)
		{
			// The view comes from indexing the module registered as "Reports" with the requested
			// sub-module, and it is placed in the region named "Reports_Region_DefaultView".
			var reportRegionDefaultView = _container.Resolve<IModule>("Reports") as IModulePresentation;
			var customView = reportRegionDefaultView[module] as System.Windows.FrameworkElement;
			_regionManager.Set("Reports_Region_DefaultView", customView);
		}
	}
}
