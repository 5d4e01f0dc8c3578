using Dalnolio.AntiVirus.Business.StartUpWizard.Core.Wpf;

namespace Dalnolio.AntiVirus.Business.StartUpWizard.Core
{
    /// <summary>
    /// The order of the wizard's steps and the current position in it.
    /// </summary>
    public interface IWizardWorkflow
    {
        /// <summary>
        /// Sets the steps of the stand-alone wizard.
        /// </summary>
        void ConfigureWorkflow();

        /// <summary>
        /// Sets the steps of the wizard started from the admin console.
        /// </summary>
        void ConfigureAdminWorkflow(bool showTechnologyDialog, bool? showMiiDialog, bool? showDefenseReportDialog);

        /// <summary>
        /// Moves to the next step and returns it; the first call returns the first step.
        /// </summary>
        WizardStepBaseViewModel Next();

        /// <summary>
        /// Moves to the previous step and returns it.
        /// </summary>
        WizardStepBaseViewModel Back();

        bool CanMoveBack();

        /// <summary>
        /// The step shown when the user cancels, or null when cancelling closes the wizard.
        /// </summary>
        WizardStepBaseViewModel GetCustomCloseStep();
    }
}
