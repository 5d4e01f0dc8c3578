using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Module.PolicyManager.PresentationModels
{
    /// <summary>
    /// The web content control page.
    /// </summary>
    public interface IContentControlViewModel
    {
        Control View { get; }
    }
}
