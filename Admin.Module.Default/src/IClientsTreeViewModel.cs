using Dalnolio.AntiVirus.Business.Admin.Module.Default.Views;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Default.ViewModels
{
    /// <summary>
    /// The client and server tree; ModuleInit puts its View into the tree region.
    /// </summary>
    public interface IClientsTreeViewModel
    {
        ClientsTree View { get; }
    }
}
