using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Firewall.ViewModels
{
    /// <summary>
    /// Builds new firewall rules from an application, a port, the default rules or a copy.
    /// </summary>
    public interface IAssistantDialogViewModel : IDialogViewModel
    {
    }
}
