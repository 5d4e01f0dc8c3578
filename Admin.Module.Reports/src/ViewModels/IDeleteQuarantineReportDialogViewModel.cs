using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Reports.ViewModels
{
    /// <summary>
    /// Asks whether a report with a quarantined file is deleted.
    /// </summary>
    public interface IDeleteQuarantineReportDialogViewModel : IDialogViewModel
    {
        void Init(string msg);
    }
}
