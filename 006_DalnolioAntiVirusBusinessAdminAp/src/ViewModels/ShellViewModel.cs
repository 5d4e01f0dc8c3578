using System.ComponentModel.Composition;
using System.Windows;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;

namespace Dalnolio.AntiVirus.Business.Admin.Application.ViewModels
{
    /// <summary>
    /// The console's root view. Activate puts the login view into its region and, when the root
    /// is a window, shows it.
    /// </summary>
    [Export(typeof(IShellViewModel))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class ShellViewModel : IShellViewModel
    {
        private readonly IViewRegionManager _regionManager;
        private readonly ILoginViewModel _loginViewModel;

        public DependencyObject View { get; set; }

        [ImportingConstructor]
        public ShellViewModel(IViewRegionManager regionManager, ILoginViewModel loginViewModel)
        {
            _regionManager = regionManager;
            _loginViewModel = loginViewModel;
        }

        public void Activate()
        {
            _regionManager.Set(RegionNames.LoginView, _loginViewModel.View);

            var window = View as Window;
            if (window != null)
            {
                window.Show();
                window.Activate();
            }
        }
    }
}
