using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Module.ReportManager.PresentationModels
{
    /// <summary>
    /// The list of report definitions; ModuleInit shows its View.
    /// </summary>
    public interface IDefaultViewModel
    {
        Control View { get; }
    }
}
