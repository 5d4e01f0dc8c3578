namespace Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services.UIVisualizerService
{
    /// <summary>
    /// The buttons of a dialog. None keeps a slot free without showing a button; Ok is the same
    /// button as OK.
    /// </summary>
    public enum DialogButton
    {
        None,
        OK,
        Ok = OK,
        OkClose,
        Cancel,
        Close,
        Yes,
        YesYesToAll,
        No,
        Apply,
        Save,
        Preview,
        Out,
        Help,
        Custom1
    }
}
