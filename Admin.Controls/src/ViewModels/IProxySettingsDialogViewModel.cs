using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Server;

namespace Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels
{
    /// <summary>
    /// The dialog that edits proxy settings.
    /// </summary>
    public interface IProxySettingsDialogViewModel
    {
        void Init(ProxySettings settings);
    }
}
