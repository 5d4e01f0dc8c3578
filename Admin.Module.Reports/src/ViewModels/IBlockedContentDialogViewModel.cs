using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Reports.ViewModels
{
    /// <summary>
    /// Web content blocked by content control.
    /// </summary>
    public interface IBlockedContentDialogViewModel : IDialogViewModel
    {
    }
}
