/*
 * Backing model for the import dialog. The container builds a new instance for each import and
 * injects its services, and the constructor creates an ImportDialog bound to this instance. The
 * dialog state consists of three stored values, ApplyRecursive, IsBusy and ImportType, all held in
 * the base class's named value store.
 */
using System.ComponentModel.Composition;
using Dalnolio.AntiVirus.Business.Admin.Controls.Dialogs;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services.UIVisualizerService;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Helpers;
using System.Windows.Controls;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;

namespace Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels
{
    [Export(typeof(IImportDialogViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class ImportDialogViewModel : ViewModel, IImportDialogViewModel
    {
        private readonly IMessenger _messenger;
        private readonly IAdminServiceProvider _adminService;
        private readonly IUIVisualizerService _uiVisualizer;
        private readonly IAdminServiceSettings _serviceSettings;
        private readonly IAdminSettings _settings;
        private readonly IUISyncContext _uiSync;

        public Control View { get; private set; }

        /// <summary>
        /// Passes true as the fallback, so recursive application stays on until something sets it.
        /// </summary>
        public bool ApplyRecursive
        {
            get => GetValue(nameof(ApplyRecursive), true);
            set => SetValue(nameof(ApplyRecursive), value);
        }

        public bool IsBusy
        {
            get => GetValue<bool>(nameof(IsBusy));
            set => SetValue(nameof(IsBusy), value);
        }

        public ImportType ImportType
        {
            // ImportType.None is the fallback, so no import kind is chosen until one is set.
            get => GetValue(nameof(ImportType), ImportType.None);
            set => SetValue(nameof(ImportType), value);
        }

        /// <summary>
        /// The injected services are only stored here; the constructor itself calls none of them.
        /// </summary>
        [ImportingConstructor]
        public ImportDialogViewModel(IMessenger messenger, IAdminServiceProvider adminService, IUIVisualizerService uiVisualizer, IAdminServiceSettings serviceSettings, IUISyncContext uiSync, IAdminSettings settings)
        {
            _messenger = messenger;
            _adminService = adminService;
            _uiVisualizer = uiVisualizer;
            _serviceSettings = serviceSettings;
            _uiSync = uiSync;
            _settings = settings;

            View = new ImportDialog();
            View.DataContext = this;
        }
    }
}
