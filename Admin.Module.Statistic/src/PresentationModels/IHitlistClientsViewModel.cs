using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Statistic.PresentationModels
{
    /// <summary>
    /// The clients with the most virus detections.
    /// </summary>
    public interface IHitlistClientsViewModel
    {
        Control View { get; }
    }
}
