/*
 * Wizard step that activates on-access scanning. Next first applies the default monitor settings
 * and then asks the service to activate all from the wizard, and it blocks until both are done.
 * Cancel calls the service's activation cancel and waits for it to finish. Back is shown and
 * enabled. The report command and the report hint both read the client secure data from the
 * service synchronously each time they are used.
 */
namespace Dalnolio.AntiVirus.Business.StartUpWizard.UI.ViewModels
{
  using System.Threading.Tasks;
  using System.Windows.Input;
  using Core;
  using Core.Models;
  using Core.Wpf;
  using Resources;

  /// <summary>
  /// Aktivierung des On-Access Scanners
  /// </summary>
  public class ActivateMonitorViewModel : WizardStepBaseViewModel
  {
    #region Private Fields

    private readonly IMmsDataService _service;

    #endregion Private Fields

    #region Public Constructors

    public ActivateMonitorViewModel(IMmsDataService service)
    {
      _service = service;
      ProtectionTechnologyReportCommand =
        new DelegateCommand(OnShowProtectionTechnologyReport);
    }

    #endregion Public Constructors

    #region Public Properties

    /// <summary>
    /// Gets a <see cref="ICommand"/> to show the protection technology report.
    /// </summary>
    public ICommand ProtectionTechnologyReportCommand { get; }

    /// <summary>
    /// True only when IsMinimumNumberOfClientsSecure equals false. Each read fetches the client
    /// secure data again and blocks until it arrives.
    /// </summary>
    public bool ShowProtectionTechnologyReportText =>
      (Task.Run(() => _service.GetClientSecureDataAsync()).Result
        .IsMinimumNumberOfClientsSecure == false);

    #endregion Public Properties

    #region Private Methods

    private void OnShowProtectionTechnologyReport(object parameter)
    {
      var reportFilePath =
        Task.Run(() => _service.GetClientSecureDataAsync()).Result
          .ProtectionTechnologyReport;

      ShowPdfReport(reportFilePath);
    }

    #endregion Private Methods

    #region Public Methods

    public override bool BackCanExecute()
    {
      return true;
    }

    public override string GetCustomCancelCommandText()
    {
      return Views.StepActivationAdminBtnCancel;
    }

    public override string GetCustomNextCommandText()
    {
      return Views.StepActivationAdminBtnNext;
    }

    public override bool IsBackVisible()
    {
      return true;
    }

    public override bool IsNextVisible()
    {
      return true;
    }

    public override bool NextExecute()
    {
      // ContinueWith starts ActivateAllFromWizard once the apply task has finished, whether it
      // succeeded or failed, and Wait blocks until that continuation ends.
      Task
        .Run(() => _service.ApplyDefaultMonitorSettingsAsync())
        .ContinueWith(_ => _service.ActivateAllFromWizard())
        .Wait();

      return base.NextExecute();
    }

    public override bool CancelExecute()
    {
      Task
        .Run(() => _service.WizardCancelActivate())
        .Wait();

      return base.CancelExecute();
    }

    #endregion Public Methods
  }
}
