/*
 * Sets one comment string on every netgroup in the list.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Node
{
    /// <summary>
    /// Contract for set comment service parameters
    /// </summary>
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    public sealed class SetCommentParam
    {
        [DataMember]
        public List<int> NetgroupIds { get; set; }
        [DataMember]
        public string Comment { get; set; }
    }
}
