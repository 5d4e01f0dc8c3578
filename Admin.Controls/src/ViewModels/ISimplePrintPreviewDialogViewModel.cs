using Dalnolio.AntiVirus.Business.Admin.Controls.Printing;

namespace Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels
{
    /// <summary>
    /// The dialog that previews what a PrintHelper prints.
    /// </summary>
    public interface ISimplePrintPreviewDialogViewModel
    {
        void Init(PrintHelper printHelper);
    }
}
