using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Clients.ViewModels
{
    /// <summary>
    /// Chooses which client settings are printed.
    /// </summary>
    public interface IPrintClientsDialogViewModel : IDialogViewModel
    {
    }
}
