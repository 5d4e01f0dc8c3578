using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Settings.PresentationModels
{
    /// <summary>
    /// The anti-spam settings page.
    /// </summary>
    public interface IAntiSpamViewModel
    {
        Control View { get; }
    }
}
