using Dalnolio.AntiVirus.Business.StartUpWizard.Core.Models;
using System.Collections.Generic;

namespace Dalnolio.AntiVirus.Business.StartUpWizard.Repo
{
    /// <summary>
    /// Access to areas of administrative configuration requiring elevated privileges
    /// </summary>
    public interface IAdminConfigRepo
    {
        /// <summary>
        /// De/Activate the iMii protection on the server machine
        /// </summary>
        void SetMiiStatus(bool enabled);

        /// <summary>
        /// Set the configuration about Defense Report email.
        /// </summary>
        void SetDefenseReportConfig(DefenseReportConfiguration config);

        /// <summary>
        /// Returns the name of available mms servers
        /// </summary>
        List<string> GetServerNames();

        /// <summary>
        /// Returns true if the server is configured to send email messages on certain conditions
        /// </summary>
        bool AreMailOptionsSet();
    }
}
