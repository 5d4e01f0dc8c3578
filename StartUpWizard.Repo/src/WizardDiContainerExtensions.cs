/*
 * Registers the repository and the service as singletons and WcfFactory as transient on the
 * wizard's container, then returns the container for chaining; a null container gives null.
 */
using Dalnolio.AntiVirus.Business.StartUpWizard.Core;
using Dalnolio.AntiVirus.Business.StartUpWizard.Repo.MMS;

namespace Dalnolio.AntiVirus.Business.StartUpWizard.Repo
{
    public static class WizardDiContainerExtensions
    {
        public static WizardDiContainer AddDataRepo(this WizardDiContainer container)
        {
            if (container == null) return null;

            // Because MmsDataRepo is a singleton, it keeps the WcfFactory it received when it was
            // created for as long as the container lives.
            container.RegisterSingleton<IMmsDataRepo, MmsDataRepo>();
            container.RegisterSingleton<IMmsDataService, MmsDataService>();

            container.RegisterTransient<WcfFactory>();

            return container;
        }
    }
}
