using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Patching.PresentationModels
{
    /// <summary>
    /// The module's frame with its list of patching pages; ModuleInit shows its View.
    /// </summary>
    public interface IDefaultViewModel
    {
        Control View { get; }
    }
}
