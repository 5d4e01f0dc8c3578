using System.ComponentModel.Composition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Default.ViewModels
{
    /// <summary>
    /// NonShared, so every dialog starts with an empty list of names.
    /// </summary>
    [Export(typeof(IActivateClientsDialogViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class ActivateClientsDialogViewModel : ViewModel, IActivateClientsDialogViewModel
    {
        /// <summary>
        /// The names as typed, separated by line breaks, spaces, commas or semicolons.
        /// </summary>
        public string Text
        {
            get { return GetValue(nameof(Text), string.Empty); }
            set { SetValue(nameof(Text), value); }
        }
    }
}
