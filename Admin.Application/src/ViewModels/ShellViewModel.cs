using System;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Events;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services.UIVisualizerService;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;

namespace Dalnolio.AntiVirus.Business.Admin.Application.ViewModels
{
    /// <summary>
    /// The console's root view. Activate puts the login view into its region and, when the root
    /// is a window, shows it. It shows the busy state and the counts of the current list, and the
    /// licence conflict dialogs once the client tree has checked the servers.
    /// </summary>
    [Export(typeof(IShellViewModel))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class ShellViewModel : ViewModel, IShellViewModel
    {
        private readonly IViewRegionManager _regionManager;
        private readonly ILoginViewModel _loginViewModel;
        private readonly IAdminServiceSettings _serviceSettings;
        private readonly IUIVisualizerService _uiVisualizer;
        private int _selectedItems = -1;
        private int _items = -1;

        public DependencyObject View { get; set; }

        public bool IsBusy
        {
            get { return GetValue<bool>(nameof(IsBusy)); }
            private set { SetValue(nameof(IsBusy), value); }
        }

        public string BusyMessage
        {
            get { return GetValue<string>(nameof(BusyMessage)); }
            private set { SetValue(nameof(BusyMessage), value); }
        }

        /// <summary>
        /// "selected / total" of the current list; empty while the current view has no list.
        /// </summary>
        public string ItemsInfo
        {
            get { return GetValue(nameof(ItemsInfo), string.Empty); }
            private set { SetValue(nameof(ItemsInfo), value); }
        }

        [ImportingConstructor]
        public ShellViewModel(IViewRegionManager regionManager, ILoginViewModel loginViewModel, IMessenger messenger,
                              IAdminServiceSettings serviceSettings, IUIVisualizerService uiVisualizer)
        {
            _regionManager = regionManager;
            _loginViewModel = loginViewModel;
            _serviceSettings = serviceSettings;
            _uiVisualizer = uiVisualizer;
            messenger.Subscribe<GlobalBusyEvent>(OnGlobalBusy);
            messenger.Subscribe<ItemsEvent>(OnItems);
            messenger.Subscribe<CheckLicenseEvent>(OnCheckLicense);
        }

        public void Activate()
        {
            _regionManager.Set(RegionNames.LoginView, _loginViewModel.View);
            ((FrameworkElement)View).DataContext = this;

            var window = View as Window;
            if (window != null)
            {
                window.Show();
                window.Activate();
            }
        }

        public void OnGlobalBusy(GlobalBusyEvent e)
        {
            IsBusy = e.IsBusy;
            BusyMessage = e.IsBusy ? e.Message : null;
        }

        /// <summary>
        /// A count left out (null) keeps the last one; -1 stands for a view without a list.
        /// </summary>
        public void OnItems(ItemsEvent e)
        {
            _selectedItems = e.Selected ?? _selectedItems;
            _items = e.Count ?? _items;
            ItemsInfo = _items < 0 ? string.Empty : string.Format("{0} / {1}", Math.Max(_selectedItems, 0), _items);
        }

        /// <summary>
        /// Of the event's servers, the connected ones without a valid licence conflict. When they
        /// are all home servers, the home server dialog tells of it; otherwise the licence conflict
        /// dialog lists them.
        /// </summary>
        public void OnCheckLicense(CheckLicenseEvent e)
        {
            var conflicts = _serviceSettings.Server
                .Where(s => e.Server.Contains(s.Key, StringComparer.OrdinalIgnoreCase) && s.Value.IsConnected && !s.Value.IsValidLicense)
                .ToList();
            if (conflicts.Count == 0)
                return;

            if (conflicts.All(s => s.Value.IsHomeServer))
            {
                _uiVisualizer.ShowDialogModel<ILicenseConflictDialogHomeServerViewModel>(this, new DialogOptions { Buttons = new[] { DialogButton.Ok } });
            }
            else
            {
                _uiVisualizer.ShowDialogModel<ILicenseConflictDialogViewModel>(this, new DialogOptions
                {
                    Buttons = null,
                    Init = m => ((ILicenseConflictDialogViewModel)m).Init(conflicts)
                });
            }
        }
    }
}
