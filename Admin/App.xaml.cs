using System.Windows;
using Dalnolio.AntiVirus.Business.Admin.Application;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure;

namespace Dalnolio.AntiVirus.Business.Admin
{
    /// <summary>
    /// The console's start: runs the Bootstrapper with a window and the console's version, and shuts
    /// it down on exit.
    /// </summary>
    public partial class App : System.Windows.Application
    {
        private Bootstrapper _bootstrapper;

        private void Application_Startup(object sender, StartupEventArgs e)
        {
            _bootstrapper = new Bootstrapper();
            // The console's version, which the clients tree compares with the servers' versions.
            _bootstrapper.SetVersion(typeof(App).Assembly.GetName().Version.ToString());
            _bootstrapper.Run(new InitParam { CreateWindow = true });
        }

        private void Application_Exit(object sender, ExitEventArgs e)
        {
            _bootstrapper?.Shutdown();
        }
    }
}
