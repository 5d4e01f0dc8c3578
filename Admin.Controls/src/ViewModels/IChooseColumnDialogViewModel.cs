namespace Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels
{
    /// <summary>
    /// The dialog that chooses the visible columns of a grid.
    /// </summary>
    public interface IChooseColumnDialogViewModel
    {
    }
}
