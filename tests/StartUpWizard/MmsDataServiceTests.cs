/*
 * Checks that the start-up wizard's MmsDataService turns login answers into valid and admin flags.
 * It must send each wizard event to the repository as an action or as telemetry, in the expected
 * order. Secure data must be passed back unchanged. Every test works against FakeMmsDataRepo and
 * reads its Calls log.
 */
using System.Threading.Tasks;
using Dalnolio.AntiVirus.Business.StartUpWizard.Core;
using Dalnolio.AntiVirus.Business.StartUpWizard.Core.Models;
using Dalnolio.AntiVirus.Business.StartUpWizard.Repo;
using Dalnolio.AntiVirus.Business.StartUpWizard.Repo.MMS.Contract;
using Xunit;

namespace Dalnolio.AntiVirus.Business.Tests.StartUpWizard
{
    public class MmsDataServiceTests
    {
        private readonly FakeMmsDataRepo _repo = new FakeMmsDataRepo();

        /// <summary>
        /// Every read creates a new service over the same repo. The ordered-call test keeps one
        /// instance so all its calls go through a single service.
        /// </summary>
        private MmsDataService Service => new MmsDataService(_repo);

        /// <summary>
        /// The server's result alone decides validity. Admin also needs a valid login and a rights
        /// value of 255, 1 or 2. Rights 0 gives valid without admin, and a failed login gives
        /// neither, even with 255.
        /// </summary>
        [Theory]
        [InlineData(true, 255, true, true)]
        [InlineData(true, 1, true, true)]
        [InlineData(true, 2, true, true)]
        [InlineData(true, 0, true, false)]
        [InlineData(false, 255, false, false)]
        public async Task LoginIsValidWithTheServersResultAndAdminOnlyWithAnAllowedRight(bool result, int rights,
            bool isValid, bool isAdmin)
        {
            _repo.LoginAnswer = new CheckLoginResult { Result = result, Rights = rights };

            var data = await Service.ValidateCredentialsAsync(AuthMode.ApiUser, new InvariantName("admin"), "secret");

            Assert.Equal(isValid, data.IsValid);
            Assert.Equal(isAdmin, data.IsAdmin);
            // Exactly one call must reach the repo, with the mode, name and password passed
            // through unchanged.
            Assert.Equal(new[] { $"login {AuthMode.ApiUser} admin secret" }, _repo.Calls);
        }

        [Fact]
        public async Task DefaultMonitorSettingsAreAppliedBeforeTheReminderIsRemoved()
        {
            await Service.ApplyDefaultMonitorSettingsAsync();

            // Two actions in this order: the monitor settings first, then the reminder removal.
            Assert.Equal(new[]
            {
                "action " + MmsActionGuids.ApplyMonitorSettings,
                "action " + MmsActionGuids.RemoveReminder
            }, _repo.Calls);
        }

        [Fact]
        public async Task ReminderAndActivationAreActionsWhileCancelsAndSilentInstallAreTelemetry()
        {
            var service = Service;

            await service.SetReminderAsync();
            await service.ActivateAllFromWizard();
            await service.WizardCancelStart();
            await service.WizardCancelLogin();
            await service.WizardCancelActivate();
            await service.SetTelemetryForSilentInstall();

            // Setting the reminder and activating are sent as actions. The three cancel points and
            // silent install are sent as telemetry, each with its own GUID, in call order.
            Assert.Equal(new[]
            {
                "action " + MmsActionGuids.SetReminder,
                "action " + MmsActionGuids.ActivateAllFromWizard,
                "telemetry " + MmsActionGuids.WizardCancelledStart,
                "telemetry " + MmsActionGuids.WizardCancelledLogin,
                "telemetry " + MmsActionGuids.WizardCancelledActivate,
                "telemetry " + MmsActionGuids.WizardSilentInstall
            }, _repo.Calls);
        }

        [Fact]
        public async Task ClientSecureDataIsTheReposAnswer()
        {
            _repo.ClientSecureData = new ClientSecureData
            {
                IsMinimumNumberOfClientsSecure = null,
                ProtectionTechnologyReport = "report.pdf"
            };

            var data = await Service.GetClientSecureDataAsync();

            // The service must return the repo's instance itself, not a new object built from it.
            Assert.Same(_repo.ClientSecureData, data);
        }
    }
}
