/*
 * Shows and edits the POP3, IMAP and SMTP ports of a MailPortViewOptions object for a dialog. The
 * object starts from MailPortViewOptions.GetDefault(false), and InitView may replace it. The three
 * port properties read and write through that object. Each Default command restores the standard
 * port for one protocol: 110 for POP3, 143 for IMAP and 25 for SMTP.
 */
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using System.ComponentModel.Composition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels; 
using Dalnolio.AntiVirus.Business.Admin.Module.Settings.Dialogs;
using SWC = System.Windows.Controls;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Settings.ViewModels
{
    [Export(typeof(IMailProxyDialogViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class MailProxyDialogViewModel : ViewModel,IMailProxyDialogViewModel
    {
        #region Properties

        public SWC.Control View { get; private set; }

        public DelegateCommand DefaultPop3Command { get; private set; }
        public DelegateCommand DefaultImapCommand { get; private set; }
        public DelegateCommand DefaultSmtpCommand { get; private set; }

        /// <summary>
        /// InitView ignores a null argument, so this starting object stays in place until a
        /// non-null one arrives.
        /// </summary>
        private MailPortViewOptions _mailProtocol = MailPortViewOptions.GetDefault(false);
        public MailPortViewOptions MailProtocol
        {
            get
            {
                return _mailProtocol;
            }
        }

        #endregion
        #region CTOR

        public MailProxyDialogViewModel()
        {

            DefaultPop3Command = new DelegateCommand(OnDefaultPop3);
            DefaultImapCommand = new DelegateCommand(OnDefaultImap);
            DefaultSmtpCommand = new DelegateCommand(OnDefaultSmtp);

            View = new MailProxyDialog();
            View.DataContext = this;
        }

        public void InitView(MailPortViewOptions protocol)
        {
            // With a null argument the current object is kept, yet the port notifications below
            // still fire.
            if (protocol != null)
            {
                _mailProtocol = protocol;
            }
            // Raised so bound fields re-read all three ports from the object now held.
            NotifyPropertyChanged("Pop3Port", "ImapPort", "SmtpPort");
        }
        #endregion

        private void OnDefaultPop3(object o)
        {
            // Writes through MailProtocol rather than the Pop3Port setter, so the notification is
            // raised here directly, even when the port was already 110.
            MailProtocol.Pop3Port = 110;
            NotifyPropertyChanged("MailProtocol", "Pop3Port");
        }

        private void OnDefaultImap(object o)
        {
            // Same pattern as the POP3 default, restoring 143 and raising ImapPort.
            MailProtocol.ImapPort = 143;
            NotifyPropertyChanged("MailProtocol", "ImapPort");
        }

        private void OnDefaultSmtp(object o)
        {
            // Same pattern again, restoring 25 and raising SmtpPort.
            MailProtocol.SmtpPort = 25;
            NotifyPropertyChanged("MailProtocol", "SmtpPort");
        }

        public int? Pop3Port
        {
            get
            {
                return _mailProtocol.Pop3Port;
            }
            set
            {
                // Nullable comparison: clearing a port to null counts as a change and is stored.
                if (_mailProtocol.Pop3Port != value)
                {
                    _mailProtocol.Pop3Port = value;
                    NotifyPropertyChanged("Pop3Port");
                }
            }
        }

        public int? ImapPort
        {
            get
            {
                return _mailProtocol.ImapPort;
            }
            set
            {
                if (_mailProtocol.ImapPort != value)
                {
                    _mailProtocol.ImapPort = value;
                    NotifyPropertyChanged("ImapPort");
                }
            }
        }

        public int? SmtpPort
        {
            get
            {
                return _mailProtocol.SmtpPort;
            }
            set
            {
                if (_mailProtocol.SmtpPort != value)
                {
                    _mailProtocol.SmtpPort = value;
                    NotifyPropertyChanged("SmtpPort");
                }
            }
        }
    }
}
