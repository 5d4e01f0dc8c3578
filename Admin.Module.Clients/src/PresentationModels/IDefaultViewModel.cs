using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Clients.PresentationModels
{
    /// <summary>
    /// The module's frame with its sub-module list; ModuleInit shows its View.
    /// </summary>
    public interface IDefaultViewModel
    {
        Control View { get; }
    }
}
