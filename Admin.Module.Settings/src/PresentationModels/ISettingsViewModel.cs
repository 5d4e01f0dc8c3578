using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Settings.PresentationModels
{
    /// <summary>
    /// The general client settings page.
    /// </summary>
    public interface ISettingsViewModel
    {
        Control View { get; }
    }
}
