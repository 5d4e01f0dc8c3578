namespace Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels
{
    /// <summary>
    /// The dialog that asks for a new password.
    /// </summary>
    public interface IPasswordDialogViewModel
    {
    }
}
