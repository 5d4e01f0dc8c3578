using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Reports.ViewModels
{
    /// <summary>
    /// Processes of a behaviour-blocker report.
    /// </summary>
    public interface IBBReportDetailsDialogViewModel : IDialogViewModel
    {
    }
}
