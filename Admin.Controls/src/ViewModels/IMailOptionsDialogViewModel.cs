namespace Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels
{
    /// <summary>
    /// The dialog that edits the mail settings and mail groups; it follows the server chosen in
    /// the MainServerDialogManager that frames it.
    /// </summary>
    public interface IMailOptionsDialogViewModel : IMainServerManager
    {
    }
}
