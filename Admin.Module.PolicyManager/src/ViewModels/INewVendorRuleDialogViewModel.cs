using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;

namespace Dalnolio.AntiVirus.Business.Admin.Module.PolicyManager.ViewModels
{
    /// <summary>
    /// Edits an application control rule for a publisher, with its exceptions.
    /// </summary>
    public interface INewVendorRuleDialogViewModel : IDialogViewModel
    {
    }
}
