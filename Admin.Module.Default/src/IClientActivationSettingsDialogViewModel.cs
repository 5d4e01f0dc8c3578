/*
 * Contract for the client activation settings dialog's view model, with no members.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Module.Default.ViewModels
{
    public interface IClientActivationSettingsDialogViewModel
    {
    }
}
