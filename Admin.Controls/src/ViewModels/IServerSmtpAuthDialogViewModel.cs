using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Server;

namespace Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels
{
    /// <summary>
    /// The dialog that edits how the server logs on to its mail server.
    /// </summary>
    public interface IServerSmtpAuthDialogViewModel
    {
        void UpdateView(ServerSettingsSmtpAuthItem smtpSettings);
    }
}
