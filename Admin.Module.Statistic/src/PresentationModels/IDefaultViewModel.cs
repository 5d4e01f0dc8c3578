using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Statistic.PresentationModels
{
    /// <summary>
    /// The module's frame with its page list; ModuleInit shows its View.
    /// </summary>
    public interface IDefaultViewModel
    {
        Control View { get; }
    }
}
