using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Firewall.ViewModels
{
    /// <summary>
    /// Edits the port ranges of a firewall rule.
    /// </summary>
    public interface IPortNumbersDialogViewModel : IDialogViewModel
    {
    }
}
