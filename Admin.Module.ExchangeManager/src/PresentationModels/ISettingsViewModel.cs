using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Module.ExchangeManager.PresentationModels
{
    /// <summary>
    /// The Exchange scan and update settings page.
    /// </summary>
    public interface ISettingsViewModel
    {
        Control View { get; }
    }
}
