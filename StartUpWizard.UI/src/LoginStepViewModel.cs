/*
 * Login step that checks the user name and password against the MMS data service while the user
 * types. It listens to its own PropertyChanged event. Each change to Name or Password marks that
 * field as touched and starts an async credential check. The check's result sets the cached
 * form-valid flag, the Error text and the busy indicator. Next is enabled only from that cached
 * flag.
 */
namespace Dalnolio.AntiVirus.Business.StartUpWizard.UI.ViewModels
{
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.Globalization;
  using System.Threading.Tasks;
  using Core;
  using Core.Wpf;
  using Resources;

  public class LoginStepViewModel : WizardStepBaseViewModel
  {
    #region Private Fields

    private readonly IMmsDataService _service;
    private bool _isCredValidationRunning;
    private bool _isFormValid;
    private string _name;
    private string _password;
    private AuthMode _selectedAuthMode;
    /// <summary>
    /// Names of the fields the user has edited at least once. GetErrorForProperty reports an empty
    /// field only if its name is in this set, so a fresh form shows no errors.
    /// </summary>
    private readonly HashSet<string> _triggeredPropertyNames;

    #endregion Private Fields

    #region Public Constructors

    public LoginStepViewModel(IMmsDataService service)
    {
      _service = service;
      _triggeredPropertyNames = new HashSet<string>();
      PropertyChanged += LoginStepViewModel_PropertyChanged;
    }

    #endregion Public Constructors

    #region Public Properties

    public bool IsCredValidationRunning
    {
      get => _isCredValidationRunning;
      private set
      {
        _isCredValidationRunning = value;
        OnPropertyChanged(nameof(IsCredValidationRunning));
      }
    }

    public string Name
    {
      get => _name;
      set
      {
        _name = value;
        OnPropertyChanged(nameof(Name));
      }
    }

    public string Password
    {
      get => _password;
      set
      {
        _password = value;
        OnPropertyChanged(nameof(Password));
      }
    }

    public AuthMode SelectedAuthMode
    {
      get => _selectedAuthMode;
      set
      {
        _selectedAuthMode = value;
        OnPropertyChanged(nameof(SelectedAuthMode));
      }
    }

    #endregion Public Properties

    #region Public Methods

    public override bool CancelExecute()
    {
      // Blocks until the service has recorded the login cancel, and only then lets the base step
      // handle it.
      Task.Run(() => _service.WizardCancelLogin()).Wait();

      return base.CancelExecute();
    }

    public override string GetCustomCancelCommandText()
    {
      return Views.btnStep3Cancel;
    }

    public override string GetCustomNextCommandText()
    {
      return Views.btnStep3Next;
    }

    public override bool NextCanExecute()
    {
      // Starts false, so Next stays disabled until a credential check has succeeded.
      return _isFormValid;
    }

    #endregion Public Methods

    #region Private Methods

    private async Task<bool> ValidateAsync()
    {
      // If either field is empty, no server call is made, Error keeps its old value, and the
      // result is false.
      if (!string.IsNullOrEmpty(Name) && !string.IsNullOrEmpty(Password))
      {
        var credResp = await ValidateCredAsync().ConfigureAwait(false);

        if (!credResp.IsValid)
        {
          Error = Views.errorLogin;
        }
        else if (!credResp.IsAdmin)
        {
          Error = Views.errorLoginNoAdmin;
        }
        else
        {
          Error = string.Empty;
          return true;
        }
      }

      return false;
    }

    private async Task<CheckLoginResultData> ValidateCredAsync()
    {
      // Any selection other than None maps to ApiUser in the core enum.
      var mode = SelectedAuthMode == AuthMode.None
        ? Core.AuthMode.None
        : Core.AuthMode.ApiUser;
      return await _service
        .ValidateCredentialsAsync(mode, new InvariantName(Name), Password)
        .ConfigureAwait(false);
    }
    #endregion Private Methods

    #region Protected Methods

    protected override string GetErrorForProperty(string propertyName)
    {
      var error = string.Empty;

      switch (propertyName)
      {
        case nameof(Name):
          // When the form first appears, Name is null but untouched, so there is no error. Once
          // the user types a name and clears it, the field is touched and empty, so an error is
          // returned.
          if (_triggeredPropertyNames.Contains(nameof(Name)) &&
              string.IsNullOrEmpty(Name))
          {
            error = string.Format(CultureInfo.CurrentCulture,
              Views.errorSelectedAuthModeNotSet, propertyName);
          }

          break;

        case nameof(Password):
          if (_triggeredPropertyNames.Contains(nameof(Password)) &&
              string.IsNullOrEmpty(Password))
          {
            error = string.Format(CultureInfo.CurrentCulture,
              Views.errorSelectedAuthModeNotSet, propertyName);
          }

          break;

        // The auth mode never produces a field error, and property names not listed here also get
        // an empty string.
        case nameof(SelectedAuthMode):
          error = string.Empty;
          break;
      }

      return error;
    }

    #endregion Protected Methods

    #region Private Methods

    private void LoginStepViewModel_PropertyChanged(object sender,
      PropertyChangedEventArgs e)
    {
      if (UpdateTriggeredPropertyNames(e))
      {
        IsCredValidationRunning = true;

        // Changing SelectedAuthMode never gets here, so it starts no new check.
        var validationTask = Task.Run(ValidateAsync);
        // The awaiter's continuation runs after the check ends, on the synchronization context
        // captured here if there is one.
        validationTask.GetAwaiter().OnCompleted(() =>
        {
          if (validationTask.IsCompleted && !validationTask.IsFaulted)
          {
            _isFormValid = validationTask.Result;
          }
          else
          {
            // A faulted check means the server could not be asked, so a server error replaces any
            // credential error and Next is disabled.
            Error = Views.errorLoginServer;

            _isFormValid = false;
          }
          // Raised after the flag changes so that the wizard can ask again whether Next is
          // enabled.
          OnWizardNavigationCanExecuteChanged();

          IsCredValidationRunning = false;
        });
      }
    }

    private bool UpdateTriggeredPropertyNames(PropertyChangedEventArgs e)
    {
      switch (e.PropertyName)
      {
        case nameof(Name):
          _triggeredPropertyNames.Add(nameof(Name));
          return true;
        case nameof(Password):
          _triggeredPropertyNames.Add(nameof(Password));
          return true;

        default:
          return false;
      }
    }

    #endregion Private Methods
  }
}
