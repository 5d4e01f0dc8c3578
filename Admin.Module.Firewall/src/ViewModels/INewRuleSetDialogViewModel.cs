using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Firewall.ViewModels
{
    /// <summary>
    /// Names a new firewall rule set and picks its first rules.
    /// </summary>
    public interface INewRuleSetDialogViewModel : IDialogViewModel
    {
    }
}
