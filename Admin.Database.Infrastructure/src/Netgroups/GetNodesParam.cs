using System.Collections.Generic;
using System.Runtime.Serialization;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabNetgroup;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Netgroups
{
    /// <summary>
    /// Parameters for GetNodes method
    /// </summary>
    [DataContract]
    public sealed class GetNodesParam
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
        /// Gets or sets a value indicating whether include active directory must be included ( therefore an active directory connection is made )
        /// </summary>
        /// <value>
        ///   <c>true</c> if include active directory; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public bool IncludeActiveDirectory { get; set; }

        /// <summary>
        /// Gets or sets the node types.
        /// </summary>
        /// <value> The node types.</value>
        [DataMember]
        public List<NetgroupType> NodeTypes { get; set; }
    }
}
