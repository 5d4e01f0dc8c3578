using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Patching.PresentationModels
{
    /// <summary>
    /// The patch states of the selected clients, with their charts.
    /// </summary>
    public interface IOverviewViewModel
    {
        Control View { get; }
    }
}
