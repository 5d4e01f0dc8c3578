/*
 * Wizard step that, on Next, applies default monitor settings through the MMS data service and, on
 * Cancel, tells the service that the start was cancelled and then defers to the base step. Its
 * command opens the protection technology report PDF, whose path comes from the client secure
 * data. Back is hidden and Next is shown.
 */
namespace Dalnolio.AntiVirus.Business.StartUpWizard.UI.ViewModels
{
  using System.Threading.Tasks;
  using System.Windows.Input;
  using Core;
  using Core.Models;
  using Core.Wpf;
  using Resources;


  public class ActivateAdminViewModel : WizardStepBaseViewModel
  {
    #region Private Fields

    private readonly IMmsDataService _service;

    #endregion Private Fields

    #region Public Constructors

    public ActivateAdminViewModel(IMmsDataService service)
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

    #endregion Public Properties

    #region Private Methods

    private void OnShowProtectionTechnologyReport(object parameter)
    {
      // Task.Run moves the async service call onto the thread pool, and .Result blocks the caller
      // until the client secure data arrives.
      var reportFilePath =
        Task.Run(() => _service.GetClientSecureDataAsync()).Result
          .ProtectionTechnologyReport;

      ShowPdfReport(reportFilePath);
    }

    #endregion Private Methods

    #region Public Methods

    public override bool CancelExecute()
    {
      _service.WizardCancelStart();

      return base.CancelExecute();
    }

    public override string GetCustomCancelCommandText()
    {
      return Views.ReminderBtnCancel;
    }

    public override string GetCustomNextCommandText()
    {
      return Views.RemindetBtnNext;
    }

    public override bool IsBackVisible()
    {
      return false;
    }

    public override bool IsNextVisible()
    {
      return true;
    }

    public override bool NextExecute()
    {
      // Blocks until the settings are applied and then returns true without calling the base
      // NextExecute, so the wizard moves on.
      Task.Run(() => _service.ApplyDefaultMonitorSettingsAsync()).Wait();

      return true;
    }

    #endregion Public Methods
  }
}
