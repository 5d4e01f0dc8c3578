namespace Dalnolio.AntiVirus.Business.Admin.Module.Reports.ViewModels
{
    /// <summary>
    /// Details of a script-scan (AMSI) report.
    /// </summary>
    public interface IAmsiDetailsDialogViewModel : IReportDetailsDialogViewModel
    {
    }
}
