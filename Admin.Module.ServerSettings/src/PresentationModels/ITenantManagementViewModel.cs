using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Module.ServerSettings.PresentationModels
{
    /// <summary>
    /// The tenant management page; ServerModuleInit shows its View.
    /// </summary>
    public interface ITenantManagementViewModel
    {
        Control View { get; }
    }
}
