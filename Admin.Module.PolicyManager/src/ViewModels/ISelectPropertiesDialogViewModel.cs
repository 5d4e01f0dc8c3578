using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;

namespace Dalnolio.AntiVirus.Business.Admin.Module.PolicyManager.ViewModels
{
    /// <summary>
    /// Chooses which properties of a file a file rule matches.
    /// </summary>
    public interface ISelectPropertiesDialogViewModel : IDialogViewModel
    {
    }
}
