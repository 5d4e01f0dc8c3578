/*
 * View model for the license conflict dialog. Non-shared creation gives each import its own
 * instance with its own dialog view, which it builds and binds to itself in the constructor. The
 * NavigateUri command opens a Uri argument in the system's default handler.
 */
using System.ComponentModel.Composition;
using System.Diagnostics;
using System.Windows.Controls;
using System.Windows.Input;
using Dalnolio.AntiVirus.Business.Admin.Application.Dialogs;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;

namespace Dalnolio.AntiVirus.Business.Admin.Application.ViewModels
{
    [Export(typeof(ILicenseConflictDialogHomeServerViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class LicenseConflictDialogHomeServerViewModel: ViewDialogModelBase, ILicenseConflictDialogHomeServerViewModel
    {
        public Control View { get; private set; }
        public ICommand NavigateUri { get; private set; }
        public LicenseConflictDialogHomeServerViewModel()
        {
            NavigateUri = new DelegateCommand(OnNavigateUri);
            View = new LicenseConflictDialogHomeServer();
            View.DataContext = this;
        }

        /// <summary>
        /// Arguments that are not a Uri are ignored. The returned process handle is disposed at
        /// once. Any exception from starting the handler is caught and discarded, so a link that
        /// cannot be opened just does nothing.
        /// </summary>
        public void OnNavigateUri(object obj)
        {
            if (obj is System.Uri)
            {
                try
                {
                    using (Process.Start((obj as System.Uri)?.ToString())) { }
                }
                catch { }
            }
        }
    }
}
