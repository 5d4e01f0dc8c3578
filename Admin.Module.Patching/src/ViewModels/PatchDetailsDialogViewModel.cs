/*
 * Holds the patch item that the details dialog binds to. Composition creates a new instance for
 * each import, so no dialog sees another's item.
 */
using System.ComponentModel.Composition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Patching.ViewModels
{
    /// <summary>
    /// Shows the patch given to Update.
    /// </summary>
    [Export(typeof(IPatchDetailsDialogViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class PatchDetailsDialogViewModel : ViewModel, IPatchDetailsDialogViewModel
    {
        public PatchSignatureItemViewModel Item
        {
            get { return GetValue<PatchSignatureItemViewModel>(); }
            private set { SetValue(value); }
        }

        public void Update(PatchSignatureItemViewModel item)
        {
            // Item can only be changed here, because its setter is private.
            Item = item;
        }
    }
}
