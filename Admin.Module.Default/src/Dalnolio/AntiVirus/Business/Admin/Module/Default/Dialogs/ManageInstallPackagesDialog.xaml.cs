using System.Linq;
using System.Windows.Controls;
using Dalnolio.AntiVirus.Business.Admin.Module.Default.ViewModels;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Default.Dialogs
{
    /// <summary>
    /// The install packages of the connected servers; the selection is handed to the view model,
    /// which deletes the selected packages.
    /// </summary>
    public partial class ManageInstallPackagesDialog : UserControl
    {
        public ManageInstallPackagesDialog()
        {
            InitializeComponent();
        }

        private void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.OriginalSource == packages && DataContext is ManageInstallPackagesDialogViewModel viewModel)
            {
                viewModel.SelectedItems.ReplaceRange(packages.SelectedItems.Cast<InstallPackageViewModel>().ToList());
            }
        }
    }
}
