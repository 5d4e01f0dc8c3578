namespace Dalnolio.AntiVirus.Business.StartUpWizard.Core
{
    /// <summary>
    /// Opens the window that belongs to a view model resolved from the container.
    /// </summary>
    public interface IDialogService
    {
        /// <summary>
        /// Maps the views of the stand-alone wizard.
        /// </summary>
        void ConfigureWizardUi();

        /// <summary>
        /// Maps the views of the wizard started from the admin console.
        /// </summary>
        void ConfigureAdminWizardUi(bool showTechnologyDialog, bool? showMiiDialog, bool? showDefenseReportDialog);

        /// <summary>
        /// Shows the window of <typeparamref name="TViewModel"/> and returns at once.
        /// </summary>
        void Show<TViewModel>();

        /// <summary>
        /// Shows the window of <typeparamref name="TViewModel"/> and returns when it is closed.
        /// </summary>
        void ShowDialog<TViewModel>();
    }
}
