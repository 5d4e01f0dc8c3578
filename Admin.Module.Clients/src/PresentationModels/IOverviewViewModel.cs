using System.Windows.Controls;
using Telerik.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Clients.PresentationModels
{
    /// <summary>
    /// The clients overview grid; ModuleInit shows its View, and the view hands over its grid.
    /// </summary>
    public interface IOverviewViewModel
    {
        Control View { get; }

        void SetGridView(RadGridView lv);
    }
}
