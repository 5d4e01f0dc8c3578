using System.Collections.Generic;

using Dalnolio.AntiVirus.Business.StartUpWizard.Core.Models;

namespace Dalnolio.AntiVirus.Business.StartUpWizard.Core
{
    /// <summary>
    /// Administrative configuration of the mms servers, set from the wizard.
    /// </summary>
    public interface IAdminConfigService
    {
        void SetMiiStatus(bool enabled);

        void SetDefenseReportConfig(DefenseReportConfiguration config);

        IEnumerable<string> GetServerNames();

        bool AreMailOptionsSet();
    }
}
