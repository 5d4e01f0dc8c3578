/*
 * Backs a tenant edit form. It holds the tenant being edited, validates its name and identifier,
 * can ask the server to generate an identifier from the name, and lists console accounts that can
 * be checked for the tenant. UpdateView supplies the tenant and server names, and the identifier
 * and user features rely on those values. Service calls go through InvokeAsync with Begin/End
 * method pairs and a result callback that writes back into this view model's state. The uniqueness
 * result is kept in a field that the Identifier validation rule reads, and each change to
 * Identifier starts a new uniqueness check. Adding a user opens a dialog, creates the login on
 * every server, then reloads the list with the new ids checked.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Extensions;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services.UIVisualizerService;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Module.ServerSettings.Dialogs;
using Dalnolio.AntiVirus.Business.Admin.Module.ServerSettings.Resources;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Tenant;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;

namespace Dalnolio.AntiVirus.Business.Admin.Module.ServerSettings.ViewModels
{
    [Export(typeof(IEditTenantViewModel))]
    [PartCreationPolicy(System.ComponentModel.Composition.CreationPolicy.NonShared)]
    public class EditTenantViewModel : ValidationViewModel, IEditTenantViewModel
    {
        private readonly IAdminServiceProvider _adminService;
        private readonly IUIVisualizerService _uiVisualizer;
        private readonly IAdminServiceSettings _serviceSettings;
        private readonly IAdminSettings _adminSettings;

        private TenantItem _tenant = new TenantItem();
        /// <summary>
        /// Set only by the callback in CheckIsIdentifierUnique and read by the Identifier rule from
        /// InitRules.
        /// </summary>
        private bool _identifierIsUnique = false;
        /// <summary>
        /// The identifier the tenant had when UpdateView was called; an unchanged identifier passes
        /// the uniqueness rule without a server check.
        /// </summary>
        private string _orgIdentifier;
        /// <summary>
        /// GenerateIdentifier uses only the first entry, while account loading and creation use all
        /// of them.
        /// </summary>
        private List<string> _serverNames;

        /// <summary>
        /// Each entry wraps a console login with a check state; the list is rebuilt by GetUsers.
        /// </summary>
        public ObservableCollectionEx<Selectable<TenantLoginData>> Users { get; } = new ObservableCollectionEx<Selectable<TenantLoginData>>();

        [ImportingConstructor]
        public EditTenantViewModel(IAdminServiceProvider adminService,
            IUIVisualizerService uiVisualizer,
            IAdminServiceSettings serviceSettings,
            IAdminSettings adminSettings)
        {
            // The rule registered here reads the fields lazily when validation runs, so it does
            // not matter that they are assigned afterwards.
            InitRules();
            InitCommands();

            _adminService = adminService;
            _uiVisualizer = uiVisualizer;
            _serviceSettings = serviceSettings;
            _adminSettings = adminSettings;
            View = new EditTenant() { DataContext = this };
        }

        /// <summary>
        /// The pattern accepts 1 to 32 characters from digits, ASCII letters, hyphen and
        /// underscore. For example, "acme_01" passes, while "acme 01" fails on the space.
        /// </summary>
        [LocalizableRegularExpression(typeof(Res), $"TenantManagement.{nameof(Res.msgInvalidInput)}", @"^[0-9A-Za-z-_]{1,32}$")]
        [LocalizableRequired(typeof(Res), $"TenantManagement.{nameof(Res.msgIdentifierIsEmpty)}")]
        [Rule(typeof(Res), $"TenantManagement.{nameof(Res.msgIdentIsNotUnique)}")]
        public string Identifier
        {
            get => _tenant.Identifier;
            set
            {
                if (_tenant.Identifier != value)
                {
                    _tenant.Identifier = value;
                    NotifyPropertyChanged(nameof(Identifier));
                    // Setting the identifier back to its original value skips the server call,
                    // because the rule already passes on the original value.
                    if (_tenant.Identifier != _orgIdentifier)
                        CheckIsIdentifierUnique();
                }
            }
        }

        [LocalizableRequired(typeof(Res), $"TenantManagement.{nameof(Res.msgTenantNameIsEmpty)}")]
        public string TenantName
        {
            get => _tenant.Name;
            set
            {
                if (_tenant.Name != value)
                {
                    _tenant.Name = value;
                    // GenerateIdentifierCommand can only execute with a non-empty name, so its
                    // state must be re-queried after each name change.
                    NotifyPropertyChanged(nameof(TenantName));

                    (GenerateIdentifierCommand as DelegateCommand)?.RaiseCanExecuteChanged();
                }
            }
        }

        public bool IsBusy
        {
            // Defaults to false; it stays true while new accounts are being created on the
            // servers.
            get => GetValue<bool>(false);
            set => SetValue(value);
        }

        public string Description
        {
            get => _tenant.Description;
            set
            {
                if (_tenant.Description != value)
                {
                    _tenant.Description = value;
                    NotifyPropertyChanged(nameof(Description));
                }
            }
        }

        public ICommand TenantNameChangedCommand { get; private set; }
        public ICommand GenerateIdentifierCommand { get; private set; }
        public ICommand AddUserAccountCommand { get; private set; }

        public Control View { get; }

        /// <summary>
        /// The original identifier is captured before the tenant is replaced, and the account list
        /// is reloaded for the new server names.
        /// </summary>
        public void UpdateView(TenantItem tenant, List<string> serverNames, bool create = false)
        {
            _orgIdentifier = tenant?.Identifier;
            _tenant = tenant;
            _serverNames = serverNames;
            GetUsers();
        }

        /// <summary>
        /// Only TenantName and Identifier are validated; Description has no rules.
        /// </summary>
        public bool IsValid() => Validate(nameof(TenantName), nameof(Identifier));

        public ICollection<TenantLoginData> GetSelectedLoginUsers() => Users.Where(user => user.IsSelected).Select(user => user.Item).ToList();

        /// <summary>
        /// The optional ids are checked in addition to the tenant's saved logins and any entries
        /// the user had already checked.
        /// </summary>
        private void GetUsers(IReadOnlyCollection<long> additionalSelectedUserIds = null)
        {
            // This is the username of the first ServerData entry whose server is connected, and
            // that account is left out of the list. First throws if no entry matches.
            var userName = _adminSettings.ServerData.First(x => _serviceSettings.ConnectedServers.Contains(x.Server)).Username;
            _adminService.InvokeAsync<List<string>, List<AccountLoginItem>>(b => b.BeginGetAccountLoginItems, e => e.EndGetAccountLoginItems, _serverNames, result =>
            {
                // The current checks are captured before ReplaceRange discards the old entries, so
                // they survive the reload.
                long[] selectedUsers = Users.Where(user => user.IsSelected).Select(user => user.Item.Id).ToArray();

                // Get console (Mms) accounts
                Users.ReplaceRange(result
                    .Where(item => item.LoginType == Server.Infrastructure.Models.TabLogin.LoginType.Mmsaccount
                        && item.Name != userName)
                    .Select(item => new Selectable<TenantLoginData>
                    {
                        Item = new TenantLoginData { Id = item.ID, UserName = item.Name },
                        IsSelected = false
                    }));

                // Example: if the tenant's LoginUsers hold ids {1,2} and the user had checked 3,
                // the result is {1,2,3}; with nothing checked it is {1,2}. A null LoginUsers
                // counts as empty.
                var selectedUserIds = selectedUsers.Length != 0
                    ? (_tenant.LoginUsers ?? Enumerable.Empty<TenantLoginData>()).Select(loginUser => loginUser.Id).Union(selectedUsers).ToList()
                    : (_tenant.LoginUsers ?? Enumerable.Empty<TenantLoginData>()).Select(loginUser => loginUser.Id).ToList();

                // Duplicate ids are harmless because SelectUsers only tests membership.
                if (additionalSelectedUserIds?.Count > 0)
                    selectedUserIds?.AddRange(additionalSelectedUserIds);

                SelectUsers(selectedUserIds);
            });
        }

        private void InitCommands()
        {
            TenantNameChangedCommand = new DelegateCommand(TenantNameChanged);
            GenerateIdentifierCommand = new DelegateCommand(GenerateIdentifier, _ => !string.IsNullOrEmpty(TenantName));
            AddUserAccountCommand = new DelegateCommand(AddUserAccount, _ => true);
        }

        private void TenantNameChanged(object obj)
        {
            // The identifier is generated only while it is empty, so a typed or generated
            // identifier is not overwritten by later name edits.
            if (string.IsNullOrEmpty(Identifier))
                GenerateIdentifier(null);
        }

        private void GenerateIdentifier(object obj)
        {
            if (string.IsNullOrEmpty(TenantName))
                return;

            // The result is assigned through the Identifier setter, so a generated value that
            // differs from the original also starts a uniqueness check.
            _adminService.InvokeAsync<GenerateTenantIdentifierParam, string>(
                beginMethod => beginMethod.BeginGenerateTenantIdentifier,
                endMethod => endMethod.EndGenerateTenantIdentifier,
                new GenerateTenantIdentifierParam
                {
                    ServerName = _serverNames[0],
                    TenantName = TenantName
                },
                result =>
                {
                    Identifier = result;
                }
            );
        }

        private void InitRules()
        {
            // Example: with an original value of "acme", keeping "acme" passes; changing it to
            // "acme2" passes only once the server reports it as available.
            AddRule(nameof(Identifier), new ValidateRule(() => _orgIdentifier == _tenant.Identifier || _identifierIsUnique));
        }

        private void CheckIsIdentifierUnique()
        {
            _adminService.InvokeAsync<IsIdentifierAvailableParam, bool>(
                beginMethod => beginMethod.BeginIsTenantIdentifierAvailable,
                endMethod => endMethod.EndIsTenantIdentifierAvailable,
                new IsIdentifierAvailableParam
                {
                    ServerNames = _serverNames,
                    Identifier = Identifier,
                },
                flg =>
                {
                    // The result arrives later than the edit that caused it; raising Identifier's
                    // change notification lets bindings re-read the property now that the flag is
                    // updated.
                    _identifierIsUnique = flg;
                    NotifyPropertyChanged(nameof(Identifier));
                }
            );
        }

        private void AddUserAccount(object obj)
        {
            _uiVisualizer.ShowDialogModel<IEditUserAccountDialogViewModel>(this, new DialogOptions
            {
                Title = ResHelper<Res>.Get("EditUserAccountDialog.lblDlgTitelNew"),
                Init = o =>
                {
                    if (o is IEditUserAccountDialogViewModel model)
                    {
                        // Read-write access is offered only when every selected server grants
                        // ReadWrite access.
                        model.UpdateView(true, new AccountLoginItem(), _serverNames.All(s => _serviceSettings.Server[s].AccessType == Server.Infrastructure.Models.TabLogin.Access.ReadWrite), true);
                        model.SetUserNames(GetAllUserNames());
                    }
                },
                Click = (o, b) =>
                {
                    // Any non-commit button returns true right away. A commit returns false when
                    // the dialog model is not an EditUserAccountDialogViewModel or fails
                    // validation.
                    if (!b.IsCommit())
                        return true;

                    if (!(o is EditUserAccountDialogViewModel model) || !model.IsValid())
                        return false;

                    // Builds one copy of the entered login per server, each with ServerName set to
                    // that server.
                    var items = _serverNames?.Select(server => new AccountLoginItem(model.LoginItem) { ServerName = server }).ToList();
                    IsBusy = true;
                    _adminService.InvokeAsync<List<AccountLoginItem>, List<long>>(b2 => b2.BeginAddAccountLogin, e2 => e2.EndAddAccountLogin, items, ids =>
                    {
                        // The ids returned for the created logins are passed on so the new
                        // accounts appear checked after the reload.
                        GetUsers(ids.AsReadOnly());
                        IsBusy = false;
                    });

                    return true;
                }
            });
        }

        private void SelectUsers(ICollection<long> ids)
        {
            // Every entry is set explicitly, so any entry whose id is not in the list becomes
            // unchecked.
            foreach (var user in Users)
                user.IsSelected = ids.Contains(user.Item.Id);
        }

        private IEnumerable<string> GetAllUserNames()
        {
            var userNames = new List<string>();

            // The returned list is the same instance this callback fills, so its contents depend
            // on whether the callback has already run.
            _adminService.InvokeAsync<List<string>, List<AccountLoginItem>>(b => b.BeginGetAccountLoginItems, e => e.EndGetAccountLoginItems, _serverNames, r =>
            {
                userNames.AddRange(r.Select(item => item.Name));
            });

            return userNames;
        }
    }
}
