using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Reports.ViewModels
{
    /// <summary>
    /// Chooses the reports and fields printed.
    /// </summary>
    public interface IPrintReportsDialogViewModel : IDialogViewModel
    {
    }
}
