/*
 * View model for the HTML preview dialog. Each import gets a fresh instance, which creates its own
 * HtmlPreviewDialog and sets itself as that view's DataContext. Callers then pass the markup
 * through Init, which stores it in the Html property.
 */
using System.ComponentModel.Composition;
using Dalnolio.AntiVirus.Business.Admin.Controls.Dialogs;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services.UIVisualizerService;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using System.Windows.Controls;
using System.Security.Authentication;

namespace Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels
{
    /// <summary>
    /// Exported under the interface, so callers resolve it through the container rather than
    /// constructing it. NonShared gives every resolve its own view and state.
    /// </summary>
    [Export(typeof(IHtmlPreviewDialogViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class HtmlPreviewDialogViewModel : ViewModel, IHtmlPreviewDialogViewModel
    {
        private readonly IAdminServiceProvider _adminService;
        private readonly IAdminServiceSettings _serviceSettings;

        public Control View { get; private set; }

        /// <summary>
        /// IsBusy and Html keep their values in the base class's named store through GetValue and
        /// SetValue.
        /// </summary>
        public bool IsBusy
        {
            get { return GetValue<bool>(nameof(IsBusy)); }
            set { SetValue(nameof(IsBusy), value); }
        }

        public string Html
        {
            get { return GetValue<string>(nameof(Html)); }
            set { SetValue(nameof(Html), value); }
        }

        [ImportingConstructor]
        public HtmlPreviewDialogViewModel(IAdminServiceSettings serviceSettings, IAdminServiceProvider adminService)
        {
            _adminService = adminService;
            _serviceSettings = serviceSettings;

            View = new HtmlPreviewDialog();
            View.DataContext = this;
        }

        public void Init(string html)
        {
            Html = html;
        }
    }
}
