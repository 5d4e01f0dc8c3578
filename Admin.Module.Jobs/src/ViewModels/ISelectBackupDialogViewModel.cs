using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Jobs.ViewModels
{
    /// <summary>
    /// Picks the backup archive and the client to restore to.
    /// </summary>
    public interface ISelectBackupDialogViewModel : IDialogViewModel
    {
    }
}
