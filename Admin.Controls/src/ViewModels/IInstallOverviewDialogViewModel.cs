namespace Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels
{
    /// <summary>
    /// The dialog that lists running and finished installations.
    /// </summary>
    public interface IInstallOverviewDialogViewModel
    {
        void Init();
    }
}
