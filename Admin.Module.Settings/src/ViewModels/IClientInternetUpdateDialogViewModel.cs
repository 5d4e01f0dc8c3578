using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Settings;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Settings.ViewModels
{
    /// <summary>
    /// Chooses where the client takes its signature updates from.
    /// </summary>
    public interface IClientInternetUpdateDialogViewModel : IDialogViewModel
    {
        void InitView(ClientSigUpdateSettings clientSigUpdateParam, ClientUpdateConflicts clientUpdateConflicts);
    }
}
