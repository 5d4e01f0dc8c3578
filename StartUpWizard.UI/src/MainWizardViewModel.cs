/*
 * Hosts the start-up wizard. The workflow supplies the step to show, and the current step decides
 * whether each move is allowed, what the buttons say and whether they are visible. Each button
 * first asks the step to run its action and goes on only if the step returns true. It then
 * replaces Content with the next, previous or close step and raises the command and visibility
 * changes. Navigation events from the step are passed on to all three commands.
 */
namespace Dalnolio.AntiVirus.Business.StartUpWizard.UI.ViewModels
{
  using System;
  using System.Threading;
  using System.Windows.Threading;
  using Core;
  using Core.Wpf;
  using Resources;

  /// <summary>
  /// Verantwortlich für das Umschalten der Steps im Startup Wizard
  /// </summary>
  public class MainWizardViewModel : ViewModelBase
  {
    #region Private Fields

    /// <summary>
    /// Steuert internen Zustand
    /// </summary>
    private readonly IWizardWorkflow _workflow;

    /// <summary>
    /// Aktueller Content (Step View Model) zwischengespeichert
    /// </summary>
    private WizardStepBaseViewModel _content;

    #endregion Private Fields

    #region Public Constructors

    /// <summary>
    /// The commands are created before Content is set, because the setter subscribes
    /// WizardNavigationCanExecuteChanged, which uses all three commands.
    /// </summary>
    public MainWizardViewModel(IWizardWorkflow workflow)
    {
      //init commands
      InitCommands();
      _workflow = workflow;

      // The first Next call gives the opening step. The workflow must return a non-null step,
      // because the Content setter dereferences it.
      Content = _workflow.Next();
    }

    #endregion Public Constructors

    #region Public Properties

    public DelegateCommand BackCommand { get; private set; }

    public string BackCommandText
    {
      get
      {
        // If the step's custom text is null or empty, the default resource text is used instead.
        // The Cancel and Next texts work the same way.
        var customText = _content.GetCustomBackCommandText();
        if (!String.IsNullOrEmpty(customText))
        {
          return customText;
        }
        return Views.btnBack;
      }
    }

    public DelegateCommand CancelCommand { get; private set; }
    public string CancelCommandText
    {
      get
      {
        var customText = _content.GetCustomCancelCommandText();
        if (!String.IsNullOrEmpty(customText))
        {
          return customText;
        }
        return Views.btnCancel;
      }
    }

    /// <summary>
    /// Gets <see cref="WizardStepBaseViewModel"/> dependung von
    /// aktuellem Zustand des <see cref="_workflow"/> members.
    /// </summary>
    public WizardStepBaseViewModel Content
    {
      get => _content;
      set
      {
        // The handler moves from the old step to the new one, so only the step being shown can
        // make the commands re-evaluate.
        if (_content != null)
        {
          _content.WizardNavigationCanExecuteChanged -=
            WizardNavigationCanExecuteChanged;
        }
        _content = value;
        _content.WizardNavigationCanExecuteChanged +=
          WizardNavigationCanExecuteChanged;
        OnPropertyChanged(nameof(Content));
        // The button texts depend on the step, so they are raised again here. Visibility is not
        // raised here, so callers raise it after switching.
        OnPropertyChanged(nameof(BackCommandText));
        OnPropertyChanged(nameof(NextCommandText));
        OnPropertyChanged(nameof(CancelCommandText));
      }
    }

    public bool IsBackVisible => _content.IsBackVisible();
    public bool IsNextVisible => _content.IsNextVisible();
    public DelegateCommand NextCommand { get; private set; }

    public string NextCommandText
    {
      get
      {
        var customText = _content.GetCustomNextCommandText();
        if (!String.IsNullOrEmpty(customText))
        {
          return customText;
        }
        return Views.btnNext;
      }
    }

    #endregion Public Properties

    #region Private Methods

    private bool BackCanExecute(object parameter)
    {
      // Back is enabled only when the workflow has a previous step and the step itself allows
      // going back.
      return _workflow.CanMoveBack() && _content.BackCanExecute();
    }

    private void BackExecute(object parameter)
    {
      if (!_content.BackExecute())
      {
        return;
      }

      Content = _workflow.Back();

      NextCommand.OnCanExecuteChanged();
      BackCommand.OnCanExecuteChanged();

      OnPropertyChanged(nameof(IsBackVisible));
      OnPropertyChanged(nameof(IsNextVisible));
    }

    private void ExitExecute(object parameter)
    {
      if (!_content.CancelExecute())
      {
        return;
      }

      var closeStep = _workflow.GetCustomCloseStep();
      // Cancel switches to the workflow's close step unless there is none, the close step is
      // already shown, or the end step is shown. In those cases the wizard closes instead, so
      // pressing Cancel on the close step itself ends the wizard.
      if (closeStep != null && _content != closeStep &&
          _content.GetType() != typeof(EndStepViewModel))
      {
        Content = closeStep;

        NextCommand.OnCanExecuteChanged();
        BackCommand.OnCanExecuteChanged();

        OnPropertyChanged(nameof(IsBackVisible));
        OnPropertyChanged(nameof(IsNextVisible));
      }
      else
      {
        // Shuts down the current thread's dispatcher, if it has one, which ends its message loop.
        var dispatcher = Dispatcher.FromThread(Thread.CurrentThread);
        dispatcher?.InvokeShutdown();
      }
    }

    private void InitCommands()
    {
      NextCommand = new DelegateCommand(NextExecute, NextCanExecute);
      BackCommand = new DelegateCommand(BackExecute, BackCanExecute);
      // Cancel is given no can-execute callback.
      CancelCommand = new DelegateCommand(ExitExecute);
    }

    private bool NextCanExecute(object parameter)
    {
      return _content.NextCanExecute();
    }

    private void NextExecute(object parameter)
    {
      if (!_content.NextExecute())
      {
        return;
      }

      Content = _workflow.Next();

      NextCommand.OnCanExecuteChanged();
      BackCommand.OnCanExecuteChanged();

      OnPropertyChanged(nameof(IsBackVisible));
      OnPropertyChanged(nameof(IsNextVisible));
    }

    private void WizardNavigationCanExecuteChanged(object sender, EventArgs e)
    {
      BackCommand.OnCanExecuteChanged();
      NextCommand.OnCanExecuteChanged();
      CancelCommand.OnCanExecuteChanged();
    }

    #endregion Private Methods
  }
}
