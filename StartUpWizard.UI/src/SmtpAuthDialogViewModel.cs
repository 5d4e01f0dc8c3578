/*
 * Holds the values of an SMTP authentication dialog: the AuthEvent flag and its interval, the auth
 * mode, the POP server, the user name and the password. Each value raises a property change when
 * it is set. Nothing in this class assigns OnOk or OnCancel, so they stay null until they are set
 * from outside.
 */
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabMailoptions;
using System.Windows.Input;

namespace Dalnolio.AntiVirus.Business.StartUpWizard.UI.ViewModels
{
  using System.Runtime.CompilerServices;
  using Core;
  using Core.Wpf;

  public class SmtpAuthDialogViewModel : WizardStepBaseViewModel
  {
    #region Private Fields

    private bool _authEvent;
    /// <summary>
    /// Starts at 1, the same value that Clear restores.
    /// </summary>
    private int _authEventInterval = 1;
    private SmtpAuthMode _authMode;
    private string _popServer;
    private string _userName;
    private string _userPassword;

    #endregion Private Fields

    #region Public Properties

    public ICommand OnOk { get; set; }

    public ICommand OnCancel { get; set; }

    public bool AuthEvent
    {
      get => _authEvent;
      set
      {
        _authEvent = value;
        OnPropertyChanged();
      }
    }

    public int AuthEventInterval
    {
      get => _authEventInterval;
      set
      {
        _authEventInterval = value;
        OnPropertyChanged();
      }
    }

    public SmtpAuthMode AuthMode
    {
      get => _authMode;
      set
      {
        _authMode = value;
        OnPropertyChanged();
      }
    }

    public string PopServer
    {
      get => _popServer;
      set
      {
        _popServer = value;
        OnPropertyChanged();
      }
    }

    public string UserName
    {
      get => _userName;
      set
      {
        _userName = value;
        OnPropertyChanged();
      }
    }

    public string UserPassword
    {
      get => _userPassword;
      set
      {
        _userPassword = value;
        OnPropertyChanged();
      }
    }

    #endregion Public Properties

    #region Public Methods

    /// <summary>
    /// Resets through the properties rather than the fields, so every reset raises its change
    /// notification and bound views show the cleared values.
    /// </summary>
    public void Clear()
    {
      AuthEvent = false;
      AuthEventInterval = 1;
      AuthMode = SmtpAuthMode.None;
      PopServer = null;
      UserName = null;
      UserPassword = null;
    }

    #endregion Public Methods
  }
}
