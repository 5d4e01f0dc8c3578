using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Statistic.PresentationModels
{
    /// <summary>
    /// The virus detections per detecting component.
    /// </summary>
    public interface IHitlistSenderViewModel
    {
        Control View { get; }
    }
}
