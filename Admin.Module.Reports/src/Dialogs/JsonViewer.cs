namespace Dalnolio.AntiVirus.Business.Admin.Module.Reports.Dialogs
{
    /// <summary>
    /// The view the dialog service finds for JsonViewerViewModel (named after it):
    /// JsonViewerDialog, showing the unified report JSON.
    /// </summary>
    public class JsonViewer : JsonViewerDialog
    {
    }
}
