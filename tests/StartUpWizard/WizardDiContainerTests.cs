/*
 * Checks the wizard's dependency container through what it resolves. Singletons are built once and
 * get the dependencies registered before the first resolve, transients are built anew on every
 * resolve, the container returns itself as IWizardContainerService, and an unregistered type
 * throws InvalidOperationException.
 */
using System.Threading.Tasks;
using Dalnolio.AntiVirus.Business.StartUpWizard.Core;
using Dalnolio.AntiVirus.Business.StartUpWizard.Repo;
using Dalnolio.AntiVirus.Business.StartUpWizard.Repo.MMS;
using Xunit;

namespace Dalnolio.AntiVirus.Business.Tests.StartUpWizard
{
    public class WizardDiContainerTests
    {
        [Fact]
        public async Task SingletonIsCreatedOnceWithItsRegisteredDependencies()
        {
            var container = new WizardDiContainer().AddDataRepo();
            // Replaces the WCF repo the way the admin console replaces the service.
            container.RegisterSingleton<IMmsDataRepo, FakeMmsDataRepo>();

            var first = container.Resolve<IMmsDataService>();
            var second = container.Resolve<IMmsDataService>();
            // The call goes through the service to the repo, so a call recorded by the fake shows
            // that the singleton was built with the fake registered after AddDataRepo.
            await first.SetReminderAsync();

            Assert.IsType<MmsDataService>(first);
            Assert.Same(first, second);
            // Expects exactly one recorded call, written as "action " followed by the reminder's
            // action id.
            Assert.Equal(new[] { "action " + MmsActionGuids.SetReminder },
                ((FakeMmsDataRepo)container.Resolve<IMmsDataRepo>()).Calls);
        }

        [Fact]
        public void TransientIsCreatedOnEveryResolve()
        {
            var container = new WizardDiContainer().AddDataRepo();

            Assert.NotSame(container.Resolve<WcfFactory>(), container.Resolve<WcfFactory>());
        }

        [Fact]
        public void ContainerHandsItselfOnAsContainerService()
        {
            var container = new WizardDiContainer();

            Assert.Same(container, container.Resolve<IWizardContainerService>());
        }

        [Fact]
        public void UnregisteredTypeIsNotResolved()
        {
            var container = new WizardDiContainer();

            Assert.Throws<System.InvalidOperationException>(() => container.Resolve<IMmsDataService>());
        }
    }
}
