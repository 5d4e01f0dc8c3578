using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Exchange
{
    /// <summary>
    /// The browse exchange files param.
    /// </summary>
    [DataContract(Namespace = "http://contracts.example/mms")]
    public sealed class BrowseExchangeFilesParam
    {
        /// <summary>
        /// Gets or sets the NetgroupIds.
        /// </summary>
        [DataMember]
        public List<int> NetgroupIds { get; set; }
        /// <summary>
        /// Gets or sets the Type.
        /// </summary>
        [DataMember]
        public int Type { get; set; }
    }
}
