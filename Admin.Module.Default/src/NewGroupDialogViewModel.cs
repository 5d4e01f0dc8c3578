/*
 * Backs the new-group dialog and is exported through MEF as INewGroupDialogViewModel, with a fresh
 * instance for each import. It creates its own NewGroupDialog view bound to itself. GroupName
 * starts empty and is required, while AssignParentSettings starts true.
 */
using System.ComponentModel.Composition;
using System.Windows.Controls;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Module.Default.Dialogs;
using Dalnolio.AntiVirus.Business.Admin.Module.Default.Resources;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Default.ViewModels
{
    [Export(typeof(INewGroupDialogViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class NewGroupDialogViewModel : ValidationViewModel, INewGroupDialogViewModel
    {
        public Control View { get; }

        public NewGroupDialogViewModel()
        {
            View = new NewGroupDialog {DataContext = this};
        }

        [LocalizableRequired(typeof(Res), "NewGroupDialog.NoGroupNameError")]
        public string GroupName
        {
            get => GetValue(nameof(GroupName), string.Empty);
            set => SetValue(nameof(GroupName), value);
        }

        public bool AssignParentSettings
        {
            get => GetValue(nameof(AssignParentSettings), true);
            set => SetValue(nameof(AssignParentSettings), value);
        }

        public bool IsValid()
        {
            // Checks only GroupName, so the empty default fails until a name is entered.
            return Validate(nameof(GroupName));
        }
    }
}
