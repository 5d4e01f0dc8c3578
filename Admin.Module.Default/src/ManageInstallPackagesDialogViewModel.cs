/*
 * Backs a dialog that lists install packages from every connected server, keeps only those
 * belonging to the tenants passed to Init, and lets the user refresh, create, delete and download
 * them. Init supplies the tenants and starts loading; after that a 15-second timer re-runs Refresh
 * while the view is loaded. Server calls go through InvokeAsync with Begin/End pairs and a
 * completion callback, and the create and delete callbacks finish with a Refresh. Each Refresh
 * rebuilds the package list and restores the previous selection by package id.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Windows.Input;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Install;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Extensions;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services.UIVisualizerService;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Module.Default.Dialogs;
using Dalnolio.AntiVirus.Business.Admin.Module.Default.Resources;
using WindowsInstallPackageType = Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Install.WindowsInstallPackageType;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;
using ControlsRes = Dalnolio.AntiVirus.Business.Admin.Controls.Resources.Res;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Default.ViewModels
{
    /// <summary>
    /// NonShared creation gives each import its own instance, so every dialog has its own timer,
    /// view and selection.
    /// </summary>
    [Export(typeof(IManageInstallPackagesDialogViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class ManageInstallPackagesDialogViewModel : ViewModel, IManageInstallPackagesDialogViewModel
    {
        private readonly IAdminServiceProvider _adminService;
        private readonly IAdminSettings _settings;
        private readonly IAdminServiceSettings _serviceSettings;
        private readonly IUIVisualizerService _uiVisualizer;

        public ObservableCollectionEx<InstallPackageViewModel> SelectedItems { get; } = new ObservableCollectionEx<InstallPackageViewModel>();

        public ObservableCollectionEx<InstallPackageViewModel> InstallPackages { get; } = new ObservableCollectionEx<InstallPackageViewModel>();

        /// <summary>
        /// Each tick triggers Refresh. The timer is started by Init and by Loaded once tenants
        /// exist, and stopped when the view unloads.
        /// </summary>
        private readonly DispatcherTimer _timer = new DispatcherTimer {Interval = TimeSpan.FromSeconds(15)};

        /// <summary>
        /// Null until Init is called. Used to filter packages, to decide tenant column visibility
        /// and to seed the create dialog.
        /// </summary>
        private IEnumerable<ClientTreeItem> _tenants;

        [ImportingConstructor]
        public ManageInstallPackagesDialogViewModel(IAdminServiceProvider adminService, IUIVisualizerService uiVisualizer, IAdminServiceSettings serviceSettings, IAdminSettings settings)
        {
            _adminService = adminService;
            _uiVisualizer = uiVisualizer;
            _serviceSettings = serviceSettings;
            _settings = settings;

            _timer.Tick += Tick;

            RefreshCommand = new DelegateCommand(Refresh);
            // Creation is enabled when at least one connected server is in write mode.
            CreateInstallPackageCommand = new DelegateCommand(CreateInstallPackage, _ =>
                _serviceSettings.ConnectedServers.Any(_serviceSettings.HasWriteMode));
            DownloadInstallPackageCommand = new DelegateCommand(DownloadInstallPackage);

            // Deletion needs a non-empty selection in which every distinct server is writable. For
            // example, if the selection spans servers A and B and only A is writable, the command
            // is disabled.
            DeleteInstallPackageCommand = new DelegateCommand(DeleteInstallPackageClick,
                _ => SelectedItems.Any() && SelectedItems.Select(s => s.Item.ServerName).Distinct().All(s => _serviceSettings.HasWriteMode(s)));

            View = new ManageInstallPackagesDialog {DataContext = this};
            // The periodic refresh runs only while the dialog is shown.
            View.Unloaded += (s, e) => _timer.Stop();
            // Restarts polling when the view is shown again, but only after Init has supplied
            // tenants.
            View.Loaded += (s, e) =>
            {
                if (_tenants != null)
                {
                    _timer.Start();
                }
            };

            // Selection changes re-evaluate the commands whose availability depends on the
            // selected items.
            SelectedItems.CollectionChanged += SelectedItems_CollectionChanged;
        }

        private void DeleteInstallPackageClick(object obj)
        {
            // Only a Yes answer deletes. The selection is read when the answer arrives, not when
            // the command was invoked.
            _uiVisualizer.ShowYesNo(ResHelper<Res>.Get("CreateInstallPackageDialog.ConfirmDelete"), CustomDialogIcons.Warning,
                r =>
                {
                    if (r != CustomDialogResults.Yes)
                    {
                        return;
                    }

                    var installPackage = SelectedItems.Select(i => i.Item).ToList();

                    DeleteInstallPackage(installPackage);
                });
        }

        private void DeleteInstallPackage(IEnumerable<InstallPackage> items)
        {
            // Sends all selected packages in one call, then reloads the list once the server has
            // answered.
            _adminService.InvokeAsync(service => service.BeginDeleteInstallPackages, service => service.EndDeleteInstallPackages, items.ToList(), ()=>Refresh());
        }

        public ICommand RefreshCommand { get; }

        public ICommand CreateInstallPackageCommand { get; }

        public ICommand DeleteInstallPackageCommand { get; }

        public ICommand DownloadInstallPackageCommand { get; }

        public bool IsBusy
        {
            get => GetValue<bool>();
            set => SetValue(value);
        }

        /// <summary>
        /// Shown only with more than one tenant. Before Init the lifted comparison on null yields
        /// false.
        /// </summary>
        public bool IsTenantColumnVisible => _tenants?.Count() > 1;

        public bool IsSuperUserMode => _settings.IsSuperUserMode;

        public ObservableCollectionEx<MenuItemModel> ContextMenu
        {
            get
            {
                // A new menu collection is built on every read, but both entries share the
                // dialog's command instances.
                var menu = new ObservableCollectionEx<MenuItemModel>
                {
                    new MenuItemModel("Id-Common.Refresh", ResHelper<ControlsRes>.Get("Common.Refresh"), RefreshCommand),
                    new MenuItemModel("Id-Common.Delete", ResHelper<ControlsRes>.Get("Common.Delete"), DeleteInstallPackageCommand)
                };

                return menu;
            }
        }


        public Control View { get; }

        /// <summary>
        /// Stores the tenants, updates the column visibility and loads immediately, then starts the
        /// polling timer.
        /// </summary>
        public void Init(IEnumerable<ClientTreeItem> tenants)
        {
            _tenants = tenants;
            NotifyPropertyChanged(nameof(IsTenantColumnVisible));
            Refresh();
            _timer.Start();
        }

        private void SelectedItems_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            RefreshCommand.RaiseCanExecuteChanged();
            DeleteInstallPackageCommand.RaiseCanExecuteChanged();
        }

        private void Tick(object sender, EventArgs args)
        {
            Refresh();
        }

        private void Refresh(object obj = null)
        {
            // A refresh is skipped entirely while IsBusy is true, so a timer tick during a busy
            // state does nothing.
            if (IsBusy)
            {
                return;
            }

            // Asks all connected servers for their packages, including packages that no longer
            // currently exist.
            _adminService.InvokeAsync<GetInstallPackagesParam, List<InstallPackage>>(service => service.BeginGetInstallPackages, service => service.EndGetInstallPackages, new GetInstallPackagesParam { ServerNames = _serviceSettings.ConnectedServers, GetOnlyCurrentlyExistingPackages = false},
                r =>
                {
                    // Ids are captured before the clears below, because clearing the collections
                    // drops the selection.
                    var previouslySelectedItems = SelectedItems.Select(x => x.Item.PackageId).ToArray();

                    SelectedItems.Clear();
                    InstallPackages.Clear();
                    // Packages whose TenantId matches none of the dialog's tenants are dropped,
                    // and each remaining one is wrapped together with the tenant list.
                    InstallPackages.ReplaceRange(r.Where(item => _tenants.Any(t => t.TenantId == item.TenantId))
                                                           .Select(item => new InstallPackageViewModel(item, _tenants)));

                    // Reselects only ids that are still present. For example, if ids 3 and 7 were
                    // selected and 7 is gone, only 3 is selected again.
                    var selectedItems = InstallPackages.Where(item => previouslySelectedItems.Contains(item.Item.PackageId));

                    SelectedItems.ReplaceRange(selectedItems);
                });
        }

        private void CreateInstallPackage(object obj = null)
        {
            _uiVisualizer.ShowDialogModel<ICreateInstallPackageDialogViewModel>(this, new DialogOptions
            {
                Buttons = new[] { DialogButton.OK, DialogButton.Cancel },
                Title = ResHelper<Res>.Get("CreateInstallPackageDialog.CreateInstallPackageTitle"),
                Init = o => { (o as ICreateInstallPackageDialogViewModel)?.Init(_tenants); },
                Click = (o, button) =>
                {
                    // Any button other than OK, or an unexpected dialog model, closes the dialog
                    // without creating anything.
                    if (button != DialogButton.OK || !(o is ICreateInstallPackageDialogViewModel viewModel))
                    {
                        return true;
                    }

                    // Returning false keeps the dialog open so the user can correct invalid input.
                    if (!viewModel.IsValid())
                    {
                        return false;
                    }

                    if (viewModel.IsWindows)
                    {
                        CreateWindowsInstallPackage(viewModel);
                    }
                    else
                    {
                        CreateLimaInstallPackage(viewModel);
                    }

                    return true;
                }
            });
        }

        private void CreateWindowsInstallPackage(ICreateInstallPackageDialogViewModel viewModel)
        {
            // Only InstallClientType.Agent maps to an agent package; every other client type
            // becomes a Windows client package.
            var parameters = new CreateWindowsInstallPackageParam
            {
                ServerName = viewModel.ServerName,
                Language = viewModel.LanguageCode,
                Type = viewModel.SelectedClientType == InstallClientType.Agent
                    ? WindowsInstallPackageType.Agent
                    : WindowsInstallPackageType.Client,
                DefaultGroup = viewModel.DefaultGroup,
                LocalizedDefaultGroup = viewModel.LocalizedDefaultGroup,
                TrustPeriodDays = viewModel.TrustPeriodDays,
                SelectedRemoteScanServerId = viewModel.SelectedRemoteScanServer?.NetgroupId,
                SelectedHostAddress = viewModel.SelectedHostAddress,
                TenantId = viewModel.SelectedTenant?.TenantId
            };

            _adminService.InvokeAsync<CreateWindowsInstallPackageParam, CreateInstallPackageResult>(service => service.BeginCreateWindowsInstallPackage,
                service => service.EndCreateWindowsInstallPackage, parameters,
                ShowCreateInstallPackageResult);
        }

        private void ShowCreateInstallPackageResult(CreateInstallPackageResult result)
        {
            // Aborted shows a warning and SignatureUpdateNeccessary shows an error. Any other
            // result shows nothing, and the list is refreshed in every case.
            switch (result)
            {
                case CreateInstallPackageResult.Aborted:
                    _uiVisualizer.ShowWarning(ResHelper<Res>.Get("CreateInstallPackageDialog.PackageCreationAlreadyRunning"));
                    break;
                case CreateInstallPackageResult.SignatureUpdateNeccessary:
                    _uiVisualizer.ShowError(ResHelper<Res>.Get("CreateInstallPackageDialog.SignatureUpdateNeccessary"));
                    break;
            }

            Refresh();
        }

        private void CreateLimaInstallPackage(ICreateInstallPackageDialogViewModel viewModel)
        {
            // An unsupported client type throws inside the initializer, before any server call is
            // made.
            var parameters = new CreateLiMaInstallScriptParam
            {
                ServerName = viewModel.ServerName,
                SelectedRemoteScanServerId = viewModel.SelectedRemoteScanServer?.NetgroupId,
                SelectedHostAddress = viewModel.SelectedHostAddress,
                TenantId = viewModel.SelectedTenant?.TenantId,
                TrustPeriodDays = viewModel.TrustPeriodDays,
                Type = viewModel.SelectedClientType switch
                {
                    InstallClientType.LiMaAgent => LiMaInstallScriptType.Agent,
                    InstallClientType.MacOs => LiMaInstallScriptType.MacOs,
                    InstallClientType.LiMaClient => LiMaInstallScriptType.Client,
                    _ => throw new ArgumentException($"Type {viewModel.SelectedClientType} is not supported")
                }
            };

            // macOS packages use their own server endpoint with the same parameter object. Linux
            // agent and client scripts share the other endpoint.
            if (parameters.Type == LiMaInstallScriptType.MacOs)
            {
                _adminService.InvokeAsync<CreateLiMaInstallScriptParam, CreateInstallPackageResult>(service => service.BeginCreateMacInstallPackage,
                    service => service.EndCreateMacInstallPackage, parameters,
                    ShowCreateInstallPackageResult);
            }
            else
            {
                _adminService.InvokeAsync<CreateLiMaInstallScriptParam, CreateInstallPackageResult>(service => service.BeginCreateLiMaInstallScript,
                    service => service.EndCreateLiMaInstallScript, parameters,
                    ShowCreateInstallPackageResult);
            }
        }

        private void DownloadInstallPackage(object item)
        {
            // The command parameter must be an InstallPackage; any other value is ignored.
            if (item is InstallPackage installPackage)
            {
                HandleFileDownload(installPackage);
            }
        }

        private void HandleFileDownload(InstallPackage installPackage)
        {
            var filePath = string.Empty;

            var file = new FileInfo(installPackage.FileName);
            // The filter and default extension come from the package file name. For example,
            // "setup.exe" gives "(.exe)|*.exe".
            var options = new FileDialogOptions()
            {
                FileName = file.Name,
                Filter = "(" + file.Extension + ")|*" + file.Extension,
                DefaultExt = file.Extension
            };

            // filePath is checked right after this call, so only a path set by the callback while
            // the call runs leads on to the download. The stream is closed at once because only
            // the chosen path is used.
            _uiVisualizer.ShowSaveFileDialog(this, options, (stream, fileName, dialogResult) =>
            {
                stream?.Close();

                filePath = fileName;
            });

            // An empty or blank path, as when the save dialog gives no file name, ends here
            // without a download.
            if (string.IsNullOrWhiteSpace(filePath))
            {
                return;
            }

            // The download dialog has no buttons. It receives the download link, the target path
            // and the file size, with 0 when the size is unknown.
            var dialogOpts = new DialogOptions()
            {
                AllowResize = false,
                Buttons = new DialogButton[0],
                Title = ResHelper<Res>.Get("DownloadInstallPackageDialog.Title"),
                Init = o => (o as IDownloadInstallPackageDialogViewModel)?.UpdateViewModel(installPackage.DownloadLink,
                    filePath, installPackage.FileSizeBytes.GetValueOrDefault())
            };

            _uiVisualizer.ShowDialogModel<IDownloadInstallPackageDialogViewModel>(this, dialogOpts);
        }
    }
}
