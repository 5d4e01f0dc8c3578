/*
 * Prepares and runs the admin client's startup, shell and shutdown. The constructor registers
 * composition catalogs, hooks satellite resource lookup when the assembly sits outside the
 * application base folder, and sets up control localization. Init loads settings from the launch
 * parameter and the config file, picks the render mode and sets the thread cultures. CreateShell
 * reads the parameter that Init stored to choose the view. InitializeModules registers every
 * module, loads only "Default", and activates the shell once that load reports back. Shutdown
 * detaches the active view, saves settings and starts logout.
 */
using System;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Threading;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using Dalnolio.AntiVirus.Business.Admin.Application.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Controls;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Controls.Resources;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Modules;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Service;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Telerik.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Application
{
    public class Bootstrapper: BootstrapperBase
    {
        /// <summary>
        /// Parameter passed to Init, or null when it was not an InitParam (the `as` cast);
        /// CreateShell reads it, so a null value leads to MainView.
        /// </summary>
        private InitParam _param;

        public Bootstrapper()
        {
            // Adds three assemblies to the shared composition resolver before anything is
            // resolved, so exports in the application, infrastructure and controls assemblies can
            // be found by Resolve.
            CompositionResolver.Instance.AddCatalog(new AssemblyCatalog(typeof(Bootstrapper).Assembly));
            CompositionResolver.Instance.AddCatalog(new AssemblyCatalog(typeof(RegionNames).Assembly));
            CompositionResolver.Instance.AddCatalog(new AssemblyCatalog(typeof(ModuleListBox).Assembly));

            // BaseDirectory ends with a separator and GetDirectoryName does not, so the trim makes
            // "C:\App\" compare equal to "C:\App"; only a real folder difference hooks the
            // resolver, since default probing does not look in this assembly's own folder.
            string currentAssemblyPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            string defaultAssemblyPath = AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar);

            if (!currentAssemblyPath.Equals(defaultAssemblyPath, StringComparison.OrdinalIgnoreCase))
            {
                AppDomain.CurrentDomain.AssemblyResolve += (s, e) =>
                    {
                        var nameParts = e.Name.Split(',');
                        if (nameParts.Length > 2)
                        {
                            string name = nameParts[0];
                            string culture = nameParts[2].Split('=') [1];

                            // Only this product's satellite resource assemblies for a specific
                            // culture are handled; neutral-culture and unrelated requests return
                            // null and are left to the runtime.
                            if (name.StartsWith("Admin.", StringComparison.OrdinalIgnoreCase) &&
                                name.EndsWith(".resources", StringComparison.OrdinalIgnoreCase) &&
                                !culture.EndsWith("neutral", StringComparison.OrdinalIgnoreCase))
                            {
                               // Tries the exact culture folder first, e.g.
                               // "<dir>\de-DE\Admin.Foo.resources.dll", then the language folder
                               // "<dir>\de\Admin.Foo.resources.dll"; if neither exists the handler
                               // returns null.
                               string resourceFileName = Path.Combine(Path.Combine(currentAssemblyPath, culture), name + ".dll");
                               if(!File.Exists(resourceFileName))
                               {
                                   resourceFileName = Path.Combine(Path.Combine(currentAssemblyPath, culture.Split('-')[0]), name + ".dll");
                               }
                               if(File.Exists(resourceFileName))
                               {
                                   return Assembly.LoadFrom(resourceFileName);
                               }
                            }
                        }
                        // Returning null lets other handlers or the runtime's normal failure take
                        // over.
                        return null;
                    };
            }
            
            // Built-in texts of the UI control library are taken from this application's
            // "TelerikTexts" resources instead of the library defaults.
            var resourceManager = ResourceManagerService.GetManager(typeof(Res), "TelerikTexts");
            LocalizationManager.Manager = new LocalizationManager() { ResourceManager = resourceManager };
        }

        /// <summary>
        /// Builds a ShellView window when the parameter requests one; otherwise a MainView user
        /// control. The view is stored on the shared shell view model before it is returned.
        /// </summary>
        protected override DependencyObject CreateShell()
        {
            var shellModel = Resolver.Resolve<IShellViewModel>();

            if(_param != null && _param.CreateWindow)
            {
                shellModel.View = new Views.ShellView();
            }
            else
            {
                shellModel.View = new Views.MainView();
            }

            return shellModel.View;
        }

        /// <summary>
        /// Settings are loaded first because the config-file help URL and the language check below
        /// both read or overwrite values in them.
        /// </summary>
        protected override void Init(object param)
        {
            var settings = Resolver.Resolve<IAdminSettings>();
            _param = param as InitParam;
            settings.Load(_param);

            ExtendSettingsFromConfigFile();

            // Software rendering is forced when a parameter asks for non-default rendering or when
            // running in a VM; a null parameter outside a VM keeps hardware rendering.
            if ((_param != null && !_param.DefaultRenderMode) || Helper.IsVm)
            {
                RenderOptions.ProcessRenderMode = RenderMode.SoftwareOnly;
            }

            // "en" is the fallback. A stored language is used only if it parses as a LanguageCode
            // after '-' becomes '_' (e.g. "de-DE" to "de_DE") and is in the available list;
            // otherwise the setting is reset to "en" so saved and applied language agree.
            var language = new System.Globalization.CultureInfo("en");
            Server.Infrastructure.Models.LanguageCode langCode;
            if (!string.IsNullOrEmpty(settings.UiLanguage)
                && Enum.TryParse(settings.UiLanguage.Replace('-', '_'), out langCode)
                && LanguageHelper.GetAvailableLanguages().Any(l => l == langCode))
            {
                language = System.Globalization.CultureInfo.GetCultureInfo(settings.UiLanguage);
            }
            else
            {
                settings.UiLanguage = "en";
            }

            // Both the formatting culture and the resource-lookup culture get the same language;
            // ShellView.InitView later reads CurrentCulture for its XAML language.
            if (!language.Equals(Thread.CurrentThread.CurrentCulture))
            {
                Thread.CurrentThread.CurrentCulture = language;
            }
            if (!language.Equals(Thread.CurrentThread.CurrentUICulture))
            {
                Thread.CurrentThread.CurrentUICulture = language;
            }
        }

        /// <summary>
        /// Applies the "onlineHelp" app setting when present. An "onlineHelpUseTopics" value that
        /// does not parse as a boolean leaves topics false; without "onlineHelp" the settings are
        /// not touched.
        /// </summary>
        private void ExtendSettingsFromConfigFile()
        {
            if (System.Configuration.ConfigurationManager.AppSettings.AllKeys.Contains("onlineHelp"))
            {
                string onlineHelp = System.Configuration.ConfigurationManager.AppSettings.Get("onlineHelp");

                if (System.Configuration.ConfigurationManager.AppSettings.AllKeys.Contains("onlineHelpUseTopics"))
                {
                    bool topics;
                    bool.TryParse(System.Configuration.ConfigurationManager.AppSettings.Get("onlineHelpUseTopics"), out topics);
                    SetOnlineHelpUrl(onlineHelp, topics);
                }
                else
                {
                    SetOnlineHelpUrl(onlineHelp);
                }
            }
        }

        /// <summary>
        /// Order matters: the active view is detached before settings are saved, and logout is only
        /// begun asynchronously with no callback state, so this returns without waiting for the
        /// server.
        /// </summary>
        public void Shutdown()
        {
            var defaultRegion = Resolver.Resolve<IViewRegionManager>();
            defaultRegion?.DettachActive();

            var settings = Resolver.Resolve<IAdminSettings>();
            settings?.Save();

            Resolver.Resolve<IAdminServiceProvider>().InvokeAsync((s) => s.BeginLogout, (s) => s.EndLogout, null);
        }

        /// <summary>
        /// Queued by ModuleLoaded once the default module has loaded.
        /// </summary>
        private void ActivateShell()
        {
            Resolver.Resolve<IShellViewModel>().Activate();
        }

        public void SetVersion(string version)
        {
            Resolver.Resolve<IAdminSettings>().SetVersion(version);
        }

        /// <summary>
        /// Blank or whitespace names are ignored so an existing value stays in place.
        /// </summary>
        public void SetServerFromLauncher(string serverName)
        {
            if (!string.IsNullOrWhiteSpace(serverName))
            {
                Resolver.Resolve<IAdminSettings>().ServerFromLauncher = serverName;
            }
        }

        /// <summary>
        /// Only absolute http or https URLs are accepted; a relative path or another scheme such as
        /// "file" leaves both the URL and the topic flag unchanged.
        /// </summary>
        internal void SetOnlineHelpUrl(string url, Boolean useTopicId = false)
        {
            var settings = Resolver.Resolve<IAdminSettings>();
            Uri uriResult;
            if (Uri.TryCreate(url, UriKind.Absolute, out uriResult)
                && new[] {Uri.UriSchemeHttp, Uri.UriSchemeHttps}.Contains(uriResult.Scheme))
            {
                settings.OnlineHelpUrl = uriResult;
                settings.OnlineHelpUseTopic = useTopicId;
            }
        }

        /// <summary>
        /// Each entry maps a key to a module type, assembly file and init type name; several share
        /// one assembly (Default and Error, four ServerSettings entries, two Linux entries). Only
        /// "Default" is loaded here.
        /// </summary>
        protected override void InitializeModules(IModuleManager manager)
        {
            manager.Register("Default", new ModuleInfo(ModuleType.Default, "Admin.Module.Default.dll", "Dalnolio.AntiVirus.Business.Admin.Module.Default.ModuleInit, Admin.Module.Default"));
            manager.Register("Status", new ModuleInfo(ModuleType.Status, "Admin.Module.Status.dll", "Dalnolio.AntiVirus.Business.Admin.Module.Status.ModuleInit, Admin.Module.Status"));
            manager.Register("Jobs", new ModuleInfo(ModuleType.Jobs, "Admin.Module.Jobs.dll", "Dalnolio.AntiVirus.Business.Admin.Module.Jobs.ModuleInit, Admin.Module.Jobs"));
            manager.Register("Settings", new ModuleInfo(ModuleType.Settings, "Admin.Module.Settings.dll", "Dalnolio.AntiVirus.Business.Admin.Module.Settings.ModuleInit, Admin.Module.Settings"));
            manager.Register("Reports", new ModuleInfo(ModuleType.Reports, "Admin.Module.Reports.dll", "Dalnolio.AntiVirus.Business.Admin.Module.Reports.ModuleInit, Admin.Module.Reports"));
            manager.Register("Clients", new ModuleInfo(ModuleType.Clients, "Admin.Module.Clients.dll", "Dalnolio.AntiVirus.Business.Admin.Module.Clients.ModuleInit, Admin.Module.Clients"));
            manager.Register("PolicyManager", new ModuleInfo(ModuleType.PolicyManager, "Admin.Module.PolicyManager.dll", "Dalnolio.AntiVirus.Business.Admin.Module.PolicyManager.ModuleInit, Admin.Module.PolicyManager"));
            manager.Register("Firewall", new ModuleInfo(ModuleType.Firewall, "Admin.Module.Firewall.dll", "Dalnolio.AntiVirus.Business.Admin.Module.Firewall.ModuleInit, Admin.Module.Firewall"));
            manager.Register("Statistic", new ModuleInfo(ModuleType.Statistic, "Admin.Module.Statistic.dll", "Dalnolio.AntiVirus.Business.Admin.Module.Statistic.ModuleInit, Admin.Module.Statistic"));
            manager.Register("ExchangeSettings", new ModuleInfo(ModuleType.ExchangeSettings, "Admin.Module.ExchangeManager.dll", "Dalnolio.AntiVirus.Business.Admin.Module.ExchangeManager.ModuleInit, Admin.Module.ExchangeManager"));
            manager.Register("MailProtection365", new ModuleInfo(ModuleType.MailProtection365, "Admin.Module.MailProtection365.dll", "Dalnolio.AntiVirus.Business.Admin.Module.MailProtection365.ModuleInit, Admin.Module.MailProtection365"));
            manager.Register("ReportManager", new ModuleInfo(ModuleType.ReportManager, "Admin.Module.ReportManager.dll", "Dalnolio.AntiVirus.Business.Admin.Module.ReportManager.ModuleInit, Admin.Module.ReportManager"));
            manager.Register("AndroidManager", new ModuleInfo(ModuleType.AndroidManager, "Admin.Module.AndroidManager.dll", "Dalnolio.AntiVirus.Business.Admin.Module.AndroidManager.ModuleInit, Admin.Module.AndroidManager"));
            manager.Register("Migration", new ModuleInfo(ModuleType.Migration, "Admin.Module.Migration.dll", "Dalnolio.AntiVirus.Business.Admin.Module.Migration.ModuleInit, Admin.Module.Migration"));
            manager.Register("Error", new ModuleInfo(ModuleType.Error, "Admin.Module.Default.dll", "Dalnolio.AntiVirus.Business.Admin.Module.Default.ErrorInit, Admin.Module.Default"));
            manager.Register("ServerSettings", new ModuleInfo(ModuleType.ServerSettings, "Admin.Module.ServerSettings.dll", "Dalnolio.AntiVirus.Business.Admin.Module.ServerSettings.CommonSettingsModuleInit, Admin.Module.ServerSettings"));
            manager.Register("LicenseView", new ModuleInfo(ModuleType.LicenseView, "Admin.Module.ServerSettings.dll", "Dalnolio.AntiVirus.Business.Admin.Module.ServerSettings.LicenseViewModuleInit, Admin.Module.ServerSettings"));
            manager.Register("Updates", new ModuleInfo(ModuleType.Updates, "Admin.Module.ServerSettings.dll", "Dalnolio.AntiVirus.Business.Admin.Module.ServerSettings.UpdatesModuleInit, Admin.Module.ServerSettings"));
            manager.Register("Server", new ModuleInfo(ModuleType.Server, "Admin.Module.ServerSettings.dll", "Dalnolio.AntiVirus.Business.Admin.Module.ServerSettings.ServerModuleInit, Admin.Module.ServerSettings"));
            manager.Register("Postfix", new ModuleInfo(ModuleType.Postfix, "Admin.Module.Linux.dll", "Dalnolio.AntiVirus.Business.Admin.Module.Linux.PostfixModuleInit, Admin.Module.Linux"));
            manager.Register("Squid", new ModuleInfo(ModuleType.Squid, "Admin.Module.Linux.dll", "Dalnolio.AntiVirus.Business.Admin.Module.Linux.SquidModuleInit, Admin.Module.Linux"));
            manager.Register("Patching", new ModuleInfo(ModuleType.Patching, "Admin.Module.Patching.dll", "Dalnolio.AntiVirus.Business.Admin.Module.Patching.ModuleInit, Admin.Module.Patching"));

            manager.LoadModule("Default", ModuleLoaded);
        }

        /// <summary>
        /// Activation is posted at ApplicationIdle on the calling thread's dispatcher, so it runs
        /// after pending layout and rendering work rather than inside the load callback.
        /// </summary>
        protected void ModuleLoaded(ModuleInfo module)
        {
            System.Windows.Threading.Dispatcher.CurrentDispatcher.BeginInvoke(
                System.Windows.Threading.DispatcherPriority.ApplicationIdle, new Action(ActivateShell));
        }

        /// <summary>
        /// The value is stored unvalidated; Init's language check resets anything unsupported to
        /// "en" when it runs.
        /// </summary>
        public void SetLanguageFromLauncher(string languageFromLauncher)
        {
            if (!string.IsNullOrWhiteSpace(languageFromLauncher))
            {
                Resolver.Resolve<IAdminSettings>().UiLanguage = languageFromLauncher;
            }
        }

        public void SetStartedFromLauncher()
        {
            Resolver.Resolve<IAdminSettings>().StartedFromLauncher = true;
        }
    }
}
