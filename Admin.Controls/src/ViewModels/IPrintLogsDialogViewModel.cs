namespace Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels
{
    /// <summary>
    /// The dialog that prints server log entries.
    /// </summary>
    public interface IPrintLogsDialogViewModel
    {
    }
}
