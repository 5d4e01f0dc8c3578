using System.Collections.ObjectModel;

namespace Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels
{
    /// <summary>
    /// The dialog that picks an Active Directory group; its server and domain list is shared with
    /// the dialog that edits an entry.
    /// </summary>
    public interface ISelectAdGroupDialogViewModel
    {
        ObservableCollection<AdServerDomainItemViewModel> ServerItems { get; }

        AdServerDomainItemViewModel SelectedServerDomainItem { get; }
    }
}
