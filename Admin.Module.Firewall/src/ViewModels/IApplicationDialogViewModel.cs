using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Firewall.ViewModels
{
    /// <summary>
    /// Edits the applications and the starting applications of a firewall rule.
    /// </summary>
    public interface IApplicationDialogViewModel : IDialogViewModel
    {
    }
}
