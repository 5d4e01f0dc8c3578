using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Patching.PresentationModels
{
    /// <summary>
    /// The patch management settings of the selected clients.
    /// </summary>
    public interface IPatchSettingsViewModel
    {
        Control View { get; }
    }
}
