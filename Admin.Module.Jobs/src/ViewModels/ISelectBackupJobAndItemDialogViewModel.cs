using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Jobs.ViewModels
{
    /// <summary>
    /// Picks a backup job, one of its archives and the client to restore to.
    /// </summary>
    public interface ISelectBackupJobAndItemDialogViewModel : IDialogViewModel
    {
    }
}
