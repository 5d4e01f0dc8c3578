namespace Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels
{
    /// <summary>
    /// The dialog that adds or edits an Active Directory server and domain.
    /// </summary>
    public interface IADDetailsDialogViewModel
    {
        void OnOk();

        void OnCancel();
    }
}
