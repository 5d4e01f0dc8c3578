/*
 * Builds a dependency container at construction. On startup it uses client security data and
 * command-line switches to either exit or show the wizard. A silent install records a reminder and
 * telemetry and then exits, as does any launch with arguments when the client minimum is met.
 * Otherwise an optional language switch sets the thread culture, then the workflow, UI and start
 * view follow.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows;
using Dalnolio.AntiVirus.Business.StartUpWizard.Core;
using Dalnolio.AntiVirus.Business.StartUpWizard.Repo;
using Dalnolio.AntiVirus.Business.StartUpWizard.UI;

namespace Dalnolio.AntiVirus.Business.StartUpWizard
{
    /// <summary>
    /// Interaktionslogik für "App.xaml"
    /// </summary>
    public partial class App : IDisposable
    {
        private readonly WizardDiContainer _container;

        public App()
        {
            _container = new WizardDiContainer();
            ConfigurationIocContainer();
        }

        private void Application_Exit(object sender, System.Windows.ExitEventArgs e)
        {
        }

        private void Application_Startup(object sender, System.Windows.StartupEventArgs e)
        {
            var mmsDataService = _container.Resolve<IMmsDataService>();
            // Blocks the startup thread until the async lookup finishes, so the checks below see
            // the loaded data.
            var clientSecureData = mmsDataService.GetClientSecureDataAsync().Result;

            var isSilentInstall =
                e.Args.Length > 0 && e.Args.Any(x => x.ToLowerInvariant().Contains("/silentinstall"));

            // A null minimum-secure value counts as false, so missing data keeps the wizard open
            // unless installing silently.
            var onlyMdfw = !clientSecureData.IsMinimumNumberOfClientsSecure.GetValueOrDefault() &&
                           !isSilentInstall;

            if (isSilentInstall)
            {
                mmsDataService.SetReminderAsync().Wait();
                mmsDataService.SetTelemetryForSilentInstall().Wait();
            }

            // With no arguments the wizard always shows; "/silentinstall" forces onlyMdfw to
            // false, so it always exits here.
            if (!onlyMdfw && e.Args.Length > 0)
            {
                Application.Current.Shutdown();
                return;
            }

            // For "/language=de-DE" this yields "de-DE"; with no such switch it stays null and the
            // culture is unchanged.
            var language = Array.Find(e.Args, x => x.ToLowerInvariant().Contains("/language="))
                ?.Split('=')
                .Skip(1)
                .FirstOrDefault();

            if (e.Args.Length > 0 && language != null)
            {
                var cultureInfo = new CultureInfo(language);
                Thread.CurrentThread.CurrentCulture = cultureInfo;
                Thread.CurrentThread.CurrentUICulture = cultureInfo;
            }

            var dialogService = _container.Resolve<IDialogService>();
            // The workflow is configured before the UI is set up and the start view shown.
            _container.Resolve<IWizardWorkflow>().ConfigureWorkflow();
            dialogService.ConfigureWizardUi();
            dialogService.Show<IStartUpViewModel>();
        }

        private void ConfigurationIocContainer()
        {
            _container
                .AddDialogService()
                .AddDataRepo()
                .AddWizardUi();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                _container.Dispose();
            }
        }
    }
}
