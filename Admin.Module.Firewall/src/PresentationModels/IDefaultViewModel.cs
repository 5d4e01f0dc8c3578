using System.Windows.Controls;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Firewall.PresentationModels
{
    /// <summary>
    /// The module's frame with its list of firewall pages; ModuleInit shows its View. The view
    /// region calls Attach when the frame is shown.
    /// </summary>
    public interface IDefaultViewModel : IAttachable
    {
        Control View { get; }
    }
}
