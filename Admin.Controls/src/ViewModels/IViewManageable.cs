using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;

namespace Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels
{
    /// <summary>
    /// A settings page that follows the client-tree selection; the view region attaches it when
    /// its view is shown.
    /// </summary>
    public interface IViewManageable : IAttachable
    {
    }
}
