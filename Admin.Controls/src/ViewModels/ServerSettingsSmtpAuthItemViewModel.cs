/*
 * Binding wrapper that keeps no copy of its own: every getter reads the wrapped SMTP auth item and
 * every setter writes to it. PropertyChanged is raised only when a setter actually changes a
 * value. Because the item is the single store, changes made to it directly, outside this wrapper,
 * reach the item but raise no notification, so bound views keep showing the old value.
 */
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Server;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabMailoptions;

namespace Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels
{
    /// <summary>
    /// Wraps a ServerSettingsSmtpAuthItem for binding; every property reads and writes the item.
    /// </summary>
    public class ServerSettingsSmtpAuthItemViewModel : ViewModelBase
    {
        /// <summary>
        /// The item is not checked; passing null makes the first property read or write throw a
        /// NullReferenceException.
        /// </summary>
        public ServerSettingsSmtpAuthItemViewModel(ServerSettingsSmtpAuthItem item)
        {
            ServerSettingsSmtpAuthItem = item;
        }

        /// <summary>
        /// The private setter is used only by the constructor, so a wrapper always points at the
        /// same item.
        /// </summary>
        public ServerSettingsSmtpAuthItem ServerSettingsSmtpAuthItem { get; private set; }

        public SmtpAuthMode AuthMode
        {
            get { return ServerSettingsSmtpAuthItem.AuthMode; }
            set
            {
                // Writing an equal value neither touches the item nor raises an event, which keeps
                // two-way bindings from re-notifying without end.
                if (ServerSettingsSmtpAuthItem.AuthMode != value)
                {
                    ServerSettingsSmtpAuthItem.AuthMode = value;
                    NotifyPropertyChanged("AuthMode");
                }
            }
        }

        public string UserName
        {
            get { return ServerSettingsSmtpAuthItem.UserName; }
            set
            {
                // String != compares content ordinally, so a change of letter case alone counts as
                // a change and is written.
                if (ServerSettingsSmtpAuthItem.UserName != value)
                {
                    ServerSettingsSmtpAuthItem.UserName = value;
                    NotifyPropertyChanged("UserName");
                }
            }
        }

        public string UserPassword
        {
            get { return ServerSettingsSmtpAuthItem.UserPassword; }
            set
            {
                // Written to the item the same way as the other strings, with no transformation of
                // the value.
                if (ServerSettingsSmtpAuthItem.UserPassword != value)
                {
                    ServerSettingsSmtpAuthItem.UserPassword = value;
                    NotifyPropertyChanged("UserPassword");
                }
            }
        }

        public string PopServer
        {
            get { return ServerSettingsSmtpAuthItem.PopServer; }
            set
            {
                if (ServerSettingsSmtpAuthItem.PopServer != value)
                {
                    ServerSettingsSmtpAuthItem.PopServer = value;
                    NotifyPropertyChanged("PopServer");
                }
            }
        }

        public bool Reauthenticate
        {
            get { return ServerSettingsSmtpAuthItem.Reauthenticate; }
            set
            {
                if (ServerSettingsSmtpAuthItem.Reauthenticate != value)
                {
                    ServerSettingsSmtpAuthItem.Reauthenticate = value;
                    NotifyPropertyChanged("Reauthenticate");
                }
            }
        }

        public int AuthEventInterval
        {
            get { return ServerSettingsSmtpAuthItem.AuthEventInterval; }
            set
            {
                // No range check is made here, so zero or negative numbers reach the item
                // unchanged.
                if (ServerSettingsSmtpAuthItem.AuthEventInterval != value)
                {
                    ServerSettingsSmtpAuthItem.AuthEventInterval = value;
                    NotifyPropertyChanged("AuthEventInterval");
                }
            }
        }
    }
}
