using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;

namespace Dalnolio.AntiVirus.Business.Admin.Module.ReportManager.ViewModels
{
    /// <summary>
    /// Adds or edits a report definition: its parameters, schedule, recipients and modules.
    /// </summary>
    public interface IReportDefinitionDialogViewModel : IDialogViewModel
    {
    }
}
