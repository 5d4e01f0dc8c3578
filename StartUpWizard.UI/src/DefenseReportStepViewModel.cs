namespace Dalnolio.AntiVirus.Business.StartUpWizard.UI.ViewModels
{
  using Core;
  using Core.Models;
  using Core.Wpf;

  /// <summary>
  /// Offers the defense report by email. When the servers have no mail options, the mail server
  /// is asked for here and its SMTP authentication in the <see cref="SmtpAuthDialogViewModel"/>'s
  /// dialog; moving on hands the configuration to the admin service.
  /// </summary>
  public class DefenseReportStepViewModel : WizardStepBaseViewModel
  {
    #region Private Fields

    private readonly IAdminConfigService _adminService;

    private readonly IDialogService _dialogService;

    #endregion Private Fields

    #region Public Constructors

    public DefenseReportStepViewModel(IAdminConfigService adminService, IDialogService dialogService,
      SmtpAuthDialogViewModel smtpAuth)
    {
      _adminService = adminService;
      _dialogService = dialogService;
      smtpAuth.OnOk = new DelegateCommand(_ => Config.SmtpAuthConfiguration = new SmtpAuthConfiguration
      {
        AuthEvent = smtpAuth.AuthEvent,
        AuthEventInterval = smtpAuth.AuthEventInterval,
        AuthMode = smtpAuth.AuthMode,
        PopServer = smtpAuth.PopServer,
        UserName = smtpAuth.UserName,
        UserPassword = smtpAuth.UserPassword
      });
      smtpAuth.OnCancel = new DelegateCommand(_ => smtpAuth.Clear());
    }

    #endregion Public Constructors

    #region Public Properties

    public DefenseReportConfiguration Config { get; } = new DefenseReportConfiguration();

    /// <summary>
    /// Asks the service on every read: the admin console hands the service its repo only after the
    /// steps are built.
    /// </summary>
    public bool IsMailServerMissing => !_adminService.AreMailOptionsSet();

    #endregion Public Properties

    #region Public Methods

    /// <summary>
    /// A subscription without mail options asks for the SMTP authentication once; closing that
    /// dialog without OK keeps the wizard on this step.
    /// </summary>
    public override bool NextExecute()
    {
      Config.ConfigureMailServer = Config.Subscribed && IsMailServerMissing;
      if (Config.ConfigureMailServer && Config.SmtpAuthConfiguration == null)
      {
        _dialogService.ShowDialog<SmtpAuthDialogViewModel>();
        if (Config.SmtpAuthConfiguration == null)
        {
          return false;
        }
      }

      _adminService.SetDefenseReportConfig(Config);

      return base.NextExecute();
    }

    #endregion Public Methods
  }
}
