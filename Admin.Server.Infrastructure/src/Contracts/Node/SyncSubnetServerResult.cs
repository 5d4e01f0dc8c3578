/*
 * Response contract listing string-to-int pairs. Being a list rather than a dictionary, it can
 * hold the same key more than once and keeps its order.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Node
{
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    public sealed class SyncSubnetServerResult
    {
        [DataMember]
        public List<KeyValuePair<string, int>> Result { get; set; }
    }
}
