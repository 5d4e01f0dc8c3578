using System;
using System.IO;
using System.Text;
using System.Threading.Tasks;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Default.Repo
{
  using Dalnolio.AntiVirus.Business.StartUpWizard.Core;
  using Dalnolio.AntiVirus.Business.StartUpWizard.Core.Models;
  using Dalnolio.AntiVirus.Business.StartUpWizard.Repo;
  using Dalnolio.AntiVirus.Business.StartUpWizard.Repo.Models;

  /// <summary>
  /// The wizard's server access when the console starts it: actions and telemetry go through the
  /// console's own connections, handed in as callbacks, and the protection technology report is
  /// the one the console fetched before the wizard opened.
  /// </summary>
  public class EnableProtectionsDataRepo : IMmsDataRepo
  {
    private readonly Action<Guid> _telemetryAction;
    private readonly Action<Guid> _processAction;
    private readonly string _protectionTechnologyReport;
    private string _reportFilePath;

    public EnableProtectionsDataRepo(Action<Guid> telemetryAction, Action<Guid> processAction, string protectionTechnologyReport)
    {
      _telemetryAction = telemetryAction;
      _processAction = processAction;
      _protectionTechnologyReport = protectionTechnologyReport;
    }

    /// <summary>
    /// The console's user is logged in already; the console's wizard has no login step.
    /// </summary>
    public Task<LoginResult> ValidateCredentialsAsync(AuthMode selectedAuthMode, InvariantName name, string password)
    {
      throw new NotSupportedException();
    }

    public Task ProcessActionAsync(Guid actionGuid)
    {
      _processAction(actionGuid);
      return Task.CompletedTask;
    }

    public Task SetTelemetryAsync(Guid telemetryIdent)
    {
      _telemetryAction(telemetryIdent);
      return Task.CompletedTask;
    }

    /// <summary>
    /// The wizard opens the report as a file, so the HTML is written once to a temporary .html
    /// file and its path is handed on. Without a report there is no path.
    /// </summary>
    public Task<ClientSecureData> GetClientSecureDataAsync()
    {
      if (_reportFilePath == null && !string.IsNullOrEmpty(_protectionTechnologyReport))
      {
        var path = Path.Combine(Path.GetTempPath(), "ProtectionTechnologyReport_" + Guid.NewGuid().ToString("N") + ".html");
        File.WriteAllText(path, _protectionTechnologyReport, Encoding.UTF8);
        _reportFilePath = path;
      }

      return Task.FromResult(new ClientSecureData { ProtectionTechnologyReport = _reportFilePath });
    }
  }
}
