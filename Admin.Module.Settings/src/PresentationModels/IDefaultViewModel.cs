using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Settings.PresentationModels
{
    /// <summary>
    /// The module's frame with its list of settings pages; ModuleInit shows its View.
    /// </summary>
    public interface IDefaultViewModel
    {
        Control View { get; }
    }
}
