namespace Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels
{
    /// <summary>
    /// The dialog that shows a text, such as a log.
    /// </summary>
    public interface IShowTextContentDialogViewModel
    {
        void Init(ShowTextContentDialogViewModelParams parameters);
    }
}
