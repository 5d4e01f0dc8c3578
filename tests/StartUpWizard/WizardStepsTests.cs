/*
 * Drives wizard steps through the container as the UI would, with fakes standing in for the repos
 * and the dialog. The login test sets a step's properties and waits for the fake MMS repo to
 * record the login. The defense report test builds a workflow holding only the defense report step
 * and stubs the SMTP dialog and config repo. It then checks that Next either saves the config and
 * moves on, or stays on the step when the dialog is cancelled.
 */
using System.Collections.Generic;
using System.Threading;
using Dalnolio.AntiVirus.Business.Admin.Module.Default.Services;
using Dalnolio.AntiVirus.Business.StartUpWizard.Core;
using Dalnolio.AntiVirus.Business.StartUpWizard.Core.Models;
using Dalnolio.AntiVirus.Business.StartUpWizard.Repo;
using Dalnolio.AntiVirus.Business.StartUpWizard.UI;
using Dalnolio.AntiVirus.Business.StartUpWizard.UI.ViewModels;
using Xunit;

namespace Dalnolio.AntiVirus.Business.Tests.StartUpWizard
{
    public class WizardStepsTests
    {
        [Theory]
        [InlineData(AuthMode.None)]
        [InlineData(AuthMode.WindowsAuthentication)]
        public void LoginChoiceReachesTheRepoAsTheModeItSetsWinAuthFor(AuthMode choice)
        {
            var container = new WizardDiContainer().AddDataRepo().AddWizardUi();
            container.RegisterSingleton<IMmsDataRepo, FakeMmsDataRepo>();
            // Resolving the singleton here gives the same instance the step will call, so its
            // Calls list shows what the step sent.
            var repo = (FakeMmsDataRepo)container.Resolve<IMmsDataRepo>();
            var step = container.Resolve<LoginStepViewModel>();

            step.SelectedAuthMode = choice;
            step.Name = "admin";
            step.Password = "secret";

            // The login may reach the repo only after the setters return, so the test polls for up
            // to 5000 ms and fails if no call is recorded by then.
            Assert.True(SpinWait.SpinUntil(() => repo.Calls.Count > 0, 5000));
            // MmsDataRepo sets CheckLoginParam.WinAuth when this mode is WindowsAuthentication.
            Assert.Equal($"login {choice} admin secret", repo.Calls[0]);
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void DefenseReportWithoutMailOptionsAsksForSmtpAuthAndStaysWhenItIsCancelled(bool ok)
        {
            var container = new WizardDiContainer();
            container.RegisterSingleton<IDialogService, FakeDialogService>();
            container.RegisterSingleton<IAdminConfigService, AdminConfigService>();
            container.AddWizardUi();
            // Only the third flag is true, so the wizard's first content is expected to be the
            // defense report step, as the IsType check below requires.
            container.Resolve<IWizardWorkflow>().ConfigureAdminWorkflow(false, false, true);
            // Like EnableStartupWizardController: the repo is handed on after the steps are built.
            var repo = new FakeAdminConfigRepo();
            ((AdminConfigService)container.Resolve<IAdminConfigService>()).Repo = repo;
            ((FakeDialogService)container.Resolve<IDialogService>()).Ok = ok;
            var wizard = container.Resolve<MainWizardViewModel>();
            var step = Assert.IsType<DefenseReportStepViewModel>(wizard.Content);
            // A subscription with a mail server, while the fake repo reports the mail options as
            // unset, is the case that makes Next open the SMTP auth dialog.
            step.Config.Subscribed = true;
            step.Config.MailServer = "mail.local";

            wizard.NextCommand.Execute(null);

            if (ok)
            {
                Assert.IsType<EndStepViewModel>(wizard.Content);
                var config = Assert.Single(repo.Configs);
                Assert.True(config.ConfigureMailServer);
                Assert.Equal("mail.local", config.MailServer);
                // The name comes from the fake dialog, so it reaches the saved config only when OK
                // was pressed.
                Assert.Equal("smtp", config.SmtpAuthConfiguration.UserName);
            }
            else
            {
                // On Cancel the wizard keeps the same step and saves nothing. The dialog's
                // UserName is null even though the fake typed a name.
                Assert.Same(step, wizard.Content);
                Assert.Empty(repo.Configs);
                Assert.Null(container.Resolve<SmtpAuthDialogViewModel>().UserName);
            }
        }

        /// <summary>
        /// Stands in for the SMTP dialog: the user types a name and presses OK or Cancel.
        /// </summary>
        private sealed class FakeDialogService : IDialogService
        {
            private readonly IWizardContainerService _container;

            public FakeDialogService(IWizardContainerService container)
            {
                _container = container;
            }

            public bool Ok { get; set; }

            public void ConfigureWizardUi()
            {
            }

            public void ConfigureAdminWizardUi(bool showTechnologyDialog, bool? showMiiDialog, bool? showDefenseReportDialog)
            {
            }

            public void Show<TViewModel>()
            {
            }

            /// <summary>
            /// Resolves the dialog view model from the container, types a name, then runs OK or
            /// Cancel as Ok selects. Because of the cast, any TViewModel other than
            /// SmtpAuthDialogViewModel throws InvalidCastException.
            /// </summary>
            public void ShowDialog<TViewModel>()
            {
                var dialog = (SmtpAuthDialogViewModel)(object)_container.Resolve<TViewModel>();
                dialog.UserName = "smtp";
                (Ok ? dialog.OnOk : dialog.OnCancel).Execute(null);
            }
        }

        /// <summary>
        /// Keeps every defense report config it is given so the test can count them. It reports the
        /// mail options as unset, which sends the wizard to the SMTP dialog.
        /// </summary>
        private sealed class FakeAdminConfigRepo : IAdminConfigRepo
        {
            public List<DefenseReportConfiguration> Configs { get; } = new List<DefenseReportConfiguration>();

            public void SetMiiStatus(bool enabled)
            {
            }

            public void SetDefenseReportConfig(DefenseReportConfiguration config)
            {
                Configs.Add(config);
            }

            public List<string> GetServerNames()
            {
                return new List<string>();
            }

            public bool AreMailOptionsSet()
            {
                return false;
            }
        }
    }
}
