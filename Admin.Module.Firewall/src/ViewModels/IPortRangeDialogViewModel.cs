using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Firewall.ViewModels
{
    /// <summary>
    /// Enters one port or port range.
    /// </summary>
    public interface IPortRangeDialogViewModel : IDialogViewModel
    {
    }
}
