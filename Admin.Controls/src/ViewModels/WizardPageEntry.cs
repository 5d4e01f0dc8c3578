/*
 * Pairs one setup-wizard step with a flag telling whether that step is accessible; both properties
 * can still be changed after construction.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels
{
    public class WizardPageEntry
    {
        /// <summary>
        /// The enum values are the defaults, running from 0 for Welcome to 5 for
        /// EmailMessageSettings.
        /// </summary>
        public enum WizardPage
        {
            Welcome,
            NewConnection,
            ActivateClient,
            SetupClientAuto,
            UpdateSettings,
            EmailMessageSettings
        }

        public WizardPageEntry(WizardPage pageName, bool isPageAccessible)
        {
            PageName = pageName;
            IsPageAccessible = isPageAccessible;
        }

        public WizardPage PageName { get; set; }
        public bool IsPageAccessible { get; set; }
    }
}
