using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Clients.ViewModels
{
    /// <summary>
    /// Asks whether the backup archives of the clients to uninstall are deleted as well.
    /// </summary>
    public interface IUninstallClientDialogViewModel : IDialogViewModel
    {
        void Init(bool isBackup);
    }
}
