using System.Threading.Tasks;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Default.Services
{
  using Dalnolio.AntiVirus.Business.StartUpWizard.Core;
  using Dalnolio.AntiVirus.Business.StartUpWizard.Core.Models;
  using Dalnolio.AntiVirus.Business.StartUpWizard.Repo;

  /// <summary>
  /// The wizard's data service when the console starts it. Repo is set after the container has
  /// built this instance; every call then runs the wizard's own MmsDataService over that repo.
  /// </summary>
  public class EnableProtectionsDataService : IMmsDataService
  {
    public IMmsDataRepo Repo { get; set; }

    private MmsDataService Service => new MmsDataService(this.Repo);

    public Task ActivateAllFromWizard()
    {
      return this.Service.ActivateAllFromWizard();
    }

    public Task ApplyDefaultMonitorSettingsAsync()
    {
      return this.Service.ApplyDefaultMonitorSettingsAsync();
    }

    public Task SetReminderAsync()
    {
      return this.Service.SetReminderAsync();
    }

    public Task<CheckLoginResultData> ValidateCredentialsAsync(AuthMode selectedAuthMode, InvariantName name, string password)
    {
      return this.Service.ValidateCredentialsAsync(selectedAuthMode, name, password);
    }

    public Task WizardCancelActivate()
    {
      return this.Service.WizardCancelActivate();
    }

    public Task WizardCancelLogin()
    {
      return this.Service.WizardCancelLogin();
    }

    public Task WizardCancelStart()
    {
      return this.Service.WizardCancelStart();
    }

    public Task SetTelemetryForSilentInstall()
    {
      return this.Service.SetTelemetryForSilentInstall();
    }

    public Task<ClientSecureData> GetClientSecureDataAsync()
    {
      return this.Service.GetClientSecureDataAsync();
    }
  }
}
