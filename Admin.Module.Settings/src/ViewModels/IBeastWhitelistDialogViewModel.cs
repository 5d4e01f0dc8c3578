using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Settings.ViewModels
{
    /// <summary>
    /// Lists and deletes the Beast whitelist entries of the chosen servers.
    /// </summary>
    public interface IBeastWhitelistDialogViewModel : IDialogViewModel
    {
    }
}
