using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Settings.ViewModels
{
    /// <summary>
    /// Edits the POP3, IMAP and SMTP ports the mail scan watches.
    /// </summary>
    public interface IMailProxyDialogViewModel : IDialogViewModel
    {
        void InitView(MailPortViewOptions protocol);
    }
}
