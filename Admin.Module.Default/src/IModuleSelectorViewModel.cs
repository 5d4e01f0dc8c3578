using Dalnolio.AntiVirus.Business.Admin.Module.Default.Views;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Default.ViewModels
{
    /// <summary>
    /// The module tabs; ModuleInit puts its View into the module selector region.
    /// </summary>
    public interface IModuleSelectorViewModel
    {
        ModuleSelector View { get; }
    }
}
