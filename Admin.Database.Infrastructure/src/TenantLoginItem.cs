/*
 * Login of a tenant, made of an id and a user name, that converts both ways with the server's
 * TenantLogin contract. The static Convert reads from a server object and the instance Convert
 * writes a new one. DeepClone needs nothing beyond CloneValueTypes because the members are a long
 * and a string.
 */
using System.Runtime.Serialization;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Server;
using ServerInfrastructure = Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    [DataContract]
    public class TenantLoginItem:IDeepCloneable<TenantLoginItem>
    {
        #region [ Properties ]

        [DataMember]
        public long Id { get; set; }

        [DataMember] 
        public string UserName { get; set; }

        #endregion

        #region [ IDeepCloneable Members ]

        public TenantLoginItem DeepClone()
        {
            return this.CloneValueTypes();
        }

        #endregion

        #region [ Methods ]

        /// <summary>
        /// value must not be null.
        /// </summary>
        public static TenantLoginItem Convert(ServerInfrastructure.Contracts.Tenant.TenantLogin value)
        {
            return new TenantLoginItem
                {
                    Id = value.Id,
                    UserName = value.UserName
                };
        }

        public ServerInfrastructure.Contracts.Tenant.TenantLogin Convert()
        {
            return new ServerInfrastructure.Contracts.Tenant.TenantLogin()
                {
                    Id = Id,
                    UserName = UserName,
                };
        }

        #endregion
    }
}
