/*
 * Backs a dialog that adds or edits an Active Directory server and domain login. Init chooses
 * insert or edit mode, and in edit mode it loads the stored login asynchronously into Login. OnOk
 * validates the fields, sends a copy of them to a server-side check, and stores the outcome in
 * CheckResult. A failed check shows a message and keeps the dialog open. A passing check adds or
 * updates the login and closes the dialog. CheckResult also drives the validation rules, and
 * editing an affected field resets it to Ok.
 */
using System;
using System.ComponentModel.Composition;
using System.Linq;
using Dalnolio.AntiVirus.Business.Admin.Controls.Dialogs;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Controls.Resources;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services.UIVisualizerService;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;


namespace Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels
{
  [Export(typeof(IADDetailsDialogViewModel))]
  [PartCreationPolicy(CreationPolicy.NonShared)]
  public class ADDetailsDialogViewModel : ViewDialogModelBase, IADDetailsDialogViewModel
  {
    private readonly IAdminServiceProvider _adminService;
    private readonly IUIVisualizerService _uiVisualizer;

    /// <summary>
    /// Holds a value only in edit mode; Update does nothing while it is null.
    /// </summary>
    private IDParam? _id;
    private string _serverName;
    /// <summary>
    /// Used in OnOk for the duplicate check in insert mode and to refresh the selected item in edit
    /// mode.
    /// </summary>
    private ISelectAdGroupDialogViewModel _parentModel;
    private bool _isInsertMode;

    public System.Windows.Controls.Control View { get; private set; }

    public AdLoginItem Login { get; private set; }

    /// <summary>
    /// The setter re-announces all four input fields so that their rules, which read this value,
    /// are evaluated again and the view updates its error display.
    /// </summary>
    public AdCheckServerDomainResultEnum CheckResult
    {
      get => GetValue<AdCheckServerDomainResultEnum>(nameof(CheckResult));
      set
      {
        if (CheckResult == value)
          return;

        SetValue(nameof(CheckResult), value);
        NotifyPropertyChanged(
          nameof(ADServerName),
          nameof(Domain),
          nameof(UserName),
          nameof(Password));
      }
    }

    [LocalizableRequired(typeof(Res), "Common.ErrorInvalidServer")]
    [Rule(typeof(Res), "Common.ErrorInvalidServer")]
    public string ADServerName
    {
      get => Login.ADServerName;
      set
      {
        if (Login.ADServerName == value)
          return;

        Login.ADServerName = value;
        NotifyPropertyChanged(nameof(ADServerName));
        // Only an InvalidServer state is cleared here. For example, after a check returns
        // InvalidServer, typing a new server name sets CheckResult to Ok and the field's rule
        // passes again, while an InvalidCredentials result is left untouched.
        if (CheckResult == AdCheckServerDomainResultEnum.InvalidServer)
          CheckResult = AdCheckServerDomainResultEnum.Ok;
      }
    }

    public string ServerName
    {
      get => Login.ServerName;
      // Writes straight through to Login, with no notification and no reset of CheckResult.
      set => Login.ServerName = value;
    }

    [LocalizableRequired(typeof(Res), "ADDetailsDialog.ErrorInvalidDomain")]
    [Rule(typeof(Res), "ADDetailsDialog.ErrorInvalidDomain")]
    public string Domain
    {
      get => Login.Domain;
      set
      {
        if (Login.Domain == value)
          return;

        Login.Domain = value;
        NotifyPropertyChanged(nameof(Domain));
        if (CheckResult == AdCheckServerDomainResultEnum.InvalidDomain)
          CheckResult = AdCheckServerDomainResultEnum.Ok;
      }
    }

    [LocalizableRequired(typeof(Res), "Common.ErrorInvalidUserName")]
    [Rule(typeof(Res), "Common.ErrorInvalidUserName")]
    public string UserName
    {
      get => Login.UserName;
      set
      {
        if (Login.UserName == value)
          return;

        Login.UserName = value;
        NotifyPropertyChanged(nameof(UserName));
        // UserName and Password both clear InvalidCredentials, so editing either one removes the
        // error shown on both.
        if (CheckResult == AdCheckServerDomainResultEnum.InvalidCredentials)
          CheckResult = AdCheckServerDomainResultEnum.Ok;
      }
    }

    [LocalizableRequired(typeof(Res), "Common.ErrorInvalidPassword")]
    [Rule(typeof(Res), "Common.ErrorInvalidPassword")]
    public string Password
    {
      get => Login.Password;
      set
      {
        if (Login.Password == value)
          return;

        Login.Password = value;
        NotifyPropertyChanged(nameof(Password));
        if (CheckResult == AdCheckServerDomainResultEnum.InvalidCredentials)
          CheckResult = AdCheckServerDomainResultEnum.Ok;
      }
    }

    /// <summary>
    /// Passed to the check call in OnOk both by value and by ref, so that call may replace it; it
    /// persists across repeated OnOk calls.
    /// </summary>
    private System.Guid _taskId = System.Guid.Empty;

    [ImportingConstructor]
    public ADDetailsDialogViewModel(IAdminServiceProvider adminService, IUIVisualizerService uiVisualizer)
    {
      _adminService = adminService;
      _uiVisualizer = uiVisualizer;

      // Seeded through SetValue rather than the property setter, so none of the field
      // notifications are raised before Login is created.
      SetValue(nameof(CheckResult), AdCheckServerDomainResultEnum.Ok);
      // Password starts as an empty string rather than null; the other fields keep their defaults.
      Login = new AdLoginItem { Password = string.Empty };
      View = new ADDetailsDialog();
      View.DataContext = this;

      // The rules are closures over CheckResult, so they read its current value each time
      // validation runs.
      InitRules();
    }

    public bool IsBusy
    {
      get => GetValue<bool>(nameof(IsBusy));
      private set => SetValue(nameof(IsBusy), value);
    }

    public bool IsValid()
    {
      // The notification that follows lets the view redraw error markers for any field whose
      // result changed.
      var result = base.Validate(
        nameof(ADServerName),
        nameof(Domain),
        nameof(UserName),
        nameof(Password));
      NotifyPropertyChanged(
        nameof(ADServerName),
        nameof(Domain),
        nameof(UserName),
        nameof(Password));
      return result;
    }


    public void Add(string serverName)
    {
      Login.ServerName = serverName;
      // The completion action only shows an informational message and does not report the outcome
      // of the add.
      _adminService.InvokeAsync(
        (channel) => channel.BeginAddAdDomain,
        (channel) => channel.EndAddAdDomain,
        Login,
        () => { _uiVisualizer.ShowInformation(ResHelper<Res>.Get("ADDetailsDialog.AdAddWait")); });
    }

    public void Update()
    {
      if (!_id.HasValue)
        return;

      // The server name is taken from the id the dialog was opened with, not from the current form
      // state.
      Login.ServerName = _id.Value.ServerName;
      _adminService.InvokeAsync(
        (channel) => channel.BeginUpdateAdDomain,
        (channel) => channel.EndUpdateAdDomain,
        new ItemPair<IDParam, AdLoginItem>(_id.Value, Login), null);
    }

    public void Init(ISelectAdGroupDialogViewModel parentModel, string serverName, IDParam? id = null)
    {
      // The presence of an id is the only thing that selects edit mode; with no id the dialog
      // inserts a new login.
      if (id != null)
      {
        _isInsertMode = false;
        _id = id;
        _adminService.InvokeAsync<IDParam, AdLoginItem>(
          (channel) => channel.BeginGetAdServerDomain,
          (channel) => channel.EndGetAdServerDomain,
          id.Value,
          (r) =>
          {
            // A null reply leaves the empty Login created in the constructor, so the fields stay
            // blank.
            if (r != null)
            {
              Login = r;
              NotifyPropertyChanged(
                nameof(ADServerName),
                nameof(Domain),
                nameof(UserName),
                nameof(Password));
            }
          });
      }
      else
        _isInsertMode = true;

      _parentModel = parentModel;
      _serverName = serverName;
    }

    public void OnOk()
    {
      if (!IsValid())
        return;

      // Sends a copy of the fields, with ServerName taken from the value passed to Init rather
      // than from Login.
      var login = new AdLoginItem
      {
        ADServerName = ADServerName,
        Domain = Domain,
        Password = Password,
        UserName = UserName,
        ServerName = _serverName
      };

      // Stays true until the check callback runs, which sets it back to false before handling the
      // result.
      IsBusy = true;
      _adminService.InvokeAsync<AdLoginItem, AdCheckServerDomainResultEnum>(
        _taskId,
        (channel) => channel.BeginAdCheckServerDomain,
        (channel) => channel.EndAdCheckServerDomain,
        login,
        ref _taskId,
        result =>
        {
          IsBusy = false;
          CheckResult = result;

          // Each failure case shows a message and leaves the dialog open; the matching field rule
          // now fails until that field is edited.
          switch (result)
          {
            case AdCheckServerDomainResultEnum.InvalidDomain:
              _uiVisualizer.ShowInformation(ResHelper<Res>.Get("ADDetailsDialog.ErrorInvalidDomain"));
              break;

            case AdCheckServerDomainResultEnum.InvalidServer:
              _uiVisualizer.ShowInformation(ResHelper<Res>.Get("Common.ErrorInvalidServer"));
              break;

            case AdCheckServerDomainResultEnum.InvalidCredentials:
              _uiVisualizer.ShowInformation(ResHelper<Res>.Get("ADDetailsDialog.ErrorInvalidCredentials"));
              break;

            case AdCheckServerDomainResultEnum.Unknown:
              _uiVisualizer.ShowInformation(ResHelper<Res>.Get("ADDetailsDialog.UnknownConnectionError"));
              break;

            case AdCheckServerDomainResultEnum.Ok:
              if (_isInsertMode)
              {
                // A matching server and domain already listed in the parent blocks the insert, and
                // the dialog stays open.
                if (ServerItemStillAvailable())
                {
                  _uiVisualizer.ShowInformation(ResHelper<Res>.Get("ADDetailsDialog.ErrorServerDomainExists"));
                  break;
                }

                Add(_serverName);
              }
              else
              {
                Update();

                // Updates the parent's selected row in place so the list shows the edit straight
                // away.
                _parentModel.SelectedServerDomainItem.ADServerName = ADServerName;
                _parentModel.SelectedServerDomainItem.Domain = Domain;
              }

              // Closes as soon as Add or Update has been started, without waiting for it to
              // finish.
              RaiseCloseRequest(true);
              break;
          }
        });
    }

    public void OnCancel() => RaiseCloseRequest(false);


    private void InitRules()
    {
      // Each rule passes unless CheckResult is the failure tied to its field; UserName and
      // Password share the InvalidCredentials failure.
      AddRule(nameof(ADServerName), new ValidateRule(() => CheckResult == AdCheckServerDomainResultEnum.InvalidServer == false));
      AddRule(nameof(Domain), new ValidateRule(() => CheckResult == AdCheckServerDomainResultEnum.InvalidDomain == false));
      AddRule(nameof(UserName), new ValidateRule(() => CheckResult == AdCheckServerDomainResultEnum.InvalidCredentials == false));
      AddRule(nameof(Password), new ValidateRule(() => CheckResult == AdCheckServerDomainResultEnum.InvalidCredentials == false));
    }

    private bool ServerItemStillAvailable()
    {
      // Compares both ADServerName and Domain with EqualsI against every server item in the
      // parent.
      return _parentModel.ServerItems.Any(item =>
        item.ADServerName.EqualsI(ADServerName) && item.Domain.EqualsI(Domain));
    }
  }
}
