using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Reports.ViewModels
{
    /// <summary>
    /// Shows which properties of a blocked application are used.
    /// </summary>
    public interface IUsedPropertiesDialogViewModel : IDialogViewModel
    {
    }
}
