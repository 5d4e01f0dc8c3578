using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Module.PolicyManager.PresentationModels
{
    /// <summary>
    /// The device control page.
    /// </summary>
    public interface IDeviceControlViewModel
    {
        Control View { get; }
    }
}
