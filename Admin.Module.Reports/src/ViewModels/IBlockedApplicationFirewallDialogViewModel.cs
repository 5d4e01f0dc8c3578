using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Reports.ViewModels
{
    /// <summary>
    /// Applications blocked by the firewall.
    /// </summary>
    public interface IBlockedApplicationFirewallDialogViewModel : IDialogViewModel
    {
    }
}
