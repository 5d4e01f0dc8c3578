using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Module.ServerSettings.PresentationModels
{
    /// <summary>
    /// The update server page; UpdatesModuleInit shows its View.
    /// </summary>
    public interface IUpdateServerSettingsViewModel
    {
        Control View { get; }
    }
}
