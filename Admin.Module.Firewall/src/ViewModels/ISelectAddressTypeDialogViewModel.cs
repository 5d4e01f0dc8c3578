using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Firewall.ViewModels
{
    /// <summary>
    /// Chooses the address type (IPv4, IPv6, DNS, gateway, WINS) of a firewall rule.
    /// </summary>
    public interface ISelectAddressTypeDialogViewModel : IDialogViewModel
    {
    }
}
