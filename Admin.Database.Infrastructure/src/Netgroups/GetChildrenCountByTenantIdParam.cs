using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabNetgroup;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Netgroups
{
    /// <summary>
    /// Parameters for GetChildrenCountByTenantId method
    /// </summary>
    [DataContract]
    public sealed class GetChildrenCountByTenantIdParam
    {
        /// <summary>
        /// Gets or sets the servers names
        /// </summary>
        /// <value>
        /// The servers names.
        /// </value>
        [DataMember]
        public List<string> ServerNames { get; set; }

        /// <summary>
        /// Gets or sets the tenant ids.
        /// </summary>
        /// <value> The tenant ids.</value>
        [DataMember]
        public long[] TenantIds { get; set; }

        /// <summary>
        /// Gets or sets the netgroup types.
        /// </summary>
        /// <value> The netgroup types.</value>
        [DataMember]
        public NetgroupType[] NetgroupTypes { get; set; }
    }
}
