/*
 * Fills the information dialog with an application title and a version string, both fixed once in
 * the constructor. It then creates an InfoDialog bound to this instance.
 */
using System;
using System.ComponentModel.Composition;
using System.Linq;
using Dalnolio.AntiVirus.Business.Admin.Controls.Dialogs;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Controls.Resources;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels
{
    [Export(typeof(IInfoDialogViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class InfoDialogViewModel : ViewModel, IInfoDialogViewModel
    {
        public Control View { get; private set; }

        public string Version { get; private set; }

        public string App { get; private set; }

        [ImportingConstructor]
        public InfoDialogViewModel(IAdminServiceSettings serviceSettings, IAdminSettings settings)
        {
            // Title order: a master admin gets the master-admin resource title with the local
            // DevStage suffix. Otherwise the first configured server supplies both AdminTitle and
            // DevStage. With no servers, the plain resource title and the local DevStage are used.
            if (settings.IsMasterAdmin)
            {
                App = ResHelper<Res>.Get("Common.AppTitleMasterAdmin") + Helper.GetDevStageSuffix(settings.DevStage);
            }
            else if (serviceSettings.Server.Any())
            {
                // This is the first entry as the collection enumerates it, so with several servers
                // only that one decides the title.
                var first = serviceSettings.Server.First().Value;
                App = first.AdminTitle + Helper.GetDevStageSuffix(first.DevStage);
            }
            else
            {
                App = ResHelper<Res>.Get("Common.AppTitle") + Helper.GetDevStageSuffix(settings.DevStage);
            }

            // A product version from settings wins; otherwise the version of the assembly that
            // defines this object's runtime type is used.
            if (settings.ProductVersion != null)
            {
                Version = settings.ProductVersion.ToString();
            }
            else
            {
                Version = GetType().Assembly.GetName().Version.ToString();
            }

            View = new InfoDialog();
            View.DataContext = this;
        }
    }
}
