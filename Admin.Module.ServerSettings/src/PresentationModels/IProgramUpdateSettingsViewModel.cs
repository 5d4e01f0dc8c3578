using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Module.ServerSettings.PresentationModels
{
    /// <summary>
    /// The stepwise program update page; UpdatesModuleInit shows its View.
    /// </summary>
    public interface IProgramUpdateSettingsViewModel
    {
        Control View { get; }
    }
}
