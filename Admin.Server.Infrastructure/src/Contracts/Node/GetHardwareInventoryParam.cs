/*
 * Requests hardware inventory for a set of netgroups, paged by page size and page index instead of
 * offset and limit.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Node
{
    /// <summary>
    /// Contract for get hardware inventory service parameters
    /// </summary>
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    public sealed class GetHardwareInventoryParam
    {
        /// <summary>
        /// Nullable, so a caller can leave the page size unset; PageIndex is a plain int and
        /// defaults to 0 when omitted.
        /// </summary>
        [DataMember]
        public int? PageSize { get; set; }
        [DataMember]
        public int PageIndex { get; set; }
        [DataMember]
        public List<int> NetgroupIds { get; set; }
    }
}
