using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Module.PolicyManager.PresentationModels
{
    /// <summary>
    /// The internet usage time page.
    /// </summary>
    public interface IInternetControlViewModel
    {
        Control View { get; }
    }
}
