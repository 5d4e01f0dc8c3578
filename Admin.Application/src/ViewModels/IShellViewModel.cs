using System.Windows;

namespace Dalnolio.AntiVirus.Business.Admin.Application.ViewModels
{
    /// <summary>
    /// The console's root: the Bootstrapper sets its View (ShellView or MainView) and activates it
    /// once the Default module is loaded.
    /// </summary>
    public interface IShellViewModel
    {
        DependencyObject View { get; set; }

        void Activate();
    }
}
