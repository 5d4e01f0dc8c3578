using Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Settings.ViewModels
{
    /// <summary>
    /// Lists and deletes the behaviour blocker whitelist entries of the chosen servers.
    /// </summary>
    public interface IBBWhitelistDialogViewModel : IDialogViewModel, IMainServerManager
    {
    }
}
