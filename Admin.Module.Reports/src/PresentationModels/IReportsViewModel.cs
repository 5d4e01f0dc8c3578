using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Reports.PresentationModels
{
    /// <summary>
    /// The report list of the Reports module; ModuleInit shows its View.
    /// </summary>
    public interface IReportsViewModel
    {
        Control View { get; }
    }
}
