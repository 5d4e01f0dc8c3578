using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Reports.ViewModels
{
    /// <summary>
    /// Edits the comment of the selected reports.
    /// </summary>
    public interface IEditCommentDialogViewModel : IDialogViewModel
    {
    }
}
