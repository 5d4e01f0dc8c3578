using System.Collections.Generic;
using System.Runtime.Serialization;

using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Node;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Exchange
{
    /// <summary>
    /// The browse exchange files result.
    /// </summary>
    [DataContract(Namespace = "http://contracts.example/mms")]
    public sealed class BrowseExchangeFilesResult
    {
        /// <summary>
        /// Gets or sets the Items.
        /// </summary>
        [DataMember]
        public List<string> Items { get; set; }
        /// <summary>
        /// Gets or sets the State.
        /// </summary>
        [DataMember]
        public int State { get; set; }
        /// <summary>
        /// Gets or sets the Error.
        /// </summary>
        [DataMember]
        public BrowseClientResultError Error { get; set; }
        /// <summary>
        /// Gets or sets the MachineName.
        /// </summary>
        [DataMember]
        public string MachineName { get; set; }
    }
}
