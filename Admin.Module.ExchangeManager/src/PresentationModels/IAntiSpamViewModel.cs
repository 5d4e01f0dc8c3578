using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Module.ExchangeManager.PresentationModels
{
    /// <summary>
    /// The Exchange anti-spam settings page.
    /// </summary>
    public interface IAntiSpamViewModel
    {
        Control View { get; }
    }
}
