/*
 * Backs the address type selection dialog: each MEF import builds a new SelectAddressTypeDialog
 * bound to this instance, and the caller passes the context in through UseCase, a type nested in
 * TabPolicy.
 */
using System.ComponentModel.Composition;
using System.Runtime.CompilerServices;
using System.Windows.Controls;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Module.Firewall.Dialogs;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabPolicy;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Firewall.ViewModels
{
    [Export(typeof(ISelectAddressTypeDialogViewModel)),PartCreationPolicy(CreationPolicy.NonShared)]
    public class SelectAddressTypeDialogViewModel : ViewModel, ISelectAddressTypeDialogViewModel
    {
        public Control View { get; private set; }

        /// <summary>
        /// Plain auto-property with no change notice, so bindings see only a value set before they
        /// read it.
        /// </summary>
        public UseCase UseCase { get; set; }
        public SelectAddressTypeDialogViewModel()
        {
            View = new SelectAddressTypeDialog();
            View.DataContext = this;
        }
    }
}
