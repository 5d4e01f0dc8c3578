namespace Dalnolio.AntiVirus.Business.StartUpWizard.UI
{
  using System.Collections.Generic;
  using Core;
  using Core.Wpf;
  using ViewModels;

  /// <summary>
  /// Holds the wizard's steps in their order and the current position. The steps are resolved
  /// when the workflow is configured, so going back shows the same step again.
  /// </summary>
  public class WizardWorkflow : IWizardWorkflow
  {
    #region Private Fields

    private readonly IWizardContainerService _container;

    private readonly List<WizardStepBaseViewModel> _steps = new List<WizardStepBaseViewModel>();

    private WizardStepBaseViewModel _closeStep;

    private int _index = -1;

    #endregion Private Fields

    #region Public Constructors

    public WizardWorkflow(IWizardContainerService container)
    {
      _container = container;
    }

    #endregion Public Constructors

    #region Public Methods

    /// <summary>
    /// Start, login, activation of the monitor and end; cancelling shows the later step once.
    /// </summary>
    public void ConfigureWorkflow()
    {
      Reset();
      _steps.Add(_container.Resolve<StartStepViewModel>());
      _steps.Add(_container.Resolve<LoginStepViewModel>());
      _steps.Add(_container.Resolve<ActivateMonitorViewModel>());
      _steps.Add(_container.Resolve<EndStepViewModel>());
      _closeStep = _container.Resolve<LaterViewModel>();
    }

    /// <summary>
    /// The activation of the protection technologies when asked for, the Mii and defense report
    /// steps unless they are switched off, then the end; cancelling closes the wizard.
    /// </summary>
    public void ConfigureAdminWorkflow(bool showTechnologyDialog, bool? showMiiDialog,
      bool? showDefenseReportDialog)
    {
      Reset();
      if (showTechnologyDialog)
      {
        _steps.Add(_container.Resolve<ActivateAdminViewModel>());
      }

      if (showMiiDialog != false)
      {
        _steps.Add(_container.Resolve<EnableMiiStepViewModel>());
      }

      if (showDefenseReportDialog != false)
      {
        _steps.Add(_container.Resolve<DefenseReportStepViewModel>());
      }

      _steps.Add(_container.Resolve<EndStepViewModel>());
    }

    public WizardStepBaseViewModel Next()
    {
      if (_index < _steps.Count - 1)
      {
        _index++;
      }

      return _steps[_index];
    }

    public WizardStepBaseViewModel Back()
    {
      if (CanMoveBack())
      {
        _index--;
      }

      return _steps[_index];
    }

    public bool CanMoveBack()
    {
      return _index > 0;
    }

    public WizardStepBaseViewModel GetCustomCloseStep()
    {
      return _closeStep;
    }

    #endregion Public Methods

    #region Private Methods

    private void Reset()
    {
      _steps.Clear();
      _closeStep = null;
      _index = -1;
    }

    #endregion Private Methods
  }
}
