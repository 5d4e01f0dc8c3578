using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Jobs.ViewModels
{
    /// <summary>
    /// Creates or edits a backup job definition.
    /// </summary>
    public interface IBackupJobDialogViewModel
    {
    }
}
