namespace Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels
{
    /// <summary>
    /// The dialog that asks for an account to log on to a remote computer.
    /// </summary>
    public interface IRemoteLogonDialogViewModel
    {
    }
}
