/*
 * Holds a server's SMTP authentication settings: mode, user name and password, reauthentication
 * flag and interval, and a POP server name. GetDefaults gives a filled starting state, DeepClone
 * copies an item, and Equals with GetHashCode compare items by value.
 */
using System.Runtime.Serialization;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabMailoptions;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Server
{
    [DataContract]
    public class ServerSettingsSmtpAuthItem
    {
        public static ServerSettingsSmtpAuthItem GetDefaults()
        {
            // Strings start empty rather than null, so a default item has HasUndefs false. An item
            // from the parameterless constructor has null strings and HasUndefs true.
            return new ServerSettingsSmtpAuthItem
            {
                AuthMode = SmtpAuthMode.None,
                Reauthenticate = false,
                UserPassword = string.Empty,
                UserName = string.Empty,
                PopServer = string.Empty,
                AuthEventInterval = 1
            };
        }

        #region Properties

        [DataMember]
        public SmtpAuthMode AuthMode { get; set; }

        [DataMember]
        public string UserName { get; set; }

        [DataMember]
        public string UserPassword { get; set; }

        [DataMember]
        public bool Reauthenticate { get; set; }

        [DataMember]
        public int AuthEventInterval { get; set; }

        [IgnoreDataMember]
        public bool HasUndefs => UserName == null || UserPassword == null;

        [DataMember]
        public string PopServer { get; set; }

        #endregion

        #region Methods

        public ServerSettingsSmtpAuthItem DeepClone()
        {
            return ObjectExtensions.CloneValueTypes(this);
        }

        public override bool Equals(object obj)
        {
            if (!(obj is ServerSettingsSmtpAuthItem other)) { return false; }
            if (ReferenceEquals(this, other)) { return true; }

            // String fields compare with ==, which is ordinal and case-sensitive. Two nulls are
            // equal, but null and empty are different.
            return AuthMode == other.AuthMode && UserName == other.UserName && UserPassword == other.UserPassword &&
                   Reauthenticate == other.Reauthenticate && AuthEventInterval == other.AuthEventInterval &&
                   PopServer == other.PopServer;
        }

        public override int GetHashCode()
        {
            // Hashes the same six values Equals compares; HasUndefs is left out in both.
            return ObjectExtensions.CalcHash(this, new object[] { AuthMode, UserName, UserPassword, Reauthenticate, AuthEventInterval, PopServer });
        }

        #endregion
    }
}
