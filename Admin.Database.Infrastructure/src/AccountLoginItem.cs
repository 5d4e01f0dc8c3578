/*
 * Carries one login account across a data contract: the server name, the database id, the login
 * and access kinds, the name, the password and a tenant text. The default constructor gives the
 * enums and strings their starting values. The copy constructor copies each property in turn.
 * Convert builds an item from a Login row, with the server name supplied by the caller, because
 * the row does not provide it.
 */
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;
using System.Linq;
using System.Runtime.Serialization;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Server;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabLogin;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    /// <summary>
    /// Account login item
    /// </summary>
    [DataContract]
    public class AccountLoginItem
    {
        #region data members

        [DataMember]
        public string ServerName { get; set; }

        [DataMember]
        public long ID { get; set; }

        [DataMember]
        public LoginType LoginType { get; set; }

        [DataMember]
        public Access AccessType { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Password { get; set; }

        [DataMember]
        public string TenantName { get; set; }

        #endregion
#pragma warning disable 1591
        public AccountLoginItem()
        {
            // ServerName is not set here, so it stays null while Name, Password and TenantName
            // start empty; ID starts at 0.
            LoginType = LoginType.BuiltIn;
            AccessType = Access.Local;
            Name = string.Empty;
            Password = string.Empty;
            TenantName = string.Empty;
        }

        public AccountLoginItem(AccountLoginItem other)
        {
            // This constructor does not chain to the default one, so a null argument leaves type
            // defaults: null strings, 0, and the enum members whose underlying value is 0.
            if (other != null)
            {
                ServerName = other.ServerName;
                ID = other.ID;
                LoginType = other.LoginType;
                AccessType = other.AccessType;
                Name = other.Name;
                Password = other.Password;
                TenantName = other.TenantName;
            }
        }

        /// <summary>
        /// The row and its Tenants must be non-null, or Select throws. The numeric enum casts pass
        /// unknown values through unchanged. Tenants "A" and "B" become "A, B", and no tenants give
        /// an empty string.
        /// </summary>
        public static AccountLoginItem Convert(Login row, string argServer)
        {
            var value = new AccountLoginItem()
            {
                Password = row.Password,
                Name = row.Name,
                ServerName = argServer,
                ID = row.Id,
                AccessType = (Access)row.AccessType,
                LoginType = (LoginType)row.LoginType,
                TenantName = string.Join(", ", row.Tenants.Select(item => item.TenantName))
            };
            return value;
        }
#pragma warning restore 1591
    }
}
