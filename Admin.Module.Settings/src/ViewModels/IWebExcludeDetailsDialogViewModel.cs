using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Settings.ViewModels
{
    /// <summary>
    /// Adds or edits one web whitelist entry.
    /// </summary>
    public interface IWebExcludeDetailsDialogViewModel : IDialogViewModel
    {
    }
}
