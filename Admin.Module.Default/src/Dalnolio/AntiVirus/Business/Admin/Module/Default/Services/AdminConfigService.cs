/*
 * Forwards admin configuration calls to the repository held in Repo. While Repo is unset, the
 * setters do nothing and GetServerNames returns null.
 */
using System.Collections.Generic;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Default.Services
{
  using Dalnolio.AntiVirus.Business.StartUpWizard.Core;
  using Dalnolio.AntiVirus.Business.StartUpWizard.Core.Models;
  using Dalnolio.AntiVirus.Business.StartUpWizard.Repo;

  public class AdminConfigService : IAdminConfigService
  {
    public IAdminConfigRepo Repo { get; set; }

    public void SetMiiStatus(bool enabled)
    {
      this.Repo?.SetMiiStatus(enabled);
    }

    public void SetDefenseReportConfig(DefenseReportConfiguration config)
    {
      this.Repo?.SetDefenseReportConfig(config);
    }

    public IEnumerable<string> GetServerNames()
    {
      return this.Repo?.GetServerNames();
    }

    /// <summary>
    /// Calls Repo without a null check, so Repo must be assigned before this is called.
    /// </summary>
    public bool AreMailOptionsSet()
    {
      return this.Repo.AreMailOptionsSet();
    }
  }
}
