using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Jobs.PresentationModels
{
    /// <summary>
    /// The jobs list of the selected client tree node; ModuleInit shows its View.
    /// </summary>
    public interface IDefaultViewModel
    {
        Control View { get; }
    }
}
