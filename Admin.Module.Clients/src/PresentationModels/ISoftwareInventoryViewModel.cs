using System.Windows.Controls;
using Telerik.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Clients.PresentationModels
{
    /// <summary>
    /// The software inventory grid; ModuleInit shows its View, and the view hands over its grid.
    /// </summary>
    public interface ISoftwareInventoryViewModel
    {
        Control View { get; }

        void SetGridView(RadGridView lv);
    }
}
