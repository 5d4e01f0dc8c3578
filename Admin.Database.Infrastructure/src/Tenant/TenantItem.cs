/*
 * Holds tenant records and their login users, with copies and conversion to and from the server
 * TenantContract. Convert builds an item from a contract row plus a server name, and the implicit
 * operator turns an item back into a contract but drops ServerName. Clone, Convert and the
 * operator all set LoginUsers as a lazy Select, so the projection runs again on each enumeration,
 * yielding new objects each time and reflecting later changes to the source sequence.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TenantContracts = Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Tenant;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Tenant
{
    public sealed class TenantLoginData
    {
        /// <summary>
        /// This is ID of login
        /// </summary>
        public Int64 Id { get; set; }
        public String UserName { get; set; }

        /// <summary>
        /// Copies both fields; the new object shares the same UserName string.
        /// </summary>
        public TenantLoginData Clone()
        {
            return new TenantLoginData()
            {
                Id = this.Id,
                UserName = this.UserName,
            };
        }
    }

    /// <summary>
    /// The constructor starts LoginUsers empty. A null LoginUsers, as Convert leaves it, stays null
    /// in Clone.
    /// </summary>
    public sealed class TenantItem
    {
        public TenantItem()
        {
            this.LoginUsers = new List<TenantLoginData>();
        }

        public Int64 Id { get; set; }
        public DateTime LastChangeDate { get; set; }
        public String ServerName { get; set; }
        public String Description { get; set; }
        public String Identifier { get; set; }
        public Guid? DalnoLio365Id { get; set; }
        public String Regnumber { get; set; }

        public IEnumerable<TenantLoginData> LoginUsers { get; set; }
        public String Name { get; set; }

        /// <summary>
        /// Any Id of zero or below counts as default, so a freshly constructed item (Id 0) and one
        /// converted from a null row both report true.
        /// </summary>
        public Boolean IsDefaultTenant
        {
            get { return this.Id <= 0; }
        }

        /// <summary>
        /// Null entries in LoginUsers stay null in the copy, because each user is cloned through
        /// the null-conditional operator.
        /// </summary>
        public TenantItem Clone()
        {
            return new TenantItem()
            {
                Id = this.Id,
                LastChangeDate = this.LastChangeDate,
                ServerName = this.ServerName,
                Description = this.Description,
                Identifier = this.Identifier,
                LoginUsers = this.LoginUsers?.Select(user => user?.Clone()),
                Name = this.Name,
                DalnoLio365Id = this.DalnoLio365Id,
                Regnumber = this.Regnumber
            };
        }

        /// <summary>
        /// Returns null for a null tenant. Identifier becomes CustomIdentifier, and ServerName has
        /// no place in the contract.
        /// </summary>
        public static implicit operator TenantContracts.TenantContract(TenantItem tenant)
        {
            if (tenant == null)
            {
                return null;
            }

            return new TenantContracts.TenantContract()
            {
                Id = tenant.Id,
                Name = tenant.Name,
                Description = tenant.Description,
                CustomIdentifier = tenant.Identifier,
                LoginUsers = tenant.LoginUsers?.Select(user => new TenantContracts.TenantLogin()
                {
                    Id = user.Id,
                    UserName = user.UserName
                }),
                LastChangeDate = tenant.LastChangeDate,
                DalnoLio365Id = tenant.DalnoLio365Id,
                Regnumber = tenant.Regnumber
            };
        }

        /// <summary>
        /// A null row gives an item with only ServerName set and LoginUsers null, replacing the
        /// empty list from the constructor. Null user entries map to Id 0 and an empty UserName.
        /// </summary>
        public static TenantItem Convert(TenantContracts.TenantContract row, String argServer)
        {
            var tenant = new TenantItem()
            {
                ServerName = argServer,
                Name = row?.Name,
                Description = row?.Description,
                Identifier = row?.CustomIdentifier,
                LoginUsers = row?.LoginUsers?.Select(user => new TenantLoginData()
                {
                    Id = user?.Id ?? 0,
                    UserName = user?.UserName ?? ""
                })
            };

            // Id and LastChangeDate are value types that cannot take a row?. result, so these four
            // are set only when a row exists; otherwise they keep 0, DateTime.MinValue and null.
            if (row != null)
            {
                tenant.Id = row.Id;
                tenant.LastChangeDate = row.LastChangeDate;
                tenant.DalnoLio365Id = row.DalnoLio365Id;
                tenant.Regnumber = row.Regnumber;
            }

            return tenant;
        }
    }
}
