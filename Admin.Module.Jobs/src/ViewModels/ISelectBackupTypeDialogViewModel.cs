using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Jobs.ViewModels
{
    /// <summary>
    /// Asks whether a backup job restarts as a full or a differential backup.
    /// </summary>
    public interface ISelectBackupTypeDialogViewModel : IDialogViewModel
    {
    }
}
