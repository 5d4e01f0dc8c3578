/*
 * Carries the connection and credential settings for one login as a data contract, with a copy
 * constructor that DeepClone reuses to produce a separate instance.
 */
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    [DataContract]
    public class LoginData : IDeepCloneable<LoginData>
    {
        /// <summary> Copy constructor.
        /// </summary>
        /// <param name="loginData">The login data.</param>
        public LoginData(LoginData loginData)
        {
            // A null source leaves every property at its default.
            if (loginData != null)
            {
                AuthMode = loginData.AuthMode;
                Alias = loginData.Alias;
                Server = loginData.Server;
                Username = loginData.Username;
                Password = loginData.Password;
                SavePassword = loginData.SavePassword;
            }
        }

        public LoginData() { }

        [DataMember]
        public string Server { get; set; }

        [DataMember]
        public string Alias { get; set; }

        [DataMember]
        public LoginAuthMode AuthMode { get; set; }

        [DataMember]
        public string Username { get; set; }

        [DataMember]
        public string Password { get; set; }

        [DataMember]
        public bool SavePassword { get; set; }

        /// <summary> Deeps the clone this instance.</summary>
        /// <returns>LoginData.</returns>
        public LoginData DeepClone()
        {
            // The clone is built by the copy constructor, which assigns all six properties, so
            // setting a property on the clone leaves this instance unchanged.
            return new LoginData(this);
        }
    }
}
