namespace Dalnolio.AntiVirus.Business.StartUpWizard.Core
{
    /// <summary>
    /// Resolves the wizard's registered types; the <see cref="WizardDiContainer"/> hands itself on
    /// under this interface.
    /// </summary>
    public interface IWizardContainerService
    {
        T Resolve<T>();
    }
}
