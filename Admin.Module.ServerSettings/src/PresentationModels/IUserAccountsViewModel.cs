using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Module.ServerSettings.PresentationModels
{
    /// <summary>
    /// The user management page; ServerModuleInit shows its View.
    /// </summary>
    public interface IUserAccountsViewModel
    {
        Control View { get; }
    }
}
