using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Module.ServerSettings.PresentationModels
{
    /// <summary>
    /// The clean-up page of the server settings; CommonSettingsModuleInit shows its View.
    /// </summary>
    public interface ICleanUpSettingsViewModel
    {
        Control View { get; }
    }
}
