using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.ServerSettings;

namespace Dalnolio.AntiVirus.Business.Admin.Module.ServerSettings.ViewModels
{
    /// <summary>
    /// The dialog that binds clients to a server.
    /// </summary>
    public interface IServerBindClientDialogViewModel
    {
        void Init(ServerItem serverItem);
    }
}
