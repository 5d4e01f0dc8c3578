using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Reports.ViewModels
{
    /// <summary>
    /// Shows the JSON of a unified report.
    /// </summary>
    public interface IJsonViewerViewModel : IDialogViewModel
    {
    }
}
