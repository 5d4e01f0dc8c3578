/*
 * Backs a dialog that links a client tree item to an Active Directory group and can turn on
 * automatic client installation with remote logon credentials. Init asks the admin service for the
 * item's current assignment and fills the form. With no stored AD guid the form is in Manual mode;
 * otherwise it is in Assign mode with the stored path, credentials and language. SelectCommand
 * opens a nested group picker, and a valid commit there overwrites the AD path, server, domain and
 * guid fields. OnOk validates, sends an AssignAdGroupParam built from those fields and closes once
 * the service replies. OnSelect and OnOk read the item stored by Init.
 */
using System;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Extensions;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services.UIVisualizerService;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Module.Default.Dialogs;
using Dalnolio.AntiVirus.Business.Admin.Module.Default.Resources;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Default.ViewModels
{
    /// <summary>
    /// NonShared makes MEF create a new instance for each import, so form state is not carried
    /// between dialog openings.
    /// </summary>
    [Export(typeof(ISelectAdDialogViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class SelectAdDialogViewModel : ViewDialogModelBase, ISelectAdDialogViewModel
    {
        #region Fields

        private readonly IUIVisualizerService _uiVisualizer;

        private readonly IAdminServiceSettings _serviceSettings;

        private readonly IAdminServiceProvider _adminService;

        /// <summary>
        /// Passed by reference to both InvokeAsync calls, so Init and OnOk share this one task id
        /// slot.
        /// </summary>
        private Guid _taskId = Guid.Empty;

        /// <summary>
        /// Together with _adServer and _adGuid, this is set either from the stored assignment in
        /// Init or from a committed picker selection, and is sent as-is in OnOk.
        /// </summary>
        private string _adDomain;

        private string _adServer;

        private string _adGuid;

        /// <summary>
        /// Assigned by Init and read by OnSelect (server name) and OnOk (server name, id,
        /// IsInActiveDirectory).
        /// </summary>
        private ClientTreeItemViewModel _item;

        #endregion

        #region Properties

        public Control View { get; }

        public SelectAdDialogModeType Mode
        {
            get => GetValue<SelectAdDialogModeType>(nameof(Mode), SelectAdDialogModeType.Manual);
            set => SetValue(nameof(Mode), value);
        }

        [Rule(typeof(Res), "SelectAdDialog.InvalidAdPath")]
        public string AdPath
        {
            get => GetValue<string>(nameof(AdPath));
            set => SetValue(nameof(AdPath), value);
        }

        public bool IsAutoInstall
        {
            get => GetValue<bool>(nameof(IsAutoInstall));
            // Credentials are cleared only when SetValue reports a change and the new value is
            // true. Switching auto-install on therefore starts with empty credentials, which the
            // rules then reject until they are filled. Switching it off keeps them.
            set { if (SetValue(nameof(IsAutoInstall), value) && value) { LogonUsername = LogonPassword = string.Empty; } }
        }

        public string SelectedLanguageCode
        {
            get => GetValue<string>(nameof(SelectedLanguageCode));
            set => SetValue(nameof(SelectedLanguageCode), value);
        }

        [Rule(typeof(Admin.Controls.Resources.Res), "Common.ErrorInvalidUserName")]
        public string LogonUsername
        {
            get => GetValue<string>(nameof(LogonUsername));
            set => SetValue(nameof(LogonUsername), value);
        }

        [Rule(typeof(Admin.Controls.Resources.Res), "Common.ErrorInvalidPassword")]
        public string LogonPassword
        {
            get => GetValue<string>(nameof(LogonPassword));
            set => SetValue(nameof(LogonPassword), value);
        }

        public bool IsBusy
        {
            get => GetValue<bool>(nameof(IsBusy));
            set => SetValue(nameof(IsBusy), value);
        }

        public string BusyMessage
        {
            get => GetValue<string>(nameof(BusyMessage));
            set => SetValue(nameof(BusyMessage), value);
        }

        public ICommand SelectCommand { get; }

        public ObservableCollectionEx<string> AvailableLanguageCodes { get; } = new ObservableCollectionEx<string>();

        #endregion

        #region Constructor

        [ImportingConstructor]
        public SelectAdDialogViewModel(IUIVisualizerService uiVisualizer, IAdminServiceProvider adminService, IAdminServiceSettings serviceSettings)
        {
            // The path check always passes in Manual mode; in any other mode the path must be
            // non-empty.
            AddRule(nameof(AdPath), new ValidateRule(() => Mode == SelectAdDialogModeType.Manual || !String.IsNullOrEmpty(AdPath)));
            AddRule(nameof(LogonUsername), new ValidateRule(() => !IsAutoInstall || (LogonUsername.Contains("@") ? EmailAddressValidator.ValidateUPN(LogonUsername) : EmailAddressValidator.ValidateSAM(LogonUsername))));
            // A password is required only when auto-install is on.
            AddRule(nameof(LogonPassword), new ValidateRule(() => !IsAutoInstall || !string.IsNullOrEmpty(LogonPassword)));

            _uiVisualizer = uiVisualizer;
            _adminService = adminService;

            _serviceSettings = serviceSettings;
            SelectCommand = new DelegateCommand(OnSelect);

            // The view binds to this instance, so the properties above drive the dialog's fields
            // and validation messages.
            View = new SelectAdDialog { DataContext = this };
        }

        #endregion

        #region Methods

        public void OnSelect(object obj)
        {
            // The picker is initialized with the item's server name and the currently known AD
            // server and domain. Its Click handler decides whether the picker may close.
            _uiVisualizer.ShowDialogModel<ISelectAdGroupDialogViewModel>(this, new DialogOptions
            {
                AllowResize = true,
                Title = ResHelper<Admin.Controls.Resources.Res>.Get("SelectAdGroupDialog.SelectAdGroupDialogTitle"),
                Init = (o) =>
                {
                    (o as SelectAdGroupDialogViewModel)?.Init(_item.Item.ServerName, false, default, _adServer, _adDomain);
                },
                Click = (o, b) =>
                {
                    var vm = o as SelectAdGroupDialogViewModel;
                    var canClose = true;
                    // On commit the picker closes only if its own validation passes. A valid
                    // selection copies domain, server, path and guid, then returns before Cancel
                    // is reached.
                    if (b.IsCommit())
                    {
                        bool isAdGroupSelected = vm?.IsValid() ?? false;
                        canClose = isAdGroupSelected;
                        if (isAdGroupSelected)
                        {
                            _adDomain = vm.SelectedServerDomainItem.Domain;
                            _adServer = vm.SelectedServerDomainItem.ADServerName;

                            AdPath = vm.GetAdPath();
                            _adGuid = vm.SelectedItem.Guid;
                            return canClose;
                        }
                    }

                    // Reached on a non-commit button or an invalid commit. After an invalid commit
                    // canClose stays false, so the picker remains open.
                    vm?.Cancel();

                    return canClose;
                }
            });
        }

        public void Init(ClientTreeItemViewModel item)
        {
            // A null item leaves every field, including _item, unchanged.
            if (item == null) { return; }

            IsBusy = true;

            _adminService.InvokeAsync<IDParam, NetgroupAdItem>(ref _taskId, s => s.BeginGetSelectADDialogData, s => s.EndGetSelectADDialogData, item.Item.IDParam, a =>
            {
                // Busy is cleared before the null check, so a null result still ends the busy
                // state.
                IsBusy = false;

                if (a == null) { return; }

                // An empty guid on the result is treated as "no assignment yet".
                if (String.IsNullOrEmpty(a.Guid))
                {
                    Mode = SelectAdDialogModeType.Manual;
                    IsAutoInstall = false;
                }
                else
                {
                    Mode = SelectAdDialogModeType.Assign;
                    // IsAutoInstall is set before the credentials because setting it to true
                    // clears them. The stored username and password are assigned afterwards so
                    // they survive.
                    IsAutoInstall = a.AutoClientSetup;
                    AdPath = a.AdServer + "@" + a.AdDomain + "," + a.AdAssignmentRootGroupName;
                    LogonUsername = a.RemoteUsername;
                    LogonPassword = a.RemotePassword;

                    _adGuid = a.Guid;
                    _adDomain = a.AdDomain;
                    _adServer = a.AdServer;
                }

                // Languages come from the server settings entry for the item's server. The stored
                // language is kept only when an assignment exists and that language is still
                // installed; otherwise the first one is chosen. An empty list leaves the selection
                // unchanged.
                AvailableLanguageCodes.ReplaceRange(_serviceSettings.Server[item.Item.ServerName].InstalledLanguages);
                if (!String.IsNullOrEmpty(a.Guid) && AvailableLanguageCodes.Contains(a.InstallLanguageCode))
                {
                    SelectedLanguageCode = a.InstallLanguageCode;
                }
                else if (AvailableLanguageCodes.Any())
                {
                    SelectedLanguageCode = AvailableLanguageCodes.First();
                }
            });


            // Set right after the request is started, not inside the callback.
            _item = item;
        }

        public bool Validate()
        {
            // Credentials are validated only when auto-install is on, matching the rules added in
            // the constructor.
            var isValid = Validate("AdPath", "IsAutoInstall");
            if (IsAutoInstall)
            {
                isValid &= Validate("LogonUsername", "LogonPassword");
            }

            return Mode == SelectAdDialogModeType.Assign ? isValid : isValid ? true : false;
        }

        public void OnOk()
        {
            // On failure the dialog stays open and no service call is made.
            if (!Validate()) { return; }

            IsBusy = true;
            BusyMessage = ResHelper<Res>.Get("SelectAdDialog.AdGroupAssign");

            // Combines the item's server name and id with the AD fields from Init or the picker
            // and the current form values.
            var param = new AssignAdGroupParam
            {
                ServerName = _item.Item.ServerName,
                NetgroupId = _item.Item.ID,
                AdGuid = _adGuid,
                AutoClientSetup = IsAutoInstall,
                AdServer = _adServer,
                AdDomain = _adDomain,
                LanguageCode = SelectedLanguageCode,
                RemoteUsername = LogonUsername,
                RemotePassword = LogonPassword
            };

            _adminService.InvokeAsync<AssignAdGroupParam, AssignAdGroupState>(ref _taskId, s => s.BeginAssignAdGroup, s => s.EndAssignAdGroup, param, state =>
            {
                IsBusy = false;
                // An already-assigned group and any other non-success state each show a message.
                // Only Success marks the tree item as being in Active Directory.
                if (state == AssignAdGroupState.AlreadyAssigned)
                {
                    _uiVisualizer.ShowInformation(ResHelper<Admin.Controls.Resources.Res>.Get("SelectAdGroupDialog.AdGroupAlreadyAssigned"));

                }
                else if (state != AssignAdGroupState.Success)
                {
                    _uiVisualizer.ShowInformation(ResHelper<Res>.Get("SelectAdDialog.AdGroupErrorAssign"));
                }
                else
                {
                    _item.IsInActiveDirectory = true;
                }

                // The dialog closes with a true result whatever state came back, including
                // failures.
                RaiseCloseRequest(true);
            });
        }

        public void OnCancel()
        {
            // Closes with a false result and makes no service call.
            RaiseCloseRequest(false);
        }
        #endregion
    }
}
