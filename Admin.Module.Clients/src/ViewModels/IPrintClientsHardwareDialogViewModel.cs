using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Clients.ViewModels
{
    /// <summary>
    /// Chooses which hardware inventory columns are printed.
    /// </summary>
    public interface IPrintClientsHardwareDialogViewModel : IDialogViewModel
    {
    }
}
