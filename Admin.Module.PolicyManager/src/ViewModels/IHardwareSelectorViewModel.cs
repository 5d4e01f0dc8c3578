using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;

namespace Dalnolio.AntiVirus.Business.Admin.Module.PolicyManager.ViewModels
{
    /// <summary>
    /// Picks a device of a local or managed machine, whose hardware or volume ID a device rule
    /// takes.
    /// </summary>
    public interface IHardwareSelectorViewModel : IDialogViewModel
    {
    }
}
