using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Module.PolicyManager.PresentationModels
{
    /// <summary>
    /// The application control page.
    /// </summary>
    public interface IApplicationControlViewModel
    {
        Control View { get; }
    }
}
