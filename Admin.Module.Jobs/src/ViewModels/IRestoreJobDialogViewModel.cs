using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Jobs.ViewModels
{
    /// <summary>
    /// Edits a restore job: the files to restore, the target path and the overwrite options.
    /// </summary>
    public interface IRestoreJobDialogViewModel : IDialogViewModel
    {
    }
}
