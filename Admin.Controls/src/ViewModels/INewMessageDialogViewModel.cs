namespace Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels
{
    /// <summary>
    /// The dialog that sends a message to clients.
    /// </summary>
    public interface INewMessageDialogViewModel
    {
    }
}
