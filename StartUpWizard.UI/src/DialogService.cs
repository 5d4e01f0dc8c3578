namespace Dalnolio.AntiVirus.Business.StartUpWizard.UI
{
  using System;
  using System.Collections.Generic;
  using System.Windows;
  using Core;
  using ViewModels;
  using Views;

  /// <summary>
  /// Opens the window mapped to a view model type, with the view model resolved from the container
  /// as its DataContext. The steps inside the wizard's window are shown through the window's data
  /// templates.
  /// </summary>
  public class DialogService : IDialogService
  {
    #region Private Fields

    private readonly IWizardContainerService _container;

    private readonly Dictionary<Type, Type> _windowTypes = new Dictionary<Type, Type>();

    #endregion Private Fields

    #region Public Constructors

    public DialogService(IWizardContainerService container)
    {
      _container = container;
    }

    #endregion Public Constructors

    #region Public Methods

    public void ConfigureWizardUi()
    {
      _windowTypes[typeof(IStartUpViewModel)] = typeof(MainWindow);
    }

    /// <summary>
    /// The SMTP authentication dialog belongs to the defense report's mail server, so it is mapped
    /// only when that page is not switched off.
    /// </summary>
    public void ConfigureAdminWizardUi(bool showTechnologyDialog, bool? showMiiDialog,
      bool? showDefenseReportDialog)
    {
      _windowTypes[typeof(IStartUpViewModel)] = typeof(MainWindow);
      if (showDefenseReportDialog != false)
      {
        _windowTypes[typeof(SmtpAuthDialogViewModel)] = typeof(SmtpAuthDialog);
      }
    }

    public void Show<TViewModel>()
    {
      CreateWindow<TViewModel>().Show();
    }

    public void ShowDialog<TViewModel>()
    {
      CreateWindow<TViewModel>().ShowDialog();
    }

    #endregion Public Methods

    #region Private Methods

    private Window CreateWindow<TViewModel>()
    {
      if (!_windowTypes.TryGetValue(typeof(TViewModel), out var windowType))
      {
        throw new InvalidOperationException($"No view is configured for {typeof(TViewModel).FullName}.");
      }

      var window = (Window)Activator.CreateInstance(windowType);
      window.DataContext = _container.Resolve<TViewModel>();
      return window;
    }

    #endregion Private Methods
  }
}
