using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Settings.PresentationModels
{
    /// <summary>
    /// The web (HTTP scan) settings page.
    /// </summary>
    public interface IWebViewModel
    {
        Control View { get; }
    }
}
