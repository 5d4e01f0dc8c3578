using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.ServerSettings;

namespace Dalnolio.AntiVirus.Business.Admin.Module.ServerSettings.ViewModels
{
    /// <summary>
    /// The dialog that shows the details of a server.
    /// </summary>
    public interface IServerDetailsDialogViewModel
    {
        void UpdateView(ServerItem serverItem);
    }
}
