using System;
using System.Collections.Generic;
using System.Linq;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Default.Repo
{
  using Dalnolio.AntiVirus.Business.StartUpWizard.Core.Models;
  using Dalnolio.AntiVirus.Business.StartUpWizard.Repo;

  /// <summary>
  /// The wizard's administrative settings when the console starts it: each setting is handed to
  /// the console's callback, and the server names and the mail state are the ones the console
  /// knew when the wizard opened.
  /// </summary>
  public class AdminConfigRepo : IAdminConfigRepo
  {
    private readonly Action<bool> _setMiiStatus;
    private readonly Action<DefenseReportConfiguration> _setDefenseReportConfig;
    private readonly List<string> _serverNames;
    private readonly bool _areMailOptionsSet;

    public AdminConfigRepo(Action<bool> setMiiStatus, Action<DefenseReportConfiguration> setDefenseReportConfig,
      IEnumerable<string> serverNames, bool areMailOptionsSet)
    {
      _setMiiStatus = setMiiStatus;
      _setDefenseReportConfig = setDefenseReportConfig;
      _serverNames = serverNames.ToList();
      _areMailOptionsSet = areMailOptionsSet;
    }

    public void SetMiiStatus(bool enabled)
    {
      _setMiiStatus(enabled);
    }

    public void SetDefenseReportConfig(DefenseReportConfiguration config)
    {
      _setDefenseReportConfig(config);
    }

    public List<string> GetServerNames()
    {
      return _serverNames;
    }

    public bool AreMailOptionsSet()
    {
      return _areMailOptionsSet;
    }
  }
}
