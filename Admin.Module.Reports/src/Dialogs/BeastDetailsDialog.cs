namespace Dalnolio.AntiVirus.Business.Admin.Module.Reports.Dialogs
{
    /// <summary>
    /// The view the dialog service finds for BeastDetailsDialogViewModel (named after it):
    /// ReportDetailsDialog, showing the behaviour-monitoring report details.
    /// </summary>
    public class BeastDetailsDialog : ReportDetailsDialog
    {
    }
}
