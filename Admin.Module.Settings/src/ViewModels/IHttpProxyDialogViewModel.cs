using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Settings.ViewModels
{
    /// <summary>
    /// Edits how the mail scan downloads its signatures.
    /// </summary>
    public interface IHttpProxyDialogViewModel : IDialogViewModel
    {
    }
}
