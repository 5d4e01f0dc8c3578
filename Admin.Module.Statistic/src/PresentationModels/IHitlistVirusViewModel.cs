using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Statistic.PresentationModels
{
    /// <summary>
    /// The most often detected viruses.
    /// </summary>
    public interface IHitlistVirusViewModel
    {
        Control View { get; }
    }
}
