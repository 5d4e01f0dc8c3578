using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Reports.ViewModels
{
    /// <summary>
    /// Devices blocked by device control.
    /// </summary>
    public interface IBlockedDeviceDialogViewModel : IDialogViewModel
    {
    }
}
