using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Settings.PresentationModels
{
    /// <summary>
    /// The monitor (on-access scan) settings page.
    /// </summary>
    public interface IMonitorViewModel
    {
        Control View { get; }
    }
}
