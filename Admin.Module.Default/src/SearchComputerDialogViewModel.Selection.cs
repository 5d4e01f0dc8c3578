using System.Linq;
using Dalnolio.AntiVirus.Business.Admin.Controls.TriggerActions;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Extensions;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Default.ViewModels;

public partial class SearchComputerDialogViewModel
{
    /// <summary>
    /// Takes the list's whole selection and re-evaluates the commands that depend on it. Other
    /// argument types leave the selection as it was.
    /// </summary>
    private void OnSelectionChanged(object obj)
    {
        if (obj is MapSelectorEventArgs args)
        {
            _selectedComputerItems.ReplaceRange(args.SelectedItems.Cast<ComputerItem>());
        }
        ActivateCommand.RaiseCanExecuteChanged();
        UnAuthorizeCommand.RaiseCanExecuteChanged();
        MoveClientCommand.RaiseCanExecuteChanged();
        InstallClientCommand.RaiseCanExecuteChanged();
    }
}
