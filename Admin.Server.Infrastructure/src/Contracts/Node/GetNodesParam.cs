/*
 * Requests nodes, filtered by a list of integer node types, with a flag for including Active
 * Directory entries.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Node
{
    /// <summary>
    /// Contract for get nodes service parameters
    /// </summary>
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    public sealed class GetNodesParam
    {
        [DataMember]
        public bool IncludeAD { get; set; }
        [DataMember]
        public List<int> NodeTypes { get; set; }
    }
}
