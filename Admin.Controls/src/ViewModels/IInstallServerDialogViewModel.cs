namespace Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels
{
    /// <summary>
    /// The dialog that installs a subnet server.
    /// </summary>
    public interface IInstallServerDialogViewModel
    {
    }
}
