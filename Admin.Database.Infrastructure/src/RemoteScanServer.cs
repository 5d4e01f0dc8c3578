/*
 * Serializable record of a remote scan server with its address, port, name, netgroup, optional
 * tenant and authorization flag. Convert builds it from the Protection contract type.
 */
using System;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    [DataContract]
    public sealed class RemoteScanServer
    {
        [DataMember]
        public String         Address { get; set; }
        [DataMember]
        public Boolean        IsAuthorized { get; set; }
        [DataMember]
        public String         Name { get; set; }
        [DataMember]
        public Int32        NetgroupId { get; set; }
        /// <summary>
        /// Unlike the other members, this is nullable, so a server can have no tenant.
        /// </summary>
        [DataMember]
        public Int64? TenantId { get; set; }
        [DataMember]
        public UInt32         Port { get; set; }


        /// <summary>
        /// Copies the six properties one to one into a new instance; source must not be null, as it
        /// is read without a check.
        /// </summary>
        public static RemoteScanServer Convert(Admin.Server.Infrastructure.Contracts.Protection.RemoteScanServer source)
        {
            return new RemoteScanServer
                       {
                           Address = source.Address,
                           IsAuthorized = source.IsAuthorized,
                           Name = source.Name,
                           NetgroupId = source.NetgroupId,
                           Port = source.Port,
                           TenantId = source.TenantId
                       };
        }
    }
}
