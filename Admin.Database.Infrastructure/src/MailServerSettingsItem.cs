/*
 * Serializable mail server settings whose SMTP authentication details sit in a nested
 * ServerSettingsSmtpAuthItem. The instance Convert flattens that nested object into the server's
 * MailServerSettings contract, and the static Convert rebuilds it, so a round trip keeps every
 * field that both sides list. DeepClone, Equals, GetHashCode and the instance Convert all
 * dereference SmtpSettings, so it must be non-null before any of them is called.
 */
using System;
using System.Runtime.Serialization;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Server;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    [DataContract]
    public class MailServerSettingsItem : IDeepCloneable<MailServerSettingsItem>
    {
        [DataMember]
        public string MailServer { get; set; }

        [DataMember]
        public int MailPort { get; set; }

        [DataMember]
        public string MailSender { get; set; }

        [DataMember]
        public int MinutesLimit { get; set; }

        [DataMember]
        [CompareProperties]
        public ServerSettingsSmtpAuthItem SmtpSettings { get; set; }

        public MailServerSettingsItem DeepClone()
        {
            // Plain members are copied directly, while SmtpSettings is copied through its own
            // DeepClone instead of being shared by reference.
            return new MailServerSettingsItem
            {
                MailPort = MailPort,
                MailServer = MailServer,
                SmtpSettings = SmtpSettings.DeepClone(),
                MailSender = MailSender,
                MinutesLimit = MinutesLimit,
            };
        }

        public static MailServerSettingsItem GetDefaults()
        {
            // MinutesLimit is not set here and stays 0, port 25 is the default, and SmtpSettings
            // starts from the ServerSettingsSmtpAuthItem defaults.
            return new MailServerSettingsItem
            {
                MailServer = String.Empty,
                MailPort = 25,
                MailSender = String.Empty,
                SmtpSettings = ServerSettingsSmtpAuthItem.GetDefaults(),
            };
        }

        public override bool Equals(object obj)
        {
            MailServerSettingsItem other = obj as MailServerSettingsItem;
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // MinutesLimit does not take part in equality, so two items that differ only there
            // compare as equal.
            return MailServer == other.MailServer &&
                   MailPort == other.MailPort &&
                   MailSender == other.MailSender &&
                   SmtpSettings.Equals(other.SmtpSettings);
        }

        public override int GetHashCode()
        {
            // Combines the same four members that Equals checks, with SmtpSettings contributing
            // its own hash code.
            return this.CalcHash(MailServer, MailPort, MailSender, SmtpSettings.GetHashCode());
        }

        public Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Server.MailServerSettings Convert()
        {
            // AuthMode is sent as its underlying integer, and the other SMTP fields are lifted
            // unchanged out of SmtpSettings into the flat contract.
            return new Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Server.MailServerSettings
            {
                UserName = SmtpSettings.UserName,
                AuthEventInterval = SmtpSettings.AuthEventInterval,
                AuthMode = (int)SmtpSettings.AuthMode,
                MailPort = MailPort,
                MailSender = MailSender,
                MailServer = MailServer,
                PopServer = SmtpSettings.PopServer,
                Reauthenticate = SmtpSettings.Reauthenticate,
                UserPassword = SmtpSettings.UserPassword,
                MinutesLimit = MinutesLimit
            };
        }

        public static MailServerSettingsItem Convert(Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Server.MailServerSettings value)
        {
            // The integer AuthMode is cast back to SmtpAuthMode without a range check, so a number
            // the enum does not define stays as an undefined enum value.
            return new MailServerSettingsItem
            {
                MailPort = value.MailPort,
                MailSender = value.MailSender,
                MailServer = value.MailServer,
                MinutesLimit = value.MinutesLimit,
                SmtpSettings = new ServerSettingsSmtpAuthItem
                {
                    AuthMode = (Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabMailoptions.SmtpAuthMode)value.AuthMode,
                    UserPassword = value.UserPassword,
                    PopServer = value.PopServer,
                    UserName = value.UserName,
                    AuthEventInterval = value.AuthEventInterval,
                    Reauthenticate = value.Reauthenticate
                }
            };
        }
    }
}
