/*
 * Returns the client search items found so far along with an integer result code.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Node
{
    /// <summary>
    /// contract for client search status return value
    /// </summary>
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    public sealed class GetClientSearchStatusResult
    {
        [DataMember]
        public List<ClientSearchItem> Items { get; set; }
        /// <summary>
        /// An int with no named values in this contract.
        /// </summary>
        [DataMember]
        public int Result { get; set; }
    }
}
