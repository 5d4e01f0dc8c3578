/*
 * Holds a username and password pair with a copy constructor, a validity check, an empty default
 * and a deep clone through a helper extension.
 */
using System;
using System.Runtime.Serialization;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    [DataContract]
    public class AccountParam : IDeepCloneable<AccountParam>
    {
        #region data members

        /// <summary>
        /// Username
        /// </summary>
        [DataMember]
        public string Username { get; set; }

        /// <summary>
        /// Password
        /// </summary>
        [DataMember]
        public string Password { get; set; }

        #endregion
#pragma warning disable 1591
        public AccountParam() { }

        public AccountParam(AccountParam p)
        {
            // With a null argument, both properties stay null.
            if (p != null)
            {
                Username = p.Username;
                Password = p.Password;
            }
        }

        /// <summary>
        /// True when at least one of the two is non-empty, so username "x" with an empty password
        /// passes, but the GetDefault result does not.
        /// </summary>
        public bool IsValid() { return !String.IsNullOrEmpty(Username) || !String.IsNullOrEmpty(Password); }

        public static AccountParam GetDefault()
        {
            return new AccountParam() { Username = String.Empty, Password = String.Empty };
        }

        public AccountParam DeepClone()
        {
            return this.CloneValueTypes();
        }
#pragma warning restore 1591
    }
}
