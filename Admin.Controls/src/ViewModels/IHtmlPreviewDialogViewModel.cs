namespace Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels
{
    /// <summary>
    /// The dialog that previews an HTML document.
    /// </summary>
    public interface IHtmlPreviewDialogViewModel
    {
        void Init(string html);
    }
}
