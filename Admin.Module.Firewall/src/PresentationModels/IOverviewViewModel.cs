using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Firewall.PresentationModels
{
    /// <summary>
    /// The firewall settings and profiles of the selected clients.
    /// </summary>
    public interface IOverviewViewModel
    {
        Control View { get; }
    }
}
