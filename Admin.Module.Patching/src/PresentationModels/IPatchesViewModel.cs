using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Patching.PresentationModels
{
    /// <summary>
    /// The patches known to the selected servers, with their charts.
    /// </summary>
    public interface IPatchesViewModel
    {
        Control View { get; }
    }
}
