using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Settings.ViewModels
{
    /// <summary>
    /// Edits a size limit of the monitor (archives or files).
    /// </summary>
    public interface IMonitorComprOptionDialogViewModel : IDialogViewModel
    {
    }
}
