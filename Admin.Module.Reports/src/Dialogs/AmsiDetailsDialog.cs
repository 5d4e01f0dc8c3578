namespace Dalnolio.AntiVirus.Business.Admin.Module.Reports.Dialogs
{
    /// <summary>
    /// The view the dialog service finds for AmsiDetailsDialogViewModel (named after it):
    /// ReportDetailsDialog, showing the AMSI report details.
    /// </summary>
    public class AmsiDetailsDialog : ReportDetailsDialog
    {
    }
}
