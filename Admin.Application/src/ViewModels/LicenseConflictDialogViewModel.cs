/*
 * Backs the license-conflict dialog. It creates its own LicenseConflictDialog view bound to
 * itself, with an abort command that requests closing and a command that opens a license extension
 * page in the default browser. Init must be called with the server list before NavigateToForm
 * runs, because that command reads ServerNames. With one server it navigates at once; otherwise it
 * shows a server selection dialog and navigates to the chosen server. Navigation asks the admin
 * service for license link parameters and formats a URL from a resource template, the current UI
 * language, the returned licenses and the server's update login.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Windows.Controls;
using System.Windows.Input;
using Dalnolio.AntiVirus.Business.Admin.Application.Dialogs;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Controls.Resources;
using Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services.UIVisualizerService;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;

namespace Dalnolio.AntiVirus.Business.Admin.Application.ViewModels
{
    /// <summary>
    /// Exported as non-shared, so each import through composition gets a fresh instance with its
    /// own view.
    /// </summary>
    [Export(typeof(ILicenseConflictDialogViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class LicenseConflictDialogViewModel : ViewDialogModelBase, ILicenseConflictDialogViewModel
    {
        private readonly IAdminServiceProvider _adminService;
        private readonly IAdminServiceSettings _serviceSettings;
        private readonly IUIVisualizerService _uiVisualizer;
        private readonly IAdminSettings _settings;

        public Control View { get; private set; }
        public ICommand AbortCommand { get; private set; }
        public ICommand NavigateToFormCommand { get; private set; }
        /// <summary>
        /// Filled by Init and null until then, so OnNavigateToForm depends on Init having been
        /// called first.
        /// </summary>
        public List<KeyValuePair<string, CommonServerSettings>> ServerNames { get; set; }
        public bool IsMasterAdmin
        {
            get { return GetValue("IsMasterAdmin", false); }
            set { SetValue("IsMasterAdmin", value); }
        }

        [ImportingConstructor]
        public LicenseConflictDialogViewModel(IAdminSettings settings,
            IUIVisualizerService uiVisualizer,
            IAdminServiceProvider adminService,
            IAdminServiceSettings serviceSettings)
        {
            _adminService = adminService;
            _serviceSettings = serviceSettings;
            _uiVisualizer = uiVisualizer;
            _settings = settings;

            AbortCommand = new DelegateCommand(OnAbort);
            NavigateToFormCommand = new DelegateCommand(OnNavigateToForm);
            // Copied once at construction, so later changes to settings.IsMasterAdmin are not
            // reflected here.
            IsMasterAdmin = settings.IsMasterAdmin;

            // The view model owns its view and sets itself as DataContext so the dialog's bindings
            // resolve to these commands and properties.
            View = new LicenseConflictDialog();
            View.DataContext = this;
        }

        private void OnAbort(object obj)
        {
            // Only requests closing; no navigation or service call happens on abort.
            RaiseCloseRequest(true);
        }

        public void OnNavigateToForm(object obj)
        {
            // Exactly one server skips the picker, e.g. a single entry keyed "srv1" goes straight
            // to Navigate("srv1"); zero or several entries both fall through to the selection
            // dialog.
            if (ServerNames.Count == 1)
            {
                var server = ServerNames.First();
                Navigate(server.Key);
            }
            else
            {
                _uiVisualizer.ShowDialogModel<ISelectServerNameDialogViewModel>(this,
                                                                                new DialogOptions()
                                                                                { 
                                                                                    Title = ResHelper<Res>.Get("Common.GetServerTitle"), 
                                                                                    Buttons = new[] { DialogButton.Ok, DialogButton.Cancel }, 
                                                                                    Init = o => 
                                                                                    {
                                                                                        var viewModel = o as SelectServerNameDialogViewModel;
                                                                                        if (viewModel == null)
                                                                                            return;

                                                                                        // The picker is filled from the Server values of
                                                                                        // _settings.ServerData, not from ServerNames.
                                                                                        viewModel.Init(_settings.ServerData.Select(s => s.Server));
                                                                                    }, 
                                                                                    Click = (o, button) =>
                                                                                    {
                                                                                        // Cancel skips navigation; both paths return true
                                                                                        // from the click handler.
                                                                                        if (button == DialogButton.Cancel)
                                                                                            return true;

                                                                                        var viewModel = o as SelectServerNameDialogViewModel;
                                                                                        Navigate(viewModel.SelectedServer);

                                                                                        return true;
                                                                                    }
                                                                                });
            }
        }

        public void Init(IEnumerable<KeyValuePair<string, CommonServerSettings>> enumerable)
        {
            // Materialised into a list so Count and First can be used later without enumerating
            // the source again.
            ServerNames = enumerable.ToList();
        }
        public void Navigate(string server)
        {
            // Only a known, connected server is queried; for any other name the method does
            // nothing and no page is opened.
            if (_serviceSettings.Server.ContainsKey(server) && _serviceSettings.Server[server].IsConnected)
            {
                // The request runs asynchronously through the Begin/End pair, and the URL is built
                // in the completion callback from the returned result r.
                _adminService.InvokeAsync<string, GetLicenseInfoLinkParamsResult>(
                    m => m.BeginGetLicenseInfoLinkParams,
                    m => m.EndGetLicenseInfoLinkParams,
                    server,
                    (r) =>
                    {
                        string url = string.Empty;
                        // UseTestLinks selects the test link template; both templates receive the
                        // same three arguments: the two-letter UI language code, r.Licenses and
                        // the server's URL-friendly crypted login.
                        if (_serviceSettings.Server.ContainsKey(server) &&_settings.Param.UseTestLinks )
                        {
                            url = string.Format(ResHelper<Res>.Get("Common.ExtendLicenseTestLink"), Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName, r.Licenses, _serviceSettings.Server[server].CryptedUrlFriendlyUpdateLogin);
                        }
                        else
                        {
                            url = string.Format(ResHelper<Res>.Get("Common.ExtendLicenseLink"), Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName, r.Licenses, _serviceSettings.Server[server].CryptedUrlFriendlyUpdateLogin);
                        }
                        try
                        {
                            // Starting a ProcessStartInfo with a URL hands it to the shell; any
                            // returned process object is disposed at once, and any exception from
                            // the launch is discarded so it does not propagate out of the
                            // callback.
                            using (var process = Process.Start(new ProcessStartInfo(url))) { }
                        }
                        catch { }
                    });
            }
        }
    }
}
