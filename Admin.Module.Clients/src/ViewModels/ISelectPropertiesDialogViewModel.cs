using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Clients.ViewModels
{
    /// <summary>
    /// Chooses which properties of a software entry are matched.
    /// </summary>
    public interface ISelectPropertiesDialogViewModel : IDialogViewModel
    {
    }
}
