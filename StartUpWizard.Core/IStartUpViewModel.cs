namespace Dalnolio.AntiVirus.Business.StartUpWizard.Core
{
    /// <summary>
    /// The view model of the wizard's window.
    /// </summary>
    public interface IStartUpViewModel
    {
    }
}
