using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Firewall.ViewModels
{
    /// <summary>
    /// Creates or edits one firewall rule.
    /// </summary>
    public interface INewRuleDialogViewModel : IDialogViewModel
    {
    }
}
