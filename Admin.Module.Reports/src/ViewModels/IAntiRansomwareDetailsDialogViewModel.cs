using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Reports.ViewModels
{
    /// <summary>
    /// Details of an anti-ransomware report.
    /// </summary>
    public interface IAntiRansomwareDetailsDialogViewModel : IDialogViewModel
    {
    }
}
