using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Module.PolicyManager.PresentationModels
{
    /// <summary>
    /// The module's frame with its list of policy pages; ModuleInit shows its View.
    /// </summary>
    public interface IDefaultViewModel
    {
        Control View { get; }
    }
}
