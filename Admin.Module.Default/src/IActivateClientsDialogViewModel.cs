namespace Dalnolio.AntiVirus.Business.Admin.Module.Default.ViewModels
{
    /// <summary>
    /// The dialog in which client names are entered to be activated in a group.
    /// </summary>
    public interface IActivateClientsDialogViewModel
    {
        string Text { get; }
    }
}
