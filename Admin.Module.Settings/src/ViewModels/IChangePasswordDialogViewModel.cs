using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Settings.ViewModels
{
    /// <summary>
    /// Asks twice for the password that protects the client options.
    /// </summary>
    public interface IChangePasswordDialogViewModel : IDialogViewModel
    {
    }
}
