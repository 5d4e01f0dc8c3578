using System.ComponentModel.Composition;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Server;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;

namespace Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels
{
    /// <summary>
    /// Edits the SMTP logon handed to UpdateView, in place; the caller passes a copy and takes
    /// SmtpSettings back on commit.
    /// </summary>
    [Export(typeof(IServerSmtpAuthDialogViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class ServerSmtpAuthDialogViewModel : ViewModel, IServerSmtpAuthDialogViewModel
    {
        public ServerSettingsSmtpAuthItemViewModel SmtpSettings
        {
            get { return GetValue<ServerSettingsSmtpAuthItemViewModel>("SmtpSettings", null); }
            private set { SetValue("SmtpSettings", value); }
        }

        public void UpdateView(ServerSettingsSmtpAuthItem smtpSettings)
        {
            SmtpSettings = new ServerSettingsSmtpAuthItemViewModel(smtpSettings);
        }
    }
}
