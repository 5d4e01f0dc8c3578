/*
 * Holds a server's update settings as a data contract: region, version check flag, two pairs of
 * credentials, and a nested ProxySettings. It converts to and from the same-named contract type in
 * Admin.Server.Infrastructure.Contracts.Update, so that type is always written with its full
 * namespace here. DeepClone, Equals and GetHashCode treat the nested ProxySettings as part of the
 * value and delegate to its own DeepClone and equality.
 */
using System.Runtime.Serialization;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Update;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Server
{
    [DataContract]
    public class UpdateServerSettings
    {
        public static UpdateServerSettings GetDefaults()
        {
            // Replaces the empty ProxySettings from the constructor with
            // ProxySettings.GetDefaults(), and sets every string to empty rather than null.
            return new UpdateServerSettings
            {
                VersionCheck = true,
                UpdateRegion = Admin.Server.Infrastructure.Models.UpdateRegion.AllServers,
                Username = string.Empty,
                Password = string.Empty,
                ProxySettings = ProxySettings.GetDefaults(),
                XdrUsername = string.Empty,
                XdrPassword = string.Empty
            };
        }

        public UpdateServerSettings()
        {
            // Gives a constructed item a non-null ProxySettings. DataContractSerializer creates
            // objects without running constructors, so a deserialized item can still hold null
            // here when the member is absent. The null-conditional calls below allow for that.
            ProxySettings = new ProxySettings();
        }

        #region Properties

        [DataMember]
        public UpdateRegion? UpdateRegion { get; set; }

        [DataMember, CompareProperties]
        public ProxySettings ProxySettings { get; set; }

        [DataMember]
        public string Username { get; set; }

        [DataMember]
        public string Password { get; set; }

        [DataMember]
        public bool? VersionCheck { get; set; }

        [DataMember]
        public string XdrUsername { get; set; }

        [DataMember]
        public string XdrPassword { get; set; }

        #endregion

        #region Methods

        public UpdateServerSettings DeepClone()
        {
            // Strings and nullable values are copied directly since they are immutable. Only
            // ProxySettings gets its own copy, through ProxySettings.DeepClone; a null proxy stays
            // null.
            return new UpdateServerSettings
            {
                UpdateRegion = UpdateRegion,
                Username = Username,
                Password = Password,
                VersionCheck = VersionCheck,
                XdrUsername = XdrUsername,
                XdrPassword = XdrPassword,
                ProxySettings = ProxySettings?.DeepClone()
            };
        }

        public override bool Equals(object obj)
        {
            if (!(obj is UpdateServerSettings other)) { return false; }
            if (ReferenceEquals(this, other)) { return true; }

            // Compares ProxySettings through the static object.Equals, so either side may be
            // null here.
            return
                UpdateRegion == other.UpdateRegion &&
                Username == other.Username &&
                Password == other.Password &&
                VersionCheck == other.VersionCheck &&
                XdrUsername == other.XdrUsername &&
                XdrPassword == other.XdrPassword &&
                Equals(ProxySettings, other.ProxySettings);
        }

        public override int GetHashCode()
        {
            // Includes the same seven values Equals compares.
            return ObjectExtensions.CalcHash(this, new object[] { UpdateRegion, Username, Password, VersionCheck, XdrUsername, XdrPassword, ProxySettings });
        }

        #endregion

        #region Convert

        public Admin.Server.Infrastructure.Contracts.Update.UpdateServerSettings Convert()
        {
            // The enum becomes a plain int? with null kept as null, and a null ProxySettings
            // yields a null contract proxy.
            return new Admin.Server.Infrastructure.Contracts.Update.UpdateServerSettings
            {
                UpdateRegion = (int?)UpdateRegion,
                ProxySettings = ProxySettings?.Convert(),
                Password = Password,
                Username = Username,
                VersionCheck = VersionCheck,
                XdrUsername = XdrUsername,
                XdrPassword = XdrPassword
            };
        }

        public static UpdateServerSettings Convert(Admin.Server.Infrastructure.Contracts.Update.UpdateServerSettings value)
        {
            // Casting the int? to the enum keeps null and does not check that a number is a
            // defined region. value must not be null, because its members are read directly.
            return new UpdateServerSettings
            {
                UpdateRegion = (UpdateRegion?)value.UpdateRegion,
                ProxySettings = ProxySettings.Convert(value.ProxySettings),
                Password = value.Password,
                Username = value.Username,
                VersionCheck = value.VersionCheck,
                XdrUsername = value.XdrUsername,
                XdrPassword = value.XdrPassword
            };
        }

        #endregion
    }
}
