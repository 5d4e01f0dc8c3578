using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Module.ServerSettings.PresentationModels
{
    /// <summary>
    /// The backup page of the server settings; CommonSettingsModuleInit shows its View.
    /// </summary>
    public interface IBackupSettingsViewModel
    {
        Control View { get; }
    }
}
