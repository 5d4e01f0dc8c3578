/*
 * View models for four server-settings screens: a dialog that adds or edits an account login, a
 * nested dialog that changes that login's password, a read-only license row, and a dialog that
 * picks a backup folder. Each dialog model builds its own view, sets itself as the DataContext,
 * and exposes IsValid for the caller to check. Callers pass state in through UpdateView (and
 * SetUserNames) before the dialog is used. The validation rules registered in the constructors are
 * lambdas that read this state only when Validate runs. The account dialog opens the password
 * dialog through the visualizer service; on a valid commit it copies the new password and sends
 * the login to the admin service asynchronously.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Tenant;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Extensions;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services.UIVisualizerService;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Module.ServerSettings.Dialogs;
using Dalnolio.AntiVirus.Business.Admin.Module.ServerSettings.Resources;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabLogin;

namespace Dalnolio.AntiVirus.Business.Admin.Module.ServerSettings.ViewModels
{
  /// <summary>
  /// NonShared creation gives every import a fresh instance, so the flags and login item set
  /// through UpdateView belong to one dialog only.
  /// </summary>
  [Export(typeof (IEditUserAccountDialogViewModel))]
  [PartCreationPolicy(CreationPolicy.NonShared)]
  public class EditUserAccountDialogViewModel : ValidationViewModel, IEditUserAccountDialogViewModel, IDialogViewModel
  {
    private readonly IUIVisualizerService _uiVisualizer;
    private readonly IAdminServiceProvider _adminService;
    /// <summary>
    /// These three flags are written only by UpdateView. They drive the offered lists, the password
    /// field visibility and whether the password rules apply.
    /// </summary>
    private bool _addUserAccount;
    private bool _mayRestoreBackups;
    private bool _mmsUserOnly;

    public Control View { get; private set; }

    /// <summary>
    /// The list is built anew on every read, so it reflects _mmsUserOnly at that moment. When
    /// _mmsUserOnly is true only the Mmsaccount entry survives the filter; otherwise all three
    /// entries are offered.
    /// </summary>
    public ObservableCollection<KeyValuePair<LoginType, string>> AccountTypeList
    {
      get
      {
        return new ObservableCollection<KeyValuePair<LoginType, string>>(new[]
        {
          new KeyValuePair<LoginType, string>(LoginType.Windowsaccount,
            ResHelper<Res>.Get("EditUserAccountDialog.itemWinUser")),
          new KeyValuePair<LoginType, string>(LoginType.Windowsgroupaccount,
            ResHelper<Res>.Get("EditUserAccountDialog.itemWinGroupUser")),
          new KeyValuePair<LoginType, string>(LoginType.Mmsaccount,
            ResHelper<Res>.Get("EditUserAccountDialog.itemMmsUser"))
        }.Where(item => (_mmsUserOnly && item.Key == LoginType.Mmsaccount) || !_mmsUserOnly));
      }
    }

    public ObservableCollection<KeyValuePair<Access, string>> AccessTypeList
    {
      get
      {
        var items = new ObservableCollection<KeyValuePair<Access, string>>
        {
          new KeyValuePair<Access, string>(Access.Read, ResHelper<Res>.Get("EditUserAccountDialog.itemAccessRead")),
          new KeyValuePair<Access, string>(Access.ReadWrite,
            ResHelper<Res>.Get("EditUserAccountDialog.itemAccessReadWrite"))
        };
        // The backup-restoring access level is offered only to callers that passed
        // mayrestoreBackup as true; otherwise the list holds just Read and ReadWrite.
        if (_mayRestoreBackups)
        {
          items.Add(new KeyValuePair<Access, string>(Access.ReadWrittenBackup,
            ResHelper<Res>.Get("EditUserAccountDialog.itemAccessReadWriteBackup")));
        }
        return items;
      }
    }

    /// <summary>
    /// Visible only while adding an Mms account. VisibilityEdit is the counterpart for editing one;
    /// Windows account types collapse both.
    /// </summary>
    public Visibility VisibilityAdd
    {
      get
      {
        if (_addUserAccount && LoginType == LoginType.Mmsaccount)
          return Visibility.Visible;
        return Visibility.Collapsed;
      }
    }

    public bool IsCreateMode
    {
      get { return _addUserAccount; }
    }

    public Visibility VisibilityEdit
    {
      get
      {
        if (!_addUserAccount && LoginType == LoginType.Mmsaccount)
          return Visibility.Visible;
        return Visibility.Collapsed;
      }
    }

    /// <summary>
    /// Plain auto-properties, so typing here raises no change notification of its own. The rules
    /// behind these attributes only bite in add mode for Mms accounts.
    /// </summary>
    [Rule(typeof (Res), "UserAccountsDialog.msgEnterAccountPassword")]
    public string Password1 { get; set; }

    [Rule(typeof (Res), "UserAccountsDialog.msgInvalidAccountPassword")]
    public string Password2 { get; set; }

    /// <summary>
    /// UserName reads and writes LoginItem directly, so it always refers to whichever item
    /// UpdateView supplied. The second attribute's tag pairs with the "duplicatedUserName" rule
    /// added in the constructor.
    /// </summary>
    [Rule(typeof (Res), "UserAccountsDialog.msgEnterAccountName")]
    [Rule(typeof (Res), "UserAccountsDialog.msgAccountNameExist", "duplicatedUserName")]
    public string UserName
    {
      get { return LoginItem.Name; }
      set { LoginItem.Name = value; }
    }

    /// <summary>
    /// Starts empty, so the duplicate-name rule passes until SetUserNames provides names.
    /// </summary>
    private IEnumerable<string> _usedUserNames = new string[] {};

    public AccountLoginItem LoginItem
    {
      get { return GetValue("LoginItem", new AccountLoginItem()); }
      set { SetValue("LoginItem", value); }
    }

    public LoginType LoginType
    {
      get { return LoginItem.LoginType; }
      set
      {
        // Writes only on an actual change. It then notifies both visibility properties, because
        // they are computed from LoginType.
        if (LoginItem.LoginType != value)
        {
          LoginItem.LoginType = value;
          NotifyPropertyChanged("LoginType", "VisibilityAdd", "VisibilityEdit");
        }
      }
    }

    public ICommand EditPasswordCommand { get; private set; }

    [ImportingConstructor]
    public EditUserAccountDialogViewModel(IUIVisualizerService uiVisualizer, IAdminServiceProvider adminService)
    {
      AddRule("UserName", new ValidateRule(() => !string.IsNullOrEmpty(UserName)));
      AddRule("UserName", new ValidateRule("duplicatedUserName", () => !_usedUserNames.ContainsI(UserName)));
      // Worked case: adding an Mms account with Password1 "a" and Password2 "b" passes the
      // Password1 rule but fails the Password2 match. In edit mode, or for a Windows type, both
      // rules return true whatever was typed.
      AddRule("Password1", new ValidateRule(() =>
      {
        if (_addUserAccount && LoginType == LoginType.Mmsaccount)
          return !string.IsNullOrEmpty(Password1);
        return true;
      }));
      AddRule("Password2", new ValidateRule(() =>
      {
        if (_addUserAccount && LoginType == LoginType.Mmsaccount)
          return Password1 == Password2;
        return true;
      }));

      _uiVisualizer = uiVisualizer;
      _adminService = adminService;
      // Starting from empty strings means an untouched add dialog fails the required Password1
      // rule but passes the match rule.
      Password1 = string.Empty;
      Password2 = string.Empty;

      EditPasswordCommand = new DelegateCommand(EditPassword);

      View = new EditUserAccountDialog();
      View.DataContext = this;
    }

    private void EditPassword(object obj)
    {
      // Init hands the nested dialog the same LoginItem object this dialog holds, so the nested
      // dialog's IsValid writes Password onto this item.
      _uiVisualizer.ShowDialogModel<IEditUserAccountPasswordDialogViewModel>(this, new DialogOptions
      {
        Title =
          ResHelper<Res>.Get("EditUserAccPassDialog.lblDlgTitel"),
        Init =
          o =>
          {
            var passwordDialogViewModel = o as IEditUserAccountPasswordDialogViewModel;
            if (passwordDialogViewModel != null)
            {
              passwordDialogViewModel.UpdateView(LoginItem);
            }
          },
        Click =
          (o, b) =>
          {
            // A non-commit button closes the dialog (true) with no change. A commit that fails
            // validation returns false, which keeps the dialog open.
            if (!b.IsCommit())
            {
              return true;
            }
            var dialogViewModel = o as EditUserAccountPasswordDialogViewModel;
            if (!dialogViewModel.IsValid())
            {
              return false;
            }
            LoginItem.Password = dialogViewModel.LoginItem.Password;
            // The updated item goes to the admin service through the Begin/End pair. The handler
            // returns without waiting for the call to finish.
            _adminService.InvokeAsync(s => s.BeginUpdateAccountLoginPassword, s => s.EndUpdateAccountLoginPassword,
              LoginItem);
            return true;
          }
      });
    }

    /// <summary>
    /// Password fields are validated only when adding an Mms account. On success Password1 is
    /// copied into LoginItem.Password, so callers read the password from the item. Other modes
    /// validate the name alone and leave Password untouched.
    /// </summary>
    public bool IsValid()
    {
      bool result;
      if ((LoginItem.LoginType == LoginType.Mmsaccount) && _addUserAccount)
      {
        result = Validate("UserName", "Password1", "Password2");
        if (result)
        {
          LoginItem.Password = Password1;
        }
      }
      else
      {
        result = Validate("UserName");
      }
      return result;
    }

    public void UpdateView(bool addUserAccount, AccountLoginItem item, bool mayrestoreBackup, bool mmsUserOnly = false)
    {
      // The flags are set before LoginItem, so anything reacting to the LoginItem change already
      // sees the new mode.
      _mmsUserOnly = mmsUserOnly;
      _mayRestoreBackups = mayrestoreBackup;
      _addUserAccount = addUserAccount;
      LoginItem = item;
    }

    public void SetUserNames(IEnumerable<string> userNames)
    {
      // Only the reference is stored, and it is enumerated again on every name validation.
      _usedUserNames = userNames;
    }
  }

  [Export(typeof (IEditUserAccountPasswordDialogViewModel))]
  [PartCreationPolicy(CreationPolicy.NonShared)]
  public class EditUserAccountPasswordDialogViewModel : ValidationViewModel, IEditUserAccountPasswordDialogViewModel,
    IDialogViewModel
  {
    /// <summary>
    /// While false every rule passes, so the fields show no errors as the user types. IsValid
    /// switches it on for a single validation pass.
    /// </summary>
    private bool _doValidate;

    public Control View { get; private set; }

    public AccountLoginItem LoginItem
    {
      get { return GetValue("LoginItem", new AccountLoginItem()); }
      set { SetValue("LoginItem", value); }
    }

    [Rule(typeof (Res), "UserAccountsDialog.msgEnterAccountPassword", "EnterAccountPassword")]
    [Rule(typeof (Res), "UserAccountsDialog.msgInvalidAccountPassword", "InvalidAccountPassword")]
    public string Password1
    {
      get { return GetValue("Password1", string.Empty); }
      set { SetValue("Password1", value); }
    }

    [Rule(typeof (Res), "UserAccountsDialog.msgInvalidAccountPassword", "InvalidAccountPassword")]
    public string Password2
    {
      get { return GetValue("Password2", string.Empty); }
      set { SetValue("Password2", value); }
    }

    public EditUserAccountPasswordDialogViewModel()
    {
      // The rule tags match the attribute tags on the properties. Worked case: Password1 "" fails
      // EnterAccountPassword; "x" against "y" fails InvalidAccountPassword on both fields.
      AddRule("Password1", new ValidateRule("EnterAccountPassword", () => _doValidate
        ? !string.IsNullOrEmpty(Password1)
        : true));
      AddRule("Password1", new ValidateRule("InvalidAccountPassword", () => _doValidate
        ? Password1 == Password2
        : true));
      AddRule("Password2", new ValidateRule("InvalidAccountPassword", () => _doValidate
        ? Password1 == Password2
        : true));

      View = new EditUserAccountPasswordDialog();
      View.DataContext = this;
    }

    public bool IsValid()
    {
      _doValidate = true;
      var result = Validate("Password1", "Password2");
      // Raised while _doValidate is still true, so anything re-evaluating the fields on this
      // notification sees the active rules. The flag is reset afterwards so later edits are not
      // flagged.
      NotifyPropertyChanged("Password1", "Password2");
      _doValidate = false;
      if (result)
      {
        LoginItem.Password = Password1;
      }
      return result;
    }

    public void UpdateView(AccountLoginItem item)
    {
      // This is the account dialog's own item (see EditPassword), not a copy made here.
      LoginItem = item;
    }
  }

  /// <summary>
  /// A display row filled once from a LicenseInfo in the constructor; every setter is private.
  /// </summary>
  public class LicenseItemViewModel : ViewModel
  {
    private readonly bool _displayLimits;

    public LicenseInfo Item { get; private set; }
    public string Alias { get; private set; }

    public string DisplayName
    {
      get
      {
        // With Alias "Lab" and ServerName "srv1" this yields "Lab (srv1)". An empty alias yields
        // just "srv1".
        if (string.IsNullOrEmpty(Alias))
        {
          return ServerName;
        }
        return Alias + " (" + ServerName + ")";
      }
    }

    public string ServerName
    {
      get { return GetValue("ServerName", string.Empty); }
      private set { SetValue("ServerName", value); }
    }

    public string LicenseTypeString
    {
      get { return GetValue<string>("LicenseTypeString"); }
      private set { SetValue("LicenseTypeString", value); }
    }

    public string MmsGuid
    {
      get { return GetValue<string>("MmsGuid"); }
      private set { SetValue("MmsGuid", value); }
    }

    public int? LicenseCount
    {
      get { return GetValue<int?>("LicenseCount"); }
      private set { SetValue("LicenseCount", value); }
    }

    public string MaxLicenses
    {
      get
      {
        // When limits are hidden, both MaxLicenses and ExpirationDate read as null, whatever value
        // is stored.
        if (!_displayLimits)
        {
          return null;
        }
        return GetValue<string>("MaxLicenses");
      }
      private set { SetValue("MaxLicenses", value); }
    }

    public DateTime? ExpirationDate
    {
      get
      {
        if (!_displayLimits)
        {
          return null;
        }
        return GetValue<DateTime?>("ExpirationDate");
      }
      private set { SetValue("ExpirationDate", value); }
    }

    public LicenseItemViewModel(string licenseTypeString, LicenseInfo info, bool displayLimits, string alias)
    {
      Item = info;
      _displayLimits = displayLimits;
      // A null or empty type string falls back to the shared "Common.Unknown" resource text.
      if (string.IsNullOrEmpty(licenseTypeString))
      {
        LicenseTypeString = ResHelper<Dalnolio.AntiVirus.Business.Admin.Controls.Resources.Res>.Get("Common.Unknown");
      }
      else
      {
        LicenseTypeString = licenseTypeString;
      }
      ServerName = info.ServerName;
      LicenseCount = info.LicenseCount;
      ExpirationDate = info.ExpirationDate;
      // A stored maximum of 0 displays the Unlimited resource text; any other value, such as 25,
      // displays as "25".
      MaxLicenses = info.MaxLicenses == 0
        ? ResHelper<Res>.Get("LicenseCountDialog.Unlimited")
        : info.MaxLicenses.ToString();
      MmsGuid = info.Guid;
      Alias = alias;
    }
  }

  [Export(typeof (IBackupFolderDialogViewModel))]
  [PartCreationPolicy(CreationPolicy.NonShared)]
  public class BackupFolderDialogViewModel : ValidationViewModel, IBackupFolderDialogViewModel, IDialogViewModel
  {
    private readonly IUIVisualizerService _uiVisualizer;

    public Control View { get; private set; }
    public ICommand SelectFolderCommand { get; private set; }
    private IEnumerable<TenantItem> _tenantItems;
    private IEnumerable<ClientTreeItem> _clientTreeItems;

    public bool Active
    {
      get { return GetValue("Active", false); }
      set { SetValue("Active", value); }
    }

    /// <summary>
    /// The pattern needs a drive letter or a leading backslash, then either a single backslash or
    /// one or more backslash-led segments. So "C:\" and "C:\Backup" match, while "C:" and "Backup"
    /// fail.
    /// </summary>
    [LocalizableRegularExpression(typeof (Dalnolio.AntiVirus.Business.Admin.Controls.Resources.Res), "Common.ProvideValidFolder",
      @"^(([a-zA-Z]\:)|(\\))(\\{1}|((\\{1})[^\\]([^/:*?<>""|]*))+)$")]
    [LocalizableRequired(typeof (Dalnolio.AntiVirus.Business.Admin.Controls.Resources.Res), "Common.ProvideValidFolderEmpty")]
    public string Folder
    {
      get { return GetValue("Folder", string.Empty); }
      set { SetValue("Folder", value); }
    }

    [ImportingConstructor]
    public BackupFolderDialogViewModel(IUIVisualizerService uiVisualizer)
    {
      _uiVisualizer = uiVisualizer;

      SelectFolderCommand = new DelegateCommand(OnSelectFolder);
      View = new BackupFolderDialog();
      View.DataContext = this;
    }

    public bool IsValid()
    {
      return Validate("Folder");
    }

    public void UpdateView(bool active, string folder, IEnumerable<ClientTreeItem> clientTreeItems,
      IEnumerable<TenantItem> tenantItems)
    {
      _clientTreeItems = clientTreeItems;
      _tenantItems = tenantItems;
      Active = active;
      // An empty folder argument keeps the current Folder value. The tree and tenant lists are
      // kept for the selector's Init.
      if (!string.IsNullOrEmpty(folder))
        Folder = folder;
    }

    private void OnSelectFolder(object obj)
    {
      _uiVisualizer.ShowDialogModel<IFileFolderSelectorDialogViewModel>(this, new DialogOptions
      {
        Title =
          ResHelper<Res>.Get("BackupSettingsView.SelectBackupFolder"),
        Click =
          (o, b) =>
          {
            if (!b.IsCommit())
            {
              return true;
            }
            var dialogViewModel = o as FileFolderSelectorDialogViewModel;
            if (!dialogViewModel.IsValid)
            {
              return false;
            }
            Folder = dialogViewModel.SelectedFileName;
            // A bare drive such as "D:" becomes "D:\", since the Folder pattern rejects a drive
            // letter on its own.
            if (Folder.EndsWith(":"))
            {
              Folder += "\\";
            }
            return true;
          },
        Init =
          o => (o as IFileFolderSelectorDialogViewModel)?.Init(ClientItemSelectorType.Path,
            _clientTreeItems, _tenantItems, true)
      });
    }
  }
}
