/*
 * Dialog view model for uninstalling a client, exported through MEF as
 * IUninstallClientDialogViewModel. It is non-shared, so each import gets a new instance with its
 * own view. The constructor creates the UninstallClientDialog and sets itself as that view's
 * DataContext. Init sets IsBackup, while DeleteBackupArchives starts as false.
 */
using System.ComponentModel.Composition;
using System.Windows.Controls;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Module.Clients.Dialogs;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Clients.ViewModels
{
    [Export(typeof(IUninstallClientDialogViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class UninstallClientDialogViewModel : ViewModel, IUninstallClientDialogViewModel
    {
        #region Public properties

        public Control View
        {
            get;
            set;
        }

        public bool IsBackup
        {
            // No default is passed here, unlike DeleteBackupArchives; the value comes from
            // whatever GetValue yields for an unset bool.
            get => GetValue<bool>(nameof(IsBackup));
            set => SetValue(nameof(IsBackup), value);
        }

        public bool DeleteBackupArchives
        {
            get => GetValue<bool>(nameof(DeleteBackupArchives), false);
            set => SetValue(nameof(DeleteBackupArchives), value);
        }

        #endregion

        #region Constructor

        public UninstallClientDialogViewModel()
        {
            View = new UninstallClientDialog();
            View.DataContext = this;
        }

        #endregion

        public void Init(bool isBackup)
        {
            IsBackup = isBackup;
        }
    }
}
