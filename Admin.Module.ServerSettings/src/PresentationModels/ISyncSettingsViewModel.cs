using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Module.ServerSettings.PresentationModels
{
    /// <summary>
    /// The sync page of the server settings; CommonSettingsModuleInit shows its View.
    /// </summary>
    public interface ISyncSettingsViewModel
    {
        Control View { get; }
    }
}
