/*
 * Backs the patching area of the admin console. It offers three sub-modules, remembers which one
 * is selected and enables the area only for suitable client-tree selections. The constructor
 * restores the last selected sub-module from admin settings and builds the view with itself as
 * data context. Attach subscribes to client-tree and notification-bar events and announces the
 * menu and current sub-module, while Dettach removes the subscriptions, so the two calls belong in
 * pairs. A selection change goes through the module context service, and only its callback updates
 * the field, the stored setting and the published event.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Module.Patching.PresentationModels
{
	using System;
	using System.ComponentModel.Composition;
	using System.Linq;
	using System.Collections.ObjectModel;
	using Controls.Helpers;
	using Controllers;
	using Database.Infrastructure;
	using Database.Infrastructure.Netgroups;
	using Database.Infrastructure.Tenant;
	using Infrastructure.Events;
	using Infrastructure.Modules;
	using Infrastructure.Services;
	using Infrastructure.Services.UIVisualizerService;
	using Infrastructure.UiComposition;
	using Infrastructure.ViewModels;
	using Views;

	#region Export settings
	// NonShared makes the container build a new instance for each import, so each one has its own
	// view and selection.
	[PartCreationPolicy(CreationPolicy.NonShared)]
	[Export(typeof(IDefaultViewModel))]
	#endregion Export settings
	public class DefaultViewModel : ViewModel, IDefaultViewModel, IAttachable
	{
		private readonly IMessenger _messenger;

		private readonly IAdminSettings _settings;

		private readonly IModuleContextService _moduleService;

		private PatchingModule _selectedSubModule;

		#region IDefaultViewModel implementation
		public System.Windows.Controls.Control View { get; private set; }

		public ObservableCollection<PatchingModule> Modules { get; private set; }

		public bool IsEnabled
		{
			get { return GetValue<bool>("IsEnabled"); }
			set { SetValue("IsEnabled", value); }
		}

		public PatchingModule SelectedSubModule
		{
			get
			{
				return _selectedSubModule;
			}
			set
			{
				// Re-selecting the current sub-module is ignored, so no save check and no change
				// event happen.
				if (!Equals(_selectedSubModule, value))
				{
					// Check if module change is allowed
#pragma warning disable 618
					var changeRequest = new RequestModuleChangeEvent(null);
#pragma warning restore 618
					// The selection is applied only if the service runs this callback, so nothing
					// changes until it does.
					this._moduleService.SaveSettingsIfNecessary(changeRequest, () =>
					{
						_selectedSubModule = value;
						NotifyPropertyChanged("SelectedSubModule");

						// The sub-module is stored by its numeric value, keyed by the patching
						// module type.
						this._settings.LastSubModule[ModuleType.Patching] = (int)value;

						// publish event that the SubModule has changed
						this._messenger.Publish(new SubModuleChangedEvent(this._selectedSubModule));
					});
				}
			}
		}
		#endregion

		#region Ctor

		[ImportingConstructor]
		public DefaultViewModel(
			IUIVisualizerService uiVisualizer,
			IMessenger messenger,
			IAdminServiceProvider adminService,
			IAdminSettings settings,
			IAdminServiceSettings serviceSettings,
			IModuleContextService moduleService)
		{
			this._messenger = messenger;
			this._settings = settings;
			this._moduleService = moduleService;

			// The order here is the display order, and OnClientTreeSelected falls back to the
			// first entry.
			this.Modules = new ObservableCollectionEx<PatchingModule>
				{
					PatchingModule.Pages,
					PatchingModule.Settings,
					PatchingModule.Statistics
				};

			// Get last selected sub module
			this._selectedSubModule = this._settings.GetSubModule(ModuleType.Patching, this.Modules, PatchingModule.Pages);

			// Create view
			this.View = new DefaultView { DataContext = this };
		}
		#endregion

		#region Event callbacks

		public void OnNotificationBarRequestEvent(RequestModuleSelectEvent e)
		{
			if (e.RequestType == NotificationBarRequestType.PatchingPages)
			{
				SelectedSubModule = PatchingModule.Pages;
			}
		}

		#endregion

        #region IAttachable
        /// <summary>
        /// Besides subscribing, this publishes the current sub-module so listeners sync even when
        /// the selection has not changed.
        /// </summary>
        public void Attach()
        {
			this._messenger.Subscribe<ClientTreeSelectedEvent>(this.OnClientTreeSelected);
			this._messenger.Subscribe<RequestModuleSelectEvent>(this.OnNotificationBarRequestEvent);

			this._messenger.Publish(new CustomMenuChangeEvent(CustomMenuType.Patching));
			this._messenger.Publish(new SubModuleChangedEvent(this._selectedSubModule));
        }

        public void Dettach()
        {
			this._messenger.Unsubscribe<ClientTreeSelectedEvent>(this.OnClientTreeSelected);
			this._messenger.Unsubscribe<RequestModuleSelectEvent>(this.OnNotificationBarRequestEvent);
		}
		#endregion

		public void OnClientTreeSelected(ClientTreeSelectedEvent e)
		{
			// Validate currently selected submodule
			var currentSubModule = this._moduleService.CurrentSubModule as PatchingModule?;
			// The service's current sub-module is kept only if it is a patching module in this
			// list; otherwise Pages is chosen.
			if (currentSubModule.HasValue && this.Modules.Contains(currentSubModule.Value))
			{
				SelectedSubModule = currentSubModule.Value;
			}
			else
			{
				SelectedSubModule = this.Modules.First();
			}

			// A selection with nodes or a node that can have children, under exactly one tenant
			// that is the default, enables the area; the same selection across two tenants
			// disables it.
			this.IsEnabled = (e.Param.SelectedWindowsLinuxMacNodes.Any() || e.Param.Current.Type.CanHaveChildren())
				&& e.Param.ReadTenants().Count() == 1
				&& e.Param.ReadTenants().First().IsDefaultTenant;
		}
	}
}
