/*
 * Wraps a MailServerSettingsItem for binding and checks its sender, server and port fields. The
 * constructor registers ValidateRule lambdas keyed by property name, and each Rule attribute ties
 * a rule name to a resource message. IsValid runs the rules for MailSender, MailServer and
 * MailPort together. The lambdas read the live property values, so every check sees what was last
 * written through the setters, which pass values through to the wrapped item and notify only on
 * change.
 */
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using System.Linq;

namespace Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels
{
    public class MailOptionsItemViewModel : ValidationViewModel
    {
        private MailServerSettingsItem _mailServerSettingsItem;
        public MailServerSettingsItem MailServerSettingsItem
        {
            get
            {
                return _mailServerSettingsItem;
            }
            set
            {
                if (_mailServerSettingsItem != value)
                {
                    _mailServerSettingsItem = value;
                    NotifyPropertyChanged("MailServerSettingsItem");
                }
            }
        }

        /// <summary>
        /// Two rules guard the port, each with its own message: MailPort names the zero check and
        /// MailPortSsl names the 465 check.
        /// </summary>
        [Rule(typeof(Resources.Res), "Common.valWrongMailPort", "MailPort")]
        [Rule(typeof(Resources.Res), "Common.valWrongSslMailPort", "MailPortSsl")]
        public int MailPort
        {
            get
            {
                return _mailServerSettingsItem.MailPort;
            }
            set
            {
                if (_mailServerSettingsItem.MailPort != value)
                {
                    _mailServerSettingsItem.MailPort = value;
                    NotifyPropertyChanged("MailPort");
                }
            }
        }

        [Rule(typeof(Resources.Res), "Common.valWrongMailFormat", "MailSender")]
        public string MailSender
        {
            get
            {
                return _mailServerSettingsItem.MailSender;
            }
            set
            {
                if (_mailServerSettingsItem.MailSender != value)
                {
                    _mailServerSettingsItem.MailSender = value;
                    NotifyPropertyChanged("MailSender");
                }
            }
        }

        /// <summary>
        /// Unlike the other attributes, this one gives no rule name, and the matching rule added in
        /// the constructor is also unnamed.
        /// </summary>
        [Rule(typeof(Resources.Res), "Common.valWrongMailServer")]
        public string MailServer
        {
            get
            {
                return _mailServerSettingsItem.MailServer;
            }
            set
            {
                if (_mailServerSettingsItem.MailServer != value)
                {
                    _mailServerSettingsItem.MailServer = value;
                    NotifyPropertyChanged("MailServer");
                }
            }
        }

        public Database.Infrastructure.Server.ServerSettingsSmtpAuthItem SmtpSettings
        {
            get
            {
                return _mailServerSettingsItem.SmtpSettings;
            }
            set
            {
                if (_mailServerSettingsItem.SmtpSettings != value)
                {
                    _mailServerSettingsItem.SmtpSettings = value;
                    NotifyPropertyChanged("SmtpSettings");
                }
            }
        }

        /// <summary>
        /// Recomputed on every read by running the rules of all three properties.
        /// </summary>
        public bool IsValid
        {
            get
            {
                return Validate("MailSender", "MailServer", "MailPort");
            }
        }

        public MailOptionsItemViewModel(MailServerSettingsItem item)
        {
            MailServerSettingsItem = item;
            
            // Passes when sender and server are both empty, or when the sender contains '@'.
            // Example: an empty sender with server "mailhost" fails, and sender "a@b" passes.
            AddRule("MailSender", new ValidateRule("MailSender", 
                () => (string.IsNullOrEmpty(MailSender) && string.IsNullOrEmpty(MailServer)) || MailSender.Contains('@')));

            // A port of zero fails the MailPort rule.
            AddRule("MailPort", new ValidateRule("MailPort",
                () => MailPort != 0));
            // Port 465 is rejected separately under MailPortSsl, so it shows a different message
            // than port zero does.
            AddRule("MailPort", new ValidateRule("MailPortSsl",
                () => MailPort != 465));

            // Fails only when a sender is given but the server is empty. An empty sender always
            // passes here, and that case is left to the MailSender rule.
            AddRule("MailServer", new ValidateRule(
                () => string.IsNullOrEmpty(MailSender) || !string.IsNullOrEmpty(MailServer)));
        }
    }
}
