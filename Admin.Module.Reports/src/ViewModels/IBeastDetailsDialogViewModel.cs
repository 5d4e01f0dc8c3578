namespace Dalnolio.AntiVirus.Business.Admin.Module.Reports.ViewModels
{
    /// <summary>
    /// Details of a behaviour-monitoring (Beast) report.
    /// </summary>
    public interface IBeastDetailsDialogViewModel : IReportDetailsDialogViewModel
    {
    }
}
