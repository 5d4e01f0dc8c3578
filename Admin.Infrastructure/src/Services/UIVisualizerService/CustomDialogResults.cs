namespace Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services.UIVisualizerService
{
    /// <summary>
    /// The answer to a message box. None means the box was closed without choosing a button.
    /// </summary>
    public enum CustomDialogResults
    {
        None,
        OK,
        Yes,
        No,
        Cancel
    }
}
