using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Status.PresentationModels
{
    /// <summary>
    /// The dashboard of the Status module; ModuleInit shows its View.
    /// </summary>
    public interface IDashboardViewModel
    {
        Control View { get; }
    }
}
