using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Module.ExchangeManager.PresentationModels
{
    /// <summary>
    /// The module's frame with its list of Exchange pages; ModuleInit shows its View.
    /// </summary>
    public interface IDefaultViewModel
    {
        Control View { get; }
    }
}
