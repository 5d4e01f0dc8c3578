/*
 * Serializable request for one page of software inventory over a set of netgroup IDs, narrowed by
 * a Filter; PageSize can be left unset.
 */
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    [DataContract]
    public class GetSoftwareInventoryParam
    {
        [DataMember]
        public int? PageSize { get; set; }

        [DataMember]
        public int PageIndex { get; set; }

        [DataMember]
        public IDsParam NetgroupIDs { get; set; }

        [DataMember]
        public Filter Filter { get; set; }
    }
}
