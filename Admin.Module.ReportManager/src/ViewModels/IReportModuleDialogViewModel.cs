using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;

namespace Dalnolio.AntiVirus.Business.Admin.Module.ReportManager.ViewModels
{
    /// <summary>
    /// Picks a report module and its settings, with a preview.
    /// </summary>
    public interface IReportModuleDialogViewModel : IDialogViewModel
    {
    }
}
