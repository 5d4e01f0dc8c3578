/*
 * Offers the Postfix sub-modules as a fixed list and tracks the chosen one, announcing each
 * committed choice on the messenger. A new selection goes through the module context service's
 * save check, and only its callback stores the field, remembers the choice in settings and
 * publishes the change event. Attach sends the current choice again together with menu and item
 * events; Dettach has no effect.
 */
using System.ComponentModel.Composition;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Events;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Modules;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Module.Linux.Controllers;
using Dalnolio.AntiVirus.Business.Admin.Module.Linux.Views;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Linux.PresentationModels
{
    /// <summary>
    ///     ViewModel for DefaultView
    /// </summary>
    [Export(typeof(IPostfixDefaultViewModel)), PartCreationPolicy(CreationPolicy.NonShared)]
    public sealed class PostfixDefaultViewModel : ViewModel, IPostfixDefaultViewModel, IAttachable
    {
        private readonly IMessenger _messenger;
        private readonly IAdminServiceSettings _serviceSettings;
        private readonly IModuleContextService _moduleService;
        private readonly IAdminSettings _settings;
        private readonly IAdminServiceProvider _adminService;
        /// <summary>
        /// Holds the default PostfixModule value until a selection is committed, and Attach
        /// publishes it even then.
        /// </summary>
        private PostfixModule _selectedSubModule;

        [ImportingConstructor]
        public PostfixDefaultViewModel(
            IMessenger messenger,
            IAdminServiceSettings serviceSettings,
            IAdminSettings settings,
            IModuleContextService moduleService,
            IAdminServiceProvider adminService)
        {
            _messenger = messenger;
            _serviceSettings = serviceSettings;
            _moduleService = moduleService;
            _settings = settings;
            _adminService = adminService;

            // This order is the order the sub-modules are offered in.
            Modules = new ObservableCollectionEx<PostfixModule>
            {
                PostfixModule.Common,
                PostfixModule.AntiSpam
            };

            // Each instance creates and binds its own view, so with NonShared creation every
            // import gets a separate view.
            View = new PostfixDefaultView {DataContext = this};
        }

        public PostfixModule SelectedSubModule
        {
            get => _selectedSubModule;
            set
            {
                // The new value is stored only inside the callback. Switching sub-module thus
                // passes the same save-if-necessary check as leaving the module.
                if (!Equals(_selectedSubModule, value))
                {
                    RequestModuleChangeEvent e = new RequestModuleChangeEvent(null);
                    // If the save check never runs the callback, the stored field, the remembered
                    // setting and the published event all keep their old state.
                    _moduleService.SaveSettingsIfNecessary(e, () =>
                    {
                        _selectedSubModule = value;
                        NotifyPropertyChanged("SelectedSubModule");
                        // This remembers the choice per module type as its integer value.
                        _settings.LastSubModule[ModuleType.Postfix] = (int)value;
                        // Publishes the field only after it and the remembered setting are
                        // updated, so listeners reading either see the new choice.
                        _messenger.Publish(new PostfixSubModuleChangedEvent(_selectedSubModule));
                    });
                }
            }
        }

        /// <summary>
        /// Only the constructor fills this list; nothing shown adds or removes sub-modules later.
        /// </summary>
        public ObservableCollectionEx<PostfixModule> Modules { get; private set; }

        public void Attach()
        {
            // Re-publish the current sub-module on attach so listeners show it again without a new
            // selection.
            _messenger.Publish(new PostfixSubModuleChangedEvent(_selectedSubModule));
            // Besides the sub-module, Attach sets the custom menu to Cancel and sends an
            // ItemsEvent with -1 for both values.
            _messenger.Publish(new CustomMenuChangeEvent(CustomMenuType.Cancel));
            _messenger.Publish(new ItemsEvent(-1, -1));
        }

        /// <summary>
        /// Does nothing, so a later Attach simply publishes the same three events again.
        /// </summary>
        public void Dettach()
        {
        }

        public System.Windows.Controls.Control View { get; private set; }
    }
}
