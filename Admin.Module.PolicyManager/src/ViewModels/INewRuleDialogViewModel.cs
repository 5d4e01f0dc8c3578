using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;

namespace Dalnolio.AntiVirus.Business.Admin.Module.PolicyManager.ViewModels
{
    /// <summary>
    /// Chooses the kind of application control rule to add.
    /// </summary>
    public interface INewRuleDialogViewModel : IDialogViewModel
    {
        NewRuleDialogViewModel.RuleType Type { get; }

        void Init(bool enableVendor);
    }
}
