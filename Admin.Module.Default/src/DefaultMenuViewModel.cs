/*
 * Provides the main menu as one shared instance. Items builds the list lazily and caches it:
 * tagged places (Extra, Admin, Clients, Reporting, Settings) that are filled through
 * CustomMenuChangeEvent, followed by fixed View and Info menus. Messenger events drive every
 * change: ReloadMainMenuEvent drops the cache and can keep the Settings place's menu,
 * HidePaneEvent clears the notification bar check mark, and ModuleActivateEvent refreshes a
 * command on the first place. Each change replaces the list and raises a notification for Items,
 * so bindings read it again.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Globalization;
using System.Linq;
using Dalnolio.AntiVirus.Business.Admin.Controls.Behaviors;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Events;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services.UIVisualizerService;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Module.Default.Resources;
using Dalnolio.AntiVirus.Business.Admin.Module.Default.Views;
using Res = Dalnolio.AntiVirus.Business.Admin.Controls.Resources.Res;
using Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Default.ViewModels
{
    /// <summary>
    /// Shared creation means one instance and a single set of messenger subscriptions for the
    /// container.
    /// </summary>
    [Export(typeof(IDefaultMenuViewModel))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public sealed class DefaultMenuViewModel : ViewModel, IDefaultMenuViewModel
    {
        public DefaultMenu View { get; }
        public bool IsExchangeOnly { get { return _serviceSettings.IsExchangeOnly(); } }
        public bool IsExchangeMode
        {
            get { return GetValue<bool>(nameof(IsExchangeMode)); }
            set { SetValue(nameof(IsExchangeMode), value); }
        }

        private MenuItemModel _oldModuleMenu;
        private MenuItemModel _showNotificationBarItem;
        private List<MenuItemModel> _items;
        // The last menu shown in each place; a rebuilt list takes back those of Admin and Clients.
        private readonly Dictionary<CustomMenuType, MenuItemModel> _menus = new Dictionary<CustomMenuType, MenuItemModel>();
        public IList<MenuItemModel> Items
        {
            get
            {
                // The cached list is returned until UpdateMenu or OnCustomMenuChange replaces or
                // clears it.
                if (_items != null) return _items;
                // The notification bar item is recreated on each build and checked unless the
                // settings say the bar is hidden; a missing setting counts as shown.
                _showNotificationBarItem = new MenuItemModel("Id-Common.NotificationBar", ResHelper<Res>.Get("Common.NotificationBar"), ShowNotificationBar) { IsCheckable = true, IsChecked = !_settings.NotificationBarHidden.GetValueOrDefault() };
                // Tagged places come first, then View and Info: seven items in all, or six in
                // exchange-only mode, where Reporting is left out.
                _items = new List<MenuItemModel>
                {
                    new MenuItemModel { Tag = CustomMenuType.Extra }
                };
                // Admin and Clients take back the last menu shown there, or an empty placeholder.
                foreach (var place in new[] { CustomMenuType.Admin, CustomMenuType.Clients })
                    _items.Add(_menus.TryGetValue(place, out var menu) ? menu : new MenuItemModel { Tag = place });

                if (!IsExchangeOnly)
                    _items.Add(new MenuItemModel { Tag = CustomMenuType.Reporting });

                // The saved module menu returns only while at least one server is configured and a
                // menu was saved; otherwise the Settings place is empty.
                _items.Add((_serviceSettings.Server.Count > 0 && _oldModuleMenu != null
                    ? _oldModuleMenu
                    : new MenuItemModel { Tag = CustomMenuType.Settings }));

                _items.Add(new MenuItemModel("Id-MenuControl.View", ResHelper<Resources.Res>.Get("MenuControl.View"),
                    _showNotificationBarItem));

                _items.Add(new MenuItemModel("Id-MenuControl.Info", ResHelper<Resources.Res>.Get("MenuControl.Info"),
                    new MenuItemModel("Id-MenuControl.Help", ResHelper<Resources.Res>.Get("MenuControl.Help"), Help),
                    new MenuItemModel(),
                    new MenuItemModel("Id-Common.AppTitle", string.Format(CultureInfo.InvariantCulture, ResHelper<Res>.Get("Common.About"), ResHelper<Res>.Get("Common.AppTitle")), AdminInfo)));
                return _items;
            }
        }

        private readonly IUIVisualizerService _uiVisualizer;
        private readonly IAdminServiceSettings _serviceSettings;
        private readonly IMessenger _messenger;
        private readonly IAdminSettings _settings;

        [ImportingConstructor]
        public DefaultMenuViewModel(IUIVisualizerService uiVisualizer,
            IAdminServiceSettings serviceSettings, IMessenger messenger, IAdminSettings settings)
        {
            _uiVisualizer = uiVisualizer;
            _serviceSettings = serviceSettings;
            _messenger = messenger;
            _settings = settings;
            // Each handler below rebuilds or adjusts the menu in response to events from other
            // modules.
            _messenger.Subscribe<ModuleActivateEvent>(OnModuleActivate);
            _messenger.Subscribe<ReloadMainMenuEvent>(UpdateMenu);
            _messenger.Subscribe<HidePaneEvent>(UpdateCheckMarks);
            _messenger.Subscribe<CustomMenuChangeEvent>(OnCustomMenuChange);
            View = new DefaultMenu { DataContext = this };
        }

        public void UpdateCheckMarks(HidePaneEvent e)
        {
            if (e == null)
                return;

            // Only hiding the notification bar unchecks the item; this relies on Items having been
            // built, which creates the item.
            if (e.Pane == PaneType.NotificationBar)
            {
                _showNotificationBarItem.IsChecked = false;
            }
        }

        public void UpdateMenu(ReloadMainMenuEvent e)
        {
            if (e == null)
                return;

            if (e.SaveLastModuleMenu && _items != null)
            {
                // Keeps whatever stands in the Settings place, or null if no item has that tag;
                // the next build reuses it only when it is not null.
                _oldModuleMenu = _items.Find(item => item.Tag is CustomMenuType && (CustomMenuType)item.Tag == CustomMenuType.Settings);
            }
            // Dropping the cache makes the next read of Items build a fresh list.
            _items = null;
            NotifyPropertyChanged(nameof(Items));
        }

        /// <summary>
        /// Shows a published menu in the place tagged with its type, replacing what stood there; a
        /// null model empties the place. A type without a place of its own (Module and its other
        /// names, Clear) is a module's menu: it stands in the Settings place, which UpdateMenu keeps
        /// as the last module menu. All empties every place.
        /// </summary>
        public void OnCustomMenuChange(CustomMenuChangeEvent e)
        {
            if (e == null)
                return;

            // Works on a copy, so the cached list is replaced rather than edited in place.
            var items = Items.ToList();
            // For example, in exchange-only mode there is no Reporting place, so a Reporting menu
            // lands in the Settings place.
            var type = items.Any(item => Equals(item.Tag, e.Type)) ? e.Type : CustomMenuType.Settings;
            for (var i = 0; i < items.Count; i++)
            {
                // Items whose Tag is not a CustomMenuType are skipped; for All every tagged place
                // is taken.
                if (!(items[i].Tag is CustomMenuType place) || (place != type && e.Type != CustomMenuType.All))
                    continue;
                items[i] = e.Model ?? new MenuItemModel();
                // The tag is set to the place, so the place can be found again by later events and
                // by UpdateMenu.
                items[i].Tag = place;
                // Entries are recorded for every place, but a rebuild reads back only those of
                // Admin and Clients.
                _menus[place] = items[i];
            }
            _items = items;
            NotifyPropertyChanged(nameof(Items));
        }

        public void OnModuleActivate(ModuleActivateEvent e)
        {
            // Index 0 is the Extra place, whichever model currently stands there.
            Items[0].RaiseCanExecuteChanged("PrintDesigner");
        }

        private void Help(object obj)
        {
            HelpProvider.ShowHelp(_settings.OnlineHelpUrl, _settings.OnlineHelpUseTopic);
        }

        public void ShowNotificationBar(object obj)
        {
            // Publishes the item's current check state as the pane's visibility.
            _messenger.Publish(new ShowPaneEvent(PaneType.NotificationBar, _showNotificationBarItem.IsChecked));
        }

        private void AdminInfo(object obj)
        {
            // Opens the info dialog with only a Close button and the About title built from the
            // app title.
            _uiVisualizer.ShowDialogModel<IInfoDialogViewModel>(this, new DialogOptions { Title = string.Format(CultureInfo.InvariantCulture, ResHelper<Res>.Get("Common.About"), ResHelper<Res>.Get("Common.AppTitle")), Buttons = new[] { DialogButton.Close } });
        }
    }
}
