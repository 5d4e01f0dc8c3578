using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Settings;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Settings.ViewModels
{
    /// <summary>
    /// Edits the schedule and login of the client's own signature updates.
    /// </summary>
    public interface IClientUpdateSettingsDialogViewModel : IDialogViewModel
    {
        void InitView(ClientSigUpdateSettings clientSigUpdateParam, ClientUpdateConflicts conflicts);
    }
}
