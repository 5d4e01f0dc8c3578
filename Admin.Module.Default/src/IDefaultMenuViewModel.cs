using Dalnolio.AntiVirus.Business.Admin.Module.Default.Views;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Default.ViewModels
{
    /// <summary>
    /// The main menu; ModuleInit puts its View into the menu region.
    /// </summary>
    public interface IDefaultMenuViewModel
    {
        DefaultMenu View { get; }
    }
}
