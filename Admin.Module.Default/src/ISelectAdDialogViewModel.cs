/*
 * Select AD dialog contract exposing only its OK and Cancel handlers.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Module.Default.ViewModels
{
    public interface ISelectAdDialogViewModel
    {
        void OnOk();

        void OnCancel();
    }
}
