namespace Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels
{
    /// <summary>
    /// The dialog that shows the program's version.
    /// </summary>
    public interface IInfoDialogViewModel
    {
    }
}
